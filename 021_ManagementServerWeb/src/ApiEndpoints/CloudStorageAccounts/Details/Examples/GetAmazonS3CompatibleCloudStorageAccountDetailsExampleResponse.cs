/*
 * Provides the documented 200 example for the Amazon S3 compatible account details endpoint by
 * filling the context-carrying model with fixed sample values.
 */
using ManagementServer.Common;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details.Examples
{
    public class GetAmazonS3CompatibleCloudStorageAccountDetailsExampleResponse : OpenApiExampleProvider<AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse>
    {
        public GetAmazonS3CompatibleCloudStorageAccountDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse GetExample()
        {
            // The context link comes from the provider's ApplicationBaseUrl, and the other values
            // are fixed. The global:: prefix on QuotaStatus makes ManagementServer resolve from
            // the root namespace rather than relative to the enclosing one.
            return new AmazonS3CompatibleCloudStorageAccountDetailsExampleResponse(ApplicationBaseUrl)
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                UserName = "user_name",
                BackupDirectory = "backup_directory",
                BackupClientLicenseKey = "backup client license key",
                Encrypted = true,
                QuotaStatus = global::ManagementServer.Common.QuotaStatus.BelowQuota
            };
        }
    }
}
