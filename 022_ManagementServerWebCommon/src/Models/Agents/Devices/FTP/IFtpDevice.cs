/*
 * Marker interface for FTP devices; it adds no members to IDevice.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.FTP
{
    public interface IFtpDevice : IDevice
    {
    }
}
