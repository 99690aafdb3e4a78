/*
 * Builds the sample body for creating an Amazon S3 compatible device. The object is filled with
 * fixed placeholder values for its name, endpoint, credentials, bucket, account, directory,
 * machine and encryption key.
 */
using System.Diagnostics.CodeAnalysis;
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using NJsonSchema.Converters;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    /// <summary>
    /// Tags the example with the request type's discriminator, so the schema treats it as that
    /// request.
    /// </summary>
    [JsonInheritance("#Devices.CreateAmazonS3CompatibleDeviceRequest", typeof(CreateAmazonS3CompatibleDeviceRequestExample))]
    public class CreateAmazonS3CompatibleDeviceRequestExample : CreateAmazonS3CompatibleDeviceRequest
    {
        public CreateAmazonS3CompatibleDeviceRequestExample()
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
            EncryptionKey = "encryption key";
        }
    }
}
