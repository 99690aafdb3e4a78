namespace ManagementServer.Web.Common.Models.Agents.Devices.Local
{
    using Newtonsoft.Json;

    /// <summary>
    /// A local or network folder device the management server manages. The password and
    /// encryption key are never read back from the agent's records.
    /// </summary>
    public class LocalDevice : Device, ILocalDevice
    {
        public const string OdataType = "#Devices.LocalDevice";
        public const string DeviceType = "Devices.LocalDevice";

        public LocalDevice()
        {
            DisplayType = "Local";
        }

        public string Path { get; set; }

        public string Domain { get; set; }

        public string UserName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Password { get; set; }

        public bool Managed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EncryptionKey { get; set; }
    }
}
