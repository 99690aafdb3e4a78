using Microsoft.AspNetCore.Http;
using Microsoft.AspNet.OData;
using Newtonsoft.Json;
using ManagementServer.Common;
using ManagementServer.Web.SwaggerExamples;
using System.Linq;
using System.Collections.Generic;
using ManagementServer.Web.Swagger;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.List
{
    public class ListObnoLorStorageServersResponseExamples : OpenApiExampleProvider<ListObnoLorStorageServersResponseExamples.ODataValueWithObnoLorStorageServersContext>
    {
        public ListObnoLorStorageServersResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) 
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataValueWithObnoLorStorageServersContext GetExample()
        {
            return new ODataValueWithObnoLorStorageServersContext(ApplicationBaseUrl)
            {
                Value = new List<ObnoLorStorageServerWithoutDiscriminator>
                {
                    new ObnoLorStorageServerWithoutDiscriminator
                    {
                        // The quota values are consistent with each other: near quota at 90% and
                        // over quota at 110% of a 200 MB quota, that is 180 MB and 220 MB.
                        StorageServerId = 1,
                        ServerAddress = "localhost",
                        ServerPort = 308,
                        Url = "https://localhost/BackupServer/",
                        UserIsRequiredToEnterBackupClientLicenseKey = true,
                        TermsAndConditions = "Terms and conditions",
                        IsDefault = true,
                        Enabled = true,
                        Group = "Everyone",
                        GroupStatus = GroupStatus.Active,
                        GroupQuotaInMegabytes = 200,
                        GroupQuotaSetting = GroupQuotaSetting.GroupQuota,
                        GroupAtQuotaAction = QuotaAction.Notify,
                        GroupNearQuotaAction = QuotaAction.Report,
                        GroupNearQuotaPercent = 90,
                        GroupOverQuotaAction = QuotaAction.Warn,
                        GroupOverQuotaPercent = 110,
                        AccountStatus = AccountStatus.Active,
                        AtQuotaAction = QuotaAction.Notify,
                        LicenseStatus = LicenseStatus.Valid,
                        DataCanBeRestoredUsingMasterDecryptionKey = true,
                        MultipleComputersAllowed = false,
                        MaximumNumberOfComputers = 1,
                        RestrictDataToPrimaryStorage = true,
                        QuotaInMegabytes = 200,
                        QuotaSetting = QuotaSetting.UserQuota,
                        NearQuotaAction = QuotaAction.Report,
                        NearQuotaPercent = 90,
                        OverQuotaAction = QuotaAction.Warn,
                        OverQuotaPercent = 110,
                        RestoreWindowLength = 1,
                        RestoreWindowType = RestoreWindowType.Months,
                        PrimaryStoragePath = @"C:\UserData",
                        DeleteAccountAfterGracePeriod = false,
                        DeleteAccountAfterGracePeriodDays = 0,
                        CreateStorageServerGroupForEachUser = false,
                        DisplayTermsAndConditions = false
                    },
                }.AsQueryable()
            };
        }

        public class ODataValueWithObnoLorStorageServersContext : ODataValue<IQueryable<ObnoLorStorageServerWithoutDiscriminator>>
        {
            public ODataValueWithObnoLorStorageServersContext(string applicationBaseUrl)
            {
                ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.ObnoLorStorageServer";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }

        /// <summary>
        /// A subclass of the shared model so that this converter applies to the example only; the
        /// class name indicates the type discriminator is left out.
        /// </summary>
        [JsonConverter(typeof(ForceDefaultJsonConverter))]
        public class ObnoLorStorageServerWithoutDiscriminator : Common.Models.StorageServers.ObnoLorStorageServer
        {
        }
    }
}
