/*
 * Builds a sample create request for an Amazon S3 compatible account, used as an OpenAPI request
 * example; passing true also sets storage server 1.
 */
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using NJsonSchema.Converters;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts
{
    [JsonInheritance("#CloudStorageAccount.CreateAmazonS3CompatibleCloudStorageAccountRequest", typeof(CreateAmazonS3CompatibleCloudStorageAccountRequestExample))]
    public class CreateAmazonS3CompatibleCloudStorageAccountRequestExample : CreateAmazonS3CompatibleCloudStorageAccountRequest
    {
        public CreateAmazonS3CompatibleCloudStorageAccountRequestExample(bool hasStorageServer = false)
        {
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            BackupClientLicenseKey = "backup client license key";
            EncryptionKey = "encryption key";
            // Without the flag the id stays unset, so the endpoint resolves the default storage
            // server instead.
            if (hasStorageServer)
            {
                this.StorageServerId = 1;
            }
        }
    }
}
