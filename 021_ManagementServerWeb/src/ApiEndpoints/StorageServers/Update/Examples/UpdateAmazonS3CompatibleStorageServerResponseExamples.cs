/*
 * Supplies the sample 200 reply that the documentation shows after an Amazon S3 compatible storage
 * server is patched. GetExample returns one details object built with the application base URL
 * from the base class.
 */
using System;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.ApiEndpoints.StorageServers.Details.Examples;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Update.Examples
{
    public class UpdateAmazonS3CompatibleStorageServerResponseExamples : OpenApiExampleProvider<AmazonS3CompatibleStorageServerDetailsExampleResponse>
    {
        public UpdateAmazonS3CompatibleStorageServerResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
                    : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override AmazonS3CompatibleStorageServerDetailsExampleResponse GetExample()
        {
            // Mirrors the request sample, adds StorageServerId 1 and leaves SecretAccessKey unset,
            // so the sample reply shows no secret.
            return new AmazonS3CompatibleStorageServerDetailsExampleResponse(ApplicationBaseUrl)
            {
                StorageServerId = 1,
                Name = "Amazon S3 Compatible Storage Server",
                Url = "https://s3.backupstorage.example",
                AccessKeyId = "access key",
                BucketName = "bucket",
                UserIsRequiredToEnterBackupClientLicenseKey = true,
                TermsAndConditions = "Terms and conditions",
                IsDefault = true,
                Timeout = TimeSpan.FromSeconds(100),
            };
        }
    }
}
