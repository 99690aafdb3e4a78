/*
 * Builds the 200 example for the Amazon S3 device details endpoint. It passes the inherited
 * ApplicationBaseUrl into an AmazonS3DeviceDetailsExampleResponse and sets only the agent and
 * device ids, the name, and the status text and type.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    public class GetAmazonS3DeviceDetailsExampleResponse : OpenApiExampleProvider<AmazonS3DeviceDetailsExampleResponse>
    {
        public GetAmazonS3DeviceDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Both ids are 1, so the example describes the first device of the first agent.
        /// </summary>
        public override AmazonS3DeviceDetailsExampleResponse GetExample()
        {
            return new AmazonS3DeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentId = 1,
                AgentDeviceId = 1,
                Name = "My Amazon S3 device",
                Status = "New device added by user1",
                StatusType = "Success",
            };
        }
    }
}
