/*
 * Example response for reading one cloud device. It extends the device model with an
 * @odata.context value made of the application base URL plus that type's metadata path, and it is
 * serialized through ForceDefaultJsonConverter.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class CloudDeviceDetailsExampleResponse : CloudDevice
    {
        public CloudDeviceDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.CloudDevice/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
