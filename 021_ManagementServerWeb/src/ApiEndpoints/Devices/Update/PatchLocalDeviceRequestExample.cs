/*
 * Example request body for a local device PATCH, giving name and path plus optional credentials
 * and an encryption key.
 */
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using Newtonsoft.Json;

namespace ManagementServer.Web.ApiEndpoints.Devices.Update
{
    public class PatchLocalDeviceRequestExample : ILocalDevice
    {
        public string Name { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// With NullValueHandling.Ignore, an unset optional field is left out of the serialized
        /// example instead of being written as null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Domain { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string UserName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EncryptionKey { get; set; }
    }
}
