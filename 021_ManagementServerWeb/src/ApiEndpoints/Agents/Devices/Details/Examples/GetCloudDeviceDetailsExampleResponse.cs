/*
 * Builds the 200 example for the cloud device details endpoint. It passes the inherited
 * ApplicationBaseUrl into a CloudDeviceDetailsExampleResponse and sets only the agent and device
 * ids, the name, and the status text and type.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    public class GetCloudDeviceDetailsExampleResponse : OpenApiExampleProvider<CloudDeviceDetailsExampleResponse>
    {
        public GetCloudDeviceDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Members not set here keep their defaults, and ForceDefaultJsonConverter serializes the
        /// example.
        /// </summary>
        public override CloudDeviceDetailsExampleResponse GetExample()
        {
            return new CloudDeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentId = 1,
                AgentDeviceId = 1,
                Name = "My cloud device",
                Status = "New device added by user1",
                StatusType = "Success",
            };
        }
    }
}
