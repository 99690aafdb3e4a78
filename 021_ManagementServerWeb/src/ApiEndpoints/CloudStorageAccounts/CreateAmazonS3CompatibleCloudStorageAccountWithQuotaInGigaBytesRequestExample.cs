/*
 * Builds the sample create request that sets a 2038 gigabyte quota and no license key; the request
 * examples list it as the quota variant.
 */
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts
{
    [JsonInheritance("#CloudStorageAccount.CreateAmazonS3CompatibleCloudStorageAccountRequest", typeof(CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesRequestExample))]
    public class CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesRequestExample : CreateAmazonS3CompatibleCloudStorageAccountRequest
    {
        public CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesRequestExample()
        {
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            EncryptionKey = "encryption key";
            QuotaInGigabytes = 2038;
            // For a string property default is null, so the example shows the key left out.
            BackupClientLicenseKey = default;
        }
    }
}
