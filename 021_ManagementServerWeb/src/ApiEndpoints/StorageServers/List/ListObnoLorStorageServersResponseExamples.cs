/*
 * Builds the sample list reply that the API documentation shows for ObnoLor storage servers.
 * GetExample wraps one fully populated server, covering its group, account, quota, restore window
 * and storage settings, in an OData value. The nested wrapper adds the @odata.context link from
 * ApplicationBaseUrl, which the base class supplies. The nested server subclass exists so the
 * sample can carry its own JSON converter attribute.
 */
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

        /// <summary>
        /// Builds a new object on each call. AsQueryable only adapts the list to the IQueryable
        /// type that the OData value wrapper expects.
        /// </summary>
        public override ODataValueWithObnoLorStorageServersContext GetExample()
        {
            return new ODataValueWithObnoLorStorageServersContext(ApplicationBaseUrl)
            {
                Value = new List<ObnoLorStorageServerWithoutDiscriminator>
                {
                    new ObnoLorStorageServerWithoutDiscriminator
                    {
                        // The sample pairs the group-level quota settings, prefixed Group, with
                        // the account's own settings. Both use a 200 megabyte quota and thresholds
                        // of 90 and 110 percent, so the two sets read alike in the documentation.
                        StorageServerId = 1,
                        ServerAddress = "localhost",
                        ServerPort = 308,
                        Url = "https://localhost/BackupServer/",
                        UserIsRequiredToEnterBackupClientLicenseKey = true,
                        TermsAndConditions = "Terms and conditions",
                        IsDefault = true,
                        Enabled = true,
                        Group = "Everyone",
                        GroupStatus = global::ManagementServer.Common.GroupStatus.Active,
                        GroupQuotaInMegabytes = 200,
                        GroupQuotaSetting = global::ManagementServer.Common.GroupQuotaSetting.On,
                        GroupAtQuotaAction = global::ManagementServer.Common.QuotaAction.WarningWindow,
                        GroupNearQuotaAction = global::ManagementServer.Common.QuotaAction.ReportWarning,
                        GroupNearQuotaPercent = 90,
                        GroupOverQuotaAction = global::ManagementServer.Common.QuotaAction.WarningWindow,
                        GroupOverQuotaPercent = 110,
                        AccountStatus = global::ManagementServer.Common.AccountStatus.Active,
                        AtQuotaAction = global::ManagementServer.Common.QuotaAction.WarningWindow,
                        LicenseStatus = global::ManagementServer.Common.LicenseStatus.Normal,
                        DataCanBeRestoredUsingMasterDecryptionKey = true,
                        MultipleComputersAllowed = false,
                        MaximumNumberOfComputers = 1,
                        RestrictDataToPrimaryStorage = true,
                        QuotaInMegabytes = 200,
                        QuotaSetting = global::ManagementServer.Common.QuotaSetting.Custom,
                        NearQuotaAction = global::ManagementServer.Common.QuotaAction.ReportWarning,
                        NearQuotaPercent = 90,
                        OverQuotaAction = global::ManagementServer.Common.QuotaAction.WarningWindow,
                        OverQuotaPercent = 110,
                        RestoreWindowLength = 1,
                        RestoreWindowType = global::ManagementServer.Common.RestoreWindowType.Months,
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
                // Appends the metadata path for the ObnoLor subtype directly to the base URL, so
                // the context names that derived type within the StorageServers set.
                ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.ObnoLorStorageServer";
            }

            [JsonProperty("@odata.context")]
            public virtual string ODataContext { get; internal set; }
        }

        /// <summary>
        /// The attribute is the only thing this subclass adds to the common ObnoLorStorageServer
        /// model. The example is therefore serialized through ForceDefaultJsonConverter, and the
        /// list and wrapper are typed to this subclass so that the converter applies.
        /// </summary>
        [JsonConverter(typeof(ForceDefaultJsonConverter))]
        public class ObnoLorStorageServerWithoutDiscriminator : Common.Models.StorageServers.ObnoLorStorageServer
        {
        }
    }
}
