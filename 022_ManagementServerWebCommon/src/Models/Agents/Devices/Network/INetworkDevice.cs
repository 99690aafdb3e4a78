/*
 * Network device contract: a path plus the domain and user name used with it.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Network
{
    public interface INetworkDevice : IDevice
    {
        string Path { get; set; }

        string Domain { get; set; }

        string UserName { get; set; }
    }
}
