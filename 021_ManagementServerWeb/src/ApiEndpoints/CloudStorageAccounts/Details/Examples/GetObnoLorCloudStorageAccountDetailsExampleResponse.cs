/*
 * Provides the documented 200 example for the ObnoLor account details endpoint, returning the
 * context-carrying model with fixed sample values.
 */
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts.Details.Examples
{
    public class GetObnoLorCloudStorageAccountDetailsExampleResponse : OpenApiExampleProvider<ObnoLorCloudStorageAccountDetailsExampleResponse>
    {
        public GetObnoLorCloudStorageAccountDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ObnoLorCloudStorageAccountDetailsExampleResponse GetExample()
        {
            // Only the id, storage server id, user name and license key are set; every other
            // property keeps the default it gets from the model type.
            return new ObnoLorCloudStorageAccountDetailsExampleResponse(ApplicationBaseUrl)
            {
                CloudStorageAccountId = 1,
                StorageServerId = 1,
                UserName = "user name",
                BackupClientLicenseKey = "backup client license key"
            };
        }
    }
}
