/*
 * Supplies the named response samples for a successful create: the plain S3 compatible account and
 * the quota variant. Each is built with ApplicationBaseUrl from the base provider so its
 * @odata.context URL points at this application.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts
{
    public class CreateCloudStorageAccountResponseExamples : MultipleExamplesProvider<CloudStorageAccount>
    {
        public CreateCloudStorageAccountResponseExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// The titles match the first two request examples; the storage-server request sample has
        /// no separate response.
        /// </summary>
        public override IEnumerable<IOpenApiExample<CloudStorageAccount>> GetExamples()
        {
            yield return new OpenApiExample<CloudStorageAccount>("Amazon S3 compatible cloud storage account",
                new CreateAmazonS3CompatibleCloudStorageAccountResponseExample(ApplicationBaseUrl));

            yield return new OpenApiExample<CloudStorageAccount>("Amazon S3 compatible cloud storage account with quota",
                 new CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesResponseExample(ApplicationBaseUrl));
        }
    }
}
