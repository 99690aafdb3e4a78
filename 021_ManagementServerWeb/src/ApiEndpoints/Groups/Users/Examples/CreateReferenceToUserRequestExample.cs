/*
 * Supplies the OpenAPI request example for the group-to-user $ref call. It is an ODataId whose URI
 * points at user 2 under the application's base URL.
 */
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.SwaggerExamples;
using System;

namespace ManagementServer.Web.ApiEndpoints.Groups.Users.Examples
{
    public class CreateReferenceToUserRequestExample : OpenApiExampleProvider<ODataId>
    {
        public CreateReferenceToUserRequestExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataId GetExample()
        {
            // The base class supplies ApplicationBaseUrl, so the example URI matches the host
            // serving the docs. The key 2 is what the create endpoint parses as the user id.
            return new ODataId
            {
                Value = new Uri(ApplicationBaseUrl + "/api/Users(2)")
            };
        }
    }
}
