using System;
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    /// <summary>
    /// Registers this type under the same discriminator as the plain S3 response, so the schema
    /// still treats it as an AmazonS3CompatibleDevice. It shows the same fields as its base.
    /// </summary>
    [JsonInheritance("#Devices.AmazonS3CompatibleDevice", typeof(CreateAmazonS3CompatibleDeviceFromCloudStorageAccountResponseExample))]
    public class CreateAmazonS3CompatibleDeviceFromCloudStorageAccountResponseExample : CreateAmazonS3CompatibleDeviceResponseExample
    {
        public CreateAmazonS3CompatibleDeviceFromCloudStorageAccountResponseExample(string applicationBaseUrl, DateTime created, DateTime lastUpdated) : base(applicationBaseUrl, created, lastUpdated)
        {
            // Every field comes from the base constructor: the device model (022's
            // AmazonS3CompatibleDevice) carries no linked account id to show.
        }
    }
}
