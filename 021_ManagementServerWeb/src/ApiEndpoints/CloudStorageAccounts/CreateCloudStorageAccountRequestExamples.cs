/*
 * Supplies the three named request samples shown in the OpenAPI docs for creating a cloud storage
 * account: a plain S3 compatible request, one with a gigabyte quota, and one naming storage server
 * 1. GetExamples yields them lazily in that order, each a fresh instance typed as the base
 * request.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.ApiEndpoints.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.CloudStorageAccounts
{
    public class CreateCloudStorageAccountRequestExamples : MultipleExamplesProvider<CreateCloudStorageAccountRequest>
    {
        public CreateCloudStorageAccountRequestExamples(IHttpContextAccessor httpContextAccessor,
            SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override IEnumerable<IOpenApiExample<CreateCloudStorageAccountRequest>> GetExamples()
        {
            yield return new OpenApiExample<CreateCloudStorageAccountRequest>("Amazon S3 compatible cloud storage account",
                 new CreateAmazonS3CompatibleCloudStorageAccountRequestExample());

            yield return new OpenApiExample<CreateCloudStorageAccountRequest>("Amazon S3 compatible cloud storage account with quota",
                new CreateAmazonS3CompatibleCloudStorageAccountWithQuotaInGigaBytesRequestExample());

            // Same example class as the first, with hasStorageServer set so StorageServerId
            // becomes 1.
            yield return new OpenApiExample<CreateCloudStorageAccountRequest>("Amazon S3 compatible cloud storage account with storage server",
                 new CreateAmazonS3CompatibleCloudStorageAccountRequestExample(hasStorageServer: true));
        }
    }
}
