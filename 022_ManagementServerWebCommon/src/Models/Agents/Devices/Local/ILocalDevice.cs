/*
 * A path-based device with a domain, a user name, a password and an encryption key.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Local
{
    public interface ILocalDevice : ILocalDeviceBase, IDevice
    {
        string Path { get; set; }

        string Domain { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        string EncryptionKey { get; set; }
    }
}
