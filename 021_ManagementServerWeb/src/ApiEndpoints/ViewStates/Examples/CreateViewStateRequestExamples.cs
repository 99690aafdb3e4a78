/*
 * Supplies the sample CreateViewStateRequest body shown in the OpenAPI documentation for creating
 * a view state; the endpoint points to it through its request example attribute.
 */
using ManagementServer.Web.Common.Models.ViewStates;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.ViewStates.Examples
{
    public class CreateViewStateRequestExamples : OpenApiExampleProvider<CreateViewStateRequest>
    {
        public CreateViewStateRequestExamples(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override CreateViewStateRequest GetExample()
        {
            // The page and component values match those in the response example, so the documented
            // request and response describe the same record.
            var request = new CreateViewStateRequest()
            {
                Page = "AgentsAndGroups",
                Component = "TreeList",
                PageSize = 10
            };

            return request;
        }
        
    }
}
