/*
 * Supplies the sample 200 response body for the same PATCH. It reuses the details example response
 * type, so the update shows the same shape as the details endpoint.
 */
using ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details.Examples;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Update.Examples
{
    public class UpdateAmazonS3CompatibleCloudStorageAccountResponseExamples : OpenApiExampleProvider<AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse>
    {
        public UpdateAmazonS3CompatibleCloudStorageAccountResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse GetExample()
        {
            // ApplicationBaseUrl comes from the base class and is passed to the response type's
            // constructor. Unlike the request sample, this one also shows UserName and Encrypted.
            return new AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse(ApplicationBaseUrl)
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                BackupClientLicenseKey = "backup client license key",
                Encrypted = true
            };
        }
    }
}
