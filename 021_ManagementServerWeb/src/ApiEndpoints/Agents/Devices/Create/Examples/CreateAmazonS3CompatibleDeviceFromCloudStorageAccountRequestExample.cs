/*
 * Provides a sample request body for the OpenAPI docs: a cloud-storage-account device request
 * preset with account id 1 plus name, domain and machine name. The JsonInheritance attribute links
 * this type to the request's discriminator value.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    [JsonInheritance("#Devices.CreateAmazonS3CompatibleDeviceFromCloudStorageAccount", typeof(CreateAmazonS3CompatibleDeviceFromCloudStorageAccountRequestExample))]
    public class CreateAmazonS3CompatibleDeviceFromCloudStorageAccountRequestExample : CreateAmazonS3CompatibleDeviceFromCloudStorageAccount
    {
        public CreateAmazonS3CompatibleDeviceFromCloudStorageAccountRequestExample()
        {
            CloudStorageAccountId = 1;
            Name = "Cloud Storage";
            Domain = "domain";
            MachineName = "machine name";
        }
    }
}
