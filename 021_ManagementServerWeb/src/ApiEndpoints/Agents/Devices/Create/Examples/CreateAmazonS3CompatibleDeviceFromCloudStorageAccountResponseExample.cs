using System;
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    /// <summary>
    /// Registers this type under the same discriminator as the plain S3 response, so the schema
    /// still treats it as an AmazonS3CompatibleDevice. It differs from its base only in the linked
    /// account id.
    /// </summary>
    [JsonInheritance("#Devices.AmazonS3CompatibleDevice", typeof(CreateAmazonS3CompatibleDeviceFromCloudStorageAccountResponseExample))]
    public class CreateAmazonS3CompatibleDeviceFromCloudStorageAccountResponseExample : CreateAmazonS3CompatibleDeviceResponseExample
    {
        public CreateAmazonS3CompatibleDeviceFromCloudStorageAccountResponseExample(string applicationBaseUrl, DateTime created, DateTime lastUpdated) : base(applicationBaseUrl, created, lastUpdated)
        {
            // Only the account id is set here; every other field comes from the base constructor.
            AmazonS3CompatibleCloudStorageAccountId = 1;
        }
    }
}
