/*
 * A named device with an optional total size, optional free space and a file system name.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.FileSystem
{
    public interface ISystemDevice : IDevice
    {
        long? Size { get; set; }
        long? FreeSpace { get; set; }

        string FileSystem { get; set; }
    }
}
