/*
 * Offers two named response bodies for storage server creation, matching the request examples in
 * label and order. Each body is built with the application base URL from the base class, which the
 * response example types receive through their constructors.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Create.Examples
{
    public class CreateStorageServerResponseExample : MultipleExamplesProvider<StorageServer>
    {
        #region Constructors
        public CreateStorageServerResponseExample(
            IHttpContextAccessor httpContextAccessor,
            SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }
        #endregion

        #region GetExamples
        public override IEnumerable<IOpenApiExample<StorageServer>> GetExamples()
        {
            // Created only when the sequence is enumerated, so ApplicationBaseUrl is read at that
            // time rather than when the provider is constructed.
            yield return new OpenApiExample<StorageServer>(
                "Amazon S3 Compatible Storage Server",
                new AmazonS3CompatibleStorageServerResponseExample(ApplicationBaseUrl));

            // Yielded second, matching the order of the request examples.
            yield return new OpenApiExample<StorageServer>(
                "ObnoLor Storage Server",
                new CreateObnoLorStorageServerResponseExample(ApplicationBaseUrl));
        }
        #endregion
    }
}
