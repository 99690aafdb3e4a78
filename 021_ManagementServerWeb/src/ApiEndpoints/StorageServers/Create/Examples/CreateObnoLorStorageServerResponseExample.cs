using ManagementServer.Common;
using ManagementServer.Web.Common.Models.StorageServers;
using Converters = NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Create.Examples
{
    /// <summary>
    /// Documents the 201 body for a ObnoLor server, listing the settings filled in by mapping that
    /// the request did not supply.
    /// </summary>
    [Converters.JsonInheritance("#StorageServer.ObnoLorStorageServer", typeof(CreateObnoLorStorageServerResponseExample))]
    public class CreateObnoLorStorageServerResponseExample : ObnoLorStorageServer
    {
        public CreateObnoLorStorageServerResponseExample(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.ObnoLorStorageServer/$entity";

            StorageServerId = 1;
            IsDefault = true;
            Url = "https://localhost/BackupServer";
            ServerAddress = "localhost";
            ServerPort = 308;
            Group = "Everyone";
            TermsAndConditions = string.Empty;
            GroupStatus = GroupStatus.Enabled;
            // A zero quota goes together with NoQuota and UseGroupSetting, so the zero is not an
            // actual limit.
            GroupQuotaInMegabytes = 0;
            GroupQuotaSetting = GroupQuotaSetting.NoQuota;
            GroupAtQuotaAction = QuotaAction.ContinueBackingUpData;
            GroupNearQuotaAction = QuotaAction.ContinueBackingUpData;
            GroupNearQuotaPercent = 90;
            GroupOverQuotaAction = QuotaAction.ContinueBackingUpData;
            GroupOverQuotaPercent = 110;
            AccountStatus = AccountStatus.Enabled;
            AtQuotaAction = QuotaAction.ContinueBackingUpData;
            LicenseStatus = LicenseStatus.Enabled;
            // MaximumNumberOfComputers and DeleteAccountAfterGracePeriodDays are zero because the
            // options they belong to are disabled.
            DataCanBeRestoredUsingMasterDecryptionKey = false;
            MultipleComputersAllowed = false;
            MaximumNumberOfComputers = 0;
            RestrictDataToPrimaryStorage = false;
            QuotaInMegabytes = 0;
            QuotaSetting = QuotaSetting.UseGroupSetting;
            NearQuotaAction = QuotaAction.ContinueBackingUpData;
            NearQuotaPercent = 90;
            OverQuotaAction = QuotaAction.ContinueBackingUpData;
            OverQuotaPercent = 110;
            RestoreWindowLength = 1;
            RestoreWindowType = RestoreWindowType.Day;
            PrimaryStoragePath = @"C:\UserData";
            DeleteAccountAfterGracePeriod = false;
            DeleteAccountAfterGracePeriodDays = 0;
            CreateStorageServerGroupForEachUser = false;
            DisplayTermsAndConditions = false;
        }

        [Newtonsoft.Json.JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
