/*
 * Marker interface for cloud devices; it adds no members to IDevice.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Cloud
{
    public interface ICloudDevice : IDevice
    {
    }
}
