/*
 * Supplies the sample request body shown in the generated API docs for linking a user to a storage
 * server group. It is an ODataId whose URI points at group 1 under the running application's base
 * URL, the form the create endpoint reads with GetKeyValue.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNet.OData;
using System;

namespace ManagementServer.Web.ApiEndpoints.Users.StorageServerGroups.Examples
{
    public class CreateReferenceToStorageServerGroupRequestExample : SwaggerExamples.OpenApiExampleProvider<ODataId>
    {
        public CreateReferenceToStorageServerGroupRequestExample(IHttpContextAccessor httpContextAccessor, SwaggerExamples.SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ODataId GetExample()
        {
            var rv = new ODataId
            {
                Value = new Uri($"{ApplicationBaseUrl}/api/StorageServerGroups(1)")
            };

            return rv;
        }
    }
}
