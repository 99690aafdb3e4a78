/*
 * Marker interface for local device bodies; it adds no members to IDevice.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.Local
{
    public interface ILocalDeviceBase : IDevice
    {
    }
}
