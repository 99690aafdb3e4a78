/*
 * Example response for reading one system device. It adds an @odata.context value made of the
 * application base URL plus the SystemDevice metadata path, and it is serialized through
 * ForceDefaultJsonConverter.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class SystemDeviceDetailsExampleResponse : SystemDevice
    {
        public SystemDeviceDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.SystemDevice/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
