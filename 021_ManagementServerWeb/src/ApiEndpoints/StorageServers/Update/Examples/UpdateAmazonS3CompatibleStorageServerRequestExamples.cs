/*
 * Supplies the sample request body that the documentation shows for patching an Amazon S3
 * compatible storage server. GetExample returns a new model with every editable field filled.
 */
using System;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Common.Models.StorageServers;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Update.Examples
{
    public class UpdateAmazonS3CompatibleStorageServerRequestExamples : OpenApiExampleProvider<AmazonS3CompatibleStorageServer>
    {
        public UpdateAmazonS3CompatibleStorageServerRequestExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override AmazonS3CompatibleStorageServer GetExample()
        {
            // This request sample carries a SecretAccessKey, which the response samples leave out.
            // It sets no StorageServerId, because the endpoint takes the id from the route key.
            return new AmazonS3CompatibleStorageServer
            {
                Name = "Amazon S3 Compatible Storage Server",
                Url = "https://s3.backupstorage.example",
                AccessKeyId = "access key",
                SecretAccessKey = "secret access key",
                BucketName = "bucket",
                UserIsRequiredToEnterBackupClientLicenseKey = true,
                TermsAndConditions = "Terms and conditions",
                IsDefault = true,
                Timeout = TimeSpan.FromSeconds(100),
            };
        }
    }
}
