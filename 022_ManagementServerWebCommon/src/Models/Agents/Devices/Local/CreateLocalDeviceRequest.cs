/*
 * Create-device body for a local or network folder device: its path, an optional domain, user name
 * and password, and an encryption key.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Local
{
    public class CreateLocalDeviceRequest : CreateDeviceRequest, ILocalDevice
    {
        public const string OdataType = "#Devices.CreateLocalDeviceRequest";

        public string Path { get; set; }

        public string Domain { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string EncryptionKey { get; set; }
    }
}
