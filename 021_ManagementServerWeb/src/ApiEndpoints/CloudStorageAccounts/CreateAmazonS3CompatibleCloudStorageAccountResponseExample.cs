/*
 * Builds the sample response for a created Amazon S3 compatible account, filling the shown fields
 * with fixed values and an OData context URL built from the caller-supplied base URL.
 */
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts
{
    [JsonInheritance("#CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount", typeof(CreateAmazonS3CompatibleCloudStorageAccountResponseExample))]
    public class CreateAmazonS3CompatibleCloudStorageAccountResponseExample : AmazonS3CompatibleCloudStorageAccount
    {
        public CreateAmazonS3CompatibleCloudStorageAccountResponseExample(string applicationBaseUrl)
        {
            ODataContext = $"{applicationBaseUrl}/api/$metadata#CloudStorageAccounts/CloudStorageAccount.AmazonS3CompatibleCloudStorageAccount/$entity";
            CloudStorageAccountId = 1;
            StorageServerId = 1;
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            BackupClientLicenseKey = "backup client license key";
            Encrypted = true;
            // 1073741824 is 1024 × 1024 × 1024 bytes, matching the 1 gigabyte quota below.
            QuotaBytes = 1073741824;
            QuotaInGigabytes = 1;
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
