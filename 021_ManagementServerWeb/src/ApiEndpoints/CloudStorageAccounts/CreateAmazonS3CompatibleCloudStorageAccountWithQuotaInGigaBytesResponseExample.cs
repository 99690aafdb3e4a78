/*
 * Builds the sample response for the quota request example, pairing the 2038 gigabyte quota with
 * derived byte and percent figures and an OData context URL made from the given base URL.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts
{
    [JsonInheritance("#CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount", typeof(CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesResponseExample))]
    public class CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesResponseExample : AmazonS3CompatibleCloudStorageAccount
    {
        public CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesResponseExample(string applicationBaseUrl)
        {
            // The used-byte figure is kept in a local so the percent below can be checked against
            // it.
            var usedQuotaBytes = 42;
            ODataContext = $"{applicationBaseUrl}/api/$metadata#CloudStorageAccounts/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount/$entity";
            CloudStorageAccountId = 1;
            StorageServerId = 1;
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            Encrypted = true;
            BackupClientLicenseKey = default;
            QuotaInGigabytes = 2038;
            // 2038 × 1073741824 = 2188285837312 bytes.
            QuotaBytes = 2188285837312;
            UsedBytes = usedQuotaBytes;
            QuotaStatus = global::ManagementServer.Common.QuotaStatus.OverQuota;
            // Used bytes as a percentage of quota: 42 / 2188285837312 × 100 ≈ 1.919e-09.
            QuotaPercent = 1.9193105070583953e-09;
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
