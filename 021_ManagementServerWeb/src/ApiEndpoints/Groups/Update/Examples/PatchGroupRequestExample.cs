/*
 * Supplies the sample request body for the patch-group operation in the OpenAPI docs: a group with
 * id 1, a name and a description.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Groups.Update.Examples
{
    internal class PatchGroupRequestExample : OpenApiExampleProvider<Common.Models.Group>
    {
        public PatchGroupRequestExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override Common.Models.Group GetExample()
        {
            var exampleGroup = new Common.Models.Group
            {
                GroupId = 1,
                GroupName = "Group One",
                Description = "group description",
            };

            return exampleGroup;
        }
    }
}
