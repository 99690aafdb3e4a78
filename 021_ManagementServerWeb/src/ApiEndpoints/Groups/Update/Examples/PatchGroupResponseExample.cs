using ManagementServer.Web.Common.Models;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using System.Collections.Generic;
using static System.FormattableString;

namespace ManagementServer.Web.ApiEndpoints.Groups.Update.Examples
{
    public class PatchGroupResponseExample : OpenApiExampleProvider<Common.Models.Group>
    {
        public PatchGroupResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override Common.Models.Group GetExample()
        {
            var exampleGroup = new Common.Models.Group
            {
                GroupId = 1,
                GroupName = "Group One",
                Description = "group description",
                ParentGroupId = null,
                ExtensionData = new Dictionary<string, object>
                {
                    { "@odata.context", Invariant($"{ApplicationBaseUrl}/api/$metadata#Groups/$entity") }
                }
            };
            return exampleGroup;
        }
    }
}
