/*
 * Supplies the named example of the device returned by a successful local device PATCH, for the
 * generated API docs, and is linked to the 200 response by the patch endpoint.
 */
using System.Collections.Generic;
using ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using Microsoft.AspNetCore.Http;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update.Examples
{
    public class PatchLocalDeviceResponseExample : MultipleExamplesProvider<LocalDevice>
    {
        /// <summary>
        /// Both services are passed straight to the base provider; this class keeps no state of its
        /// own.
        /// </summary>
        public PatchLocalDeviceResponseExample(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        {
        }

        /// <inheritdoc />
        public override IEnumerable<IOpenApiExample<LocalDevice>> GetExamples()
        {
            // The yielded OpenApiExample of LocalDeviceDetailsExampleResponse is accepted as an
            // example of LocalDevice, so the details response type must stay assignable to
            // LocalDevice. Both timestamps come from the query string values provider, and the
            // example holds no password or encryption key.
            yield return new OpenApiExample<LocalDeviceDetailsExampleResponse>(
                "Local storage device",
                new LocalDeviceDetailsExampleResponse(ApplicationBaseUrl)
                {
                    AgentDeviceId = 1,
                    AgentId = 1,
                    Name = "My local device",
                    Path = "C:\\",
                    Domain = "domain",
                    UserName = "user_name",
                    Status = "Device settings updated by admin",
                    StatusUpdated = SwaggerExampleQueryStringValuesProvider.DateTime,
                    LastUpdated = SwaggerExampleQueryStringValuesProvider.DateTime,
                    StatusType = "Add Device Pending"
                });
        }
    }
}
