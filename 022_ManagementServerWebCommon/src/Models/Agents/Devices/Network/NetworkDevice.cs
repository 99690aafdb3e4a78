/*
 * Read model of a network device: its path, domain and user name, with a display type taken from
 * the shared resources. It carries no password.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Network
{
    using ManagementServer.Web.Common.Resources;

    public class NetworkDevice : Device, INetworkDevice
    {
        public const string OdataType = "#Devices.NetworkDevice";
        public const string DeviceType = "Devices.NetworkDevice";

        public NetworkDevice()
        {
            DisplayType = SharedResources.Network;
        }

        public string Path { get; set; }

        public string Domain { get; set; }

        public string UserName { get; set; }
    }
}
