/*
 * Example response for reading one FTP device. It adds an @odata.context value made of the
 * application base URL plus that type's metadata path, and it is serialized through
 * ForceDefaultJsonConverter.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class FtpDeviceDetailsExampleResponse : FtpDevice
    {
        public FtpDeviceDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.FtpDevice/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
