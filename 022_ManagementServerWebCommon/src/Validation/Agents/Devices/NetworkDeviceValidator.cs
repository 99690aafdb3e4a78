/*
 * Validates network devices of type T using only the rules included from DeviceValidator<T>.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class NetworkDeviceValidator<T> : AbstractValidator<T>
        where T : INetworkDevice
    {
        public NetworkDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
