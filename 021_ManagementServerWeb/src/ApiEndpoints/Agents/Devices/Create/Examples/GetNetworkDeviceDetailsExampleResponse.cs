/*
 * Supplies the documentation example for a network device's details. The provider builds a
 * NetworkDevice subclass that adds an OData context link, then fills in fixed ids, a name and a
 * status.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;

using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples
{
    public class GetNetworkDeviceDetailsExampleResponse : OpenApiExampleProvider<NetworkDeviceDetailsExampleResponse>
    {
        public GetNetworkDeviceDetailsExampleResponse(IHttpContextAccessor httpContextAccessor, SwaggerExampleQueryStringValuesProvider swaggerExampleQueryStringValuesProvider) : base(httpContextAccessor, swaggerExampleQueryStringValuesProvider)
        { }

        public override NetworkDeviceDetailsExampleResponse GetExample()
        {
            // The base URL passed to the constructor only sets ODataContext. The other fields come
            // from the object initializer.
            return new NetworkDeviceDetailsExampleResponse(ApplicationBaseUrl)
            {
                AgentId = 1,
                AgentDeviceId = 1,
                Name = "My network device",
                Status = @"New device added by user1",
                StatusType = nameof(DeviceStatusType.Success),

            };
        }
    }

    /// <summary>
    /// Serialization goes through ForceDefaultJsonConverter.
    /// </summary>
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class NetworkDeviceDetailsExampleResponse : NetworkDevice
    {
        public NetworkDeviceDetailsExampleResponse(string applicationBaseUrl)
        {
            // Base URL "B" yields "B/api/$metadata#Devices/Devices.NetworkDevice/$entity".
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.NetworkDevice/$entity";
        }

        [JsonProperty(PropertyName = "@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
