/*
 * Builds the 200 example for the local device details endpoint, which references this provider in
 * its OpenApiResponseExample attribute. It fills a LocalDeviceDetailsExampleResponse, whose
 * context link uses the inherited ApplicationBaseUrl, with sample values.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    public class GetLocalDeviceDetailsExampleResponse : OpenApiExampleProvider<LocalDeviceDetailsExampleResponse>
    {
        public GetLocalDeviceDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        public override LocalDeviceDetailsExampleResponse GetExample()
        {
            // The verbatim string makes the path the single drive root C:\, with a user name and
            // domain alongside it.
            return new LocalDeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentDeviceId = 1,
                AgentId = 1,
                Name = "My local device",
                Path = @"C:\",
                UserName = "user_name",
                Domain = "domain",
                Status = "New device added by user1",
                StatusType = "Success",
            };
        }
    }
}
