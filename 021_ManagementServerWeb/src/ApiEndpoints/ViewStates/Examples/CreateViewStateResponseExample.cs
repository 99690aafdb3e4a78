/*
 * Builds the sample 201 response body shown in the OpenAPI documentation for creating a view
 * state, repeating the request example's values with an id added.
 */
using ManagementServer.Web.Common.Models.ViewStates;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;

namespace ManagementServer.Web.ApiEndpoints.ViewStates.Examples
{
    public class CreateViewStateResponseExample : OpenApiExampleProvider<ViewState>
    {
        public CreateViewStateResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider)
            : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override ViewState GetExample()
        {
            // ExtensionData carries the OData context annotation, built from the application base
            // URL so the sample refers to this server's metadata for a single ViewStates entity.
            var response = new ViewState
            {
                ViewStateId = 1,
                Page = "AgentsAndGroups",
                Component = "TreeList",
                PageSize = 10,
                ExtensionData = new Dictionary<string, object>
                {
                    {"@odata.context", $"{ApplicationBaseUrl}/api/$metadata#ViewStates/$entity"}
                }
            };


            return response;
        }
        
    }
}
