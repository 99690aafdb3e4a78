/*
 * Gives the OpenAPI request example for linking a user to an S3-compatible storage server. It is
 * an ODataId under the application's base URL.
 */
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.SwaggerExamples;
using System;

namespace ManagementServer.Web.ApiEndpoints.Users.AmazonS3CompatibleStorageServers.Examples
{
    public class CreateReferenceToAmazonS3CompatibleStorageServerRequestExample : OpenApiExampleProvider<ODataId>
    {
        public CreateReferenceToAmazonS3CompatibleStorageServerRequestExample(IHttpContextAccessor httpContextAccessor,
                                                                               SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor,
                                                                                                                                                                       swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataId GetExample()
        {
            // The URI uses an OData type-cast segment after the StorageServers set, so key 1
            // addresses an entity of the derived AmazonS3CompatibleStorageServer type within the
            // base storage server set.
            return new ODataId
            {
                Value = new Uri(ApplicationBaseUrl + "/api/StorageServers/StorageServer.AmazonS3CompatibleStorageServer(1)")
            };
        }
    }
}
