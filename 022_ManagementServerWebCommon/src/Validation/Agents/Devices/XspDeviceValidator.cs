/*
 * Validates cloud devices of type T using only the rules included from DeviceValidator<T>.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class XspDeviceValidator<T> : AbstractValidator<T>
        where T : ICloudDevice
    {
        public XspDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
