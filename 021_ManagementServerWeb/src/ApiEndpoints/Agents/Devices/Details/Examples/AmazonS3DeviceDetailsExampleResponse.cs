/*
 * Example response for reading one Amazon S3 device. It extends the device model with an
 * @odata.context value made of the application base URL plus that type's metadata path, and it is
 * serialized through ForceDefaultJsonConverter.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class AmazonS3DeviceDetailsExampleResponse : AmazonS3Device
    {
        public AmazonS3DeviceDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.AmazonS3Device/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
