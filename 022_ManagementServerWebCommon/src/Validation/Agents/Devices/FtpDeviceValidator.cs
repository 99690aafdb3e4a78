/*
 * Validates FTP devices of type T using only the rules included from DeviceValidator<T>.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class FtpDeviceValidator<T> : AbstractValidator<T>
        where T : IFtpDevice
    {
        public FtpDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
