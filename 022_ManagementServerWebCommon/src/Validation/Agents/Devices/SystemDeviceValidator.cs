/*
 * Validates system devices of type T using only the rules included from DeviceValidator<T>.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class SystemDeviceValidator<T> : AbstractValidator<T>
        where T : ISystemDevice
    {
        public SystemDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
