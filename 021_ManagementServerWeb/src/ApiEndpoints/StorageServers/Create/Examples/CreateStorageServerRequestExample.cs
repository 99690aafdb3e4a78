/*
 * Offers two named request bodies for the storage server creation operation in the API
 * documentation, one for each server kind. GetExamples is an iterator, so each enumeration builds
 * fresh example objects, in the fixed order shown.
 */
using System.Collections.Generic;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.StorageServers.Create.Examples
{
    public class CreateStorageServerRequestExample : MultipleExamplesProvider<CreateStorageServerRequest>
    {
        #region Constructors
        public CreateStorageServerRequestExample(IHttpContextAccessor httpContextAccessor,
            SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }
        #endregion

        #region GetExamples
        public override IEnumerable<IOpenApiExample<CreateStorageServerRequest>> GetExamples()
        {
            // The first argument is the label under which the documentation lists this body; the
            // body comes from a separate request example type.
            yield return new OpenApiExample<CreateStorageServerRequest>(
                "Amazon S3 Compatible Storage Server",
                new AmazonS3CompatibleStorageServerRequestExample());

            // Yielded second, so this example always follows the Amazon S3 compatible one.
            yield return new OpenApiExample<CreateStorageServerRequest>(
                "ObnoLor Storage Server",
                new CreateObnoLorStorageServerRequestExample());
        }
        #endregion
    }
}
