/*
 * Example response for reading one local device. It adds an @odata.context value made of the
 * application base URL plus the LocalDevice metadata path, and it is serialized through
 * ForceDefaultJsonConverter.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class LocalDeviceDetailsExampleResponse : LocalDevice
    {
        public LocalDeviceDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.LocalDevice/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
