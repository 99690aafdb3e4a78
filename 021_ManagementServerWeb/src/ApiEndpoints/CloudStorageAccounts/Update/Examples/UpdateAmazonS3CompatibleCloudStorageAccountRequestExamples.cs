/*
 * Supplies the sample request body shown in the API description for the PATCH of an Amazon S3
 * compatible cloud storage account, built from fixed placeholder values.
 */
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Update.Examples
{
    public class UpdateAmazonS3CompatibleCloudStorageAccountRequestExamples : OpenApiExampleProvider<AmazonS3CompatibleCloudStorageAccount>
    {
        /// <summary>
        /// The base class receives the HTTP context accessor and the query-string values provider
        /// through this constructor.
        /// </summary>
        public UpdateAmazonS3CompatibleCloudStorageAccountRequestExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override AmazonS3CompatibleCloudStorageAccount GetExample()
        {
            // Only four properties are set; the rest keep their default values in the sample.
            return new AmazonS3CompatibleCloudStorageAccount()
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                BackupDirectory = "backup_directory",
                BackupClientLicenseKey = "backup client license key"
            };
        }
    }
}
