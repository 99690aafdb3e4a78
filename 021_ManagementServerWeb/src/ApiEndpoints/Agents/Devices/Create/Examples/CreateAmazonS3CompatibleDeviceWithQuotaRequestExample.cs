/*
 * Builds the sample body for creating an S3 compatible device with a storage quota. It uses the
 * same placeholders as the plain request, but sets QuotaInGigabytes instead of an encryption key.
 */
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    [JsonInheritance("#Devices.CreateAmazonS3CompatibleDeviceRequest", typeof(CreateAmazonS3CompatibleDeviceWithQuotaRequestExample))]
    public class CreateAmazonS3CompatibleDeviceWithQuotaRequestExample : CreateAmazonS3CompatibleDeviceRequest
    {
        public CreateAmazonS3CompatibleDeviceWithQuotaRequestExample()
        {
            Name = "Cloud Storage";
            URL = "https://s3.obnolor.com";
            AccessKeyId = "access key";
            SecretAccessKey = "secret access key";
            BucketName = "bucket";
            UserName = "user_name";
            BackupDirectory = "backup_directory";
            Domain = "domain";
            MachineName = "machine name";
            // The value matches the QuotaInGigabytes shown in the quota response example.
            QuotaInGigabytes = 2038;
        }
    }
}
