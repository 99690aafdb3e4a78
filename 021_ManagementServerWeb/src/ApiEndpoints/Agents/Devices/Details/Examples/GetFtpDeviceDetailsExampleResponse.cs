/*
 * Builds the 200 example for the FTP device details endpoint. It passes the inherited
 * ApplicationBaseUrl into an FtpDeviceDetailsExampleResponse and sets only the agent and device
 * ids, the name, and the status text and type.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    public class GetFtpDeviceDetailsExampleResponse : OpenApiExampleProvider<FtpDeviceDetailsExampleResponse>
    {
        public GetFtpDeviceDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <summary>
        /// Members not set here keep their defaults, and ForceDefaultJsonConverter serializes the
        /// example.
        /// </summary>
        public override FtpDeviceDetailsExampleResponse GetExample()
        {
            return new FtpDeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentId = 1,
                AgentDeviceId = 1,
                Name = "My FTP device",
                Status = "New device added by user1",
                StatusType = "Success",
            };
        }
    }
}
