/*
 * Supplies the two request body examples shown for the PATCH device operation: one with all
 * fields, and one that also sets a quota.
 */
using System.Collections.Generic;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Swagger;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update
{
    internal class PatchAmazonS3CompatibleDeviceRequestExamples : OpenApiExamplesProvider<PatchAmazonS3CompatibleDeviceRequestExample>
    {
        public override IEnumerable<IOpenApiExample<PatchAmazonS3CompatibleDeviceRequestExample>> GetExamples()
        {
            // This example sends the name and location fields too, which the endpoint refuses
            // unless adding the device is pending or has failed.
            yield return new OpenApiExample<PatchAmazonS3CompatibleDeviceRequestExample>("Amazon S3 compatible device",
                new PatchAmazonS3CompatibleDeviceRequestExample
                {
                    Name = "My Amazon S3 compatible device",
                    URL = "http://s3.storage.example",
                    AccessKeyId = "access key id",
                    SecretAccessKey = "secret access key",
                    BucketName = "bucket name",
                    UserName = "user_name",
                    BackupDirectory = "backup_directory",
                    Domain = "domain1",
                    MachineName = "machine1",
                    Encrypted = true
                });

            // Reuses PatchAmazonS3CompatibleDeviceWithQuotaRequestExample, which adds Quota true
            // and a 2038 gigabyte size to the same fields.
            yield return new OpenApiExample<PatchAmazonS3CompatibleDeviceRequestExample>("Amazon S3 compatible device with quota", new PatchAmazonS3CompatibleDeviceWithQuotaRequestExample());
        }
    }
}
