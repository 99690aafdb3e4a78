/*
 * Builds the OpenAPI sample of the 201 body returned after creating an ObnoLor server. It starts
 * from the request sample's values and adds an id, the default flag, an @odata.context built from
 * the base URL, and fixed status, quota-action, license and account-deletion values.
 */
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
        /// <summary>
        /// Takes the application base URL so the context link points at the running server's
        /// metadata.
        /// </summary>
        public CreateObnoLorStorageServerResponseExample(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#StorageServers/StorageServer.ObnoLorStorageServer/$entity";

            StorageServerId = 1;
            // Shows the case where the create endpoint made the new server default because no
            // default was set yet.
            IsDefault = true;
            Url = "https://localhost/BackupServer";
            ServerAddress = "localhost";
            ServerPort = 308;
            Group = "Everyone";
            TermsAndConditions = string.Empty;
            // Group settings in the sample: active status, zero quota with quota setting Off, and
            // no action at, near or over quota.
            GroupStatus = global::ManagementServer.Common.GroupStatus.Active;
            GroupQuotaInMegabytes = 0;
            GroupQuotaSetting = global::ManagementServer.Common.GroupQuotaSetting.Off;
            GroupAtQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction;
            GroupNearQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction;
            GroupNearQuotaPercent = 90;
            GroupOverQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction;
            GroupOverQuotaPercent = 110;
            // Account-level counterparts of the group values, with the same 90 and 110 percent
            // thresholds as the request sample.
            AccountStatus = global::ManagementServer.Common.AccountStatus.Active;
            AtQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction;
            LicenseStatus = global::ManagementServer.Common.LicenseStatus.Normal;
            DataCanBeRestoredUsingMasterDecryptionKey = false;
            MultipleComputersAllowed = false;
            MaximumNumberOfComputers = 0;
            RestrictDataToPrimaryStorage = false;
            QuotaInMegabytes = 0;
            QuotaSetting = global::ManagementServer.Common.QuotaSetting.Group;
            NearQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction;
            NearQuotaPercent = 90;
            OverQuotaAction = global::ManagementServer.Common.QuotaAction.NoAction;
            OverQuotaPercent = 110;
            RestoreWindowLength = 1;
            // The restore window length of 1 from the request is paired here with a window type of
            // days.
            RestoreWindowType = global::ManagementServer.Common.RestoreWindowType.Days;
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
