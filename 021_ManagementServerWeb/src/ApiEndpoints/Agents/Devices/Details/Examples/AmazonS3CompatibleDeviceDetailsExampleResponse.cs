/*
 * Example response for reading one Amazon S3-compatible device. It adds an @odata.context
 * property, which the constructor sets by appending the entity's metadata path to the given
 * application base URL, and it is serialized through ForceDefaultJsonConverter.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Swagger;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details.Examples
{
    [JsonConverter(typeof(ForceDefaultJsonConverter))]
    public class AmazonS3CompatibleDeviceDetailsExampleResponse : AmazonS3CompatibleDevice
    {
        public AmazonS3CompatibleDeviceDetailsExampleResponse(string applicationBaseUrl)
        {
            ODataContext = applicationBaseUrl + "/api/$metadata#Devices/Devices.AmazonS3CompatibleDevice/$entity";
        }

        [JsonProperty("@odata.context")]
        public virtual string ODataContext { get; internal set; }
    }
}
