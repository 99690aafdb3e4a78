/*
 * Validates local devices of type T: it sets the stop-on-first-failure cascade mode, then includes
 * the rules from DeviceValidator<T>.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class LocalDeviceBaseValidator<T> : AbstractValidator<T>
        where T : ILocalDeviceBase
    {
        public LocalDeviceBaseValidator()
        {
            CascadeMode = CascadeMode.StopOnFirstFailure;

            Include(new DeviceValidator<T>());
        }
    }
}
