using ManagementServer.Service.BLL.Models.Agent.Devices;
using FluentValidation;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    /// <summary>
    /// Проверяет внешку. Не проверяет креды устройства
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FtpDeviceValidator<T> : AbstractValidator<T> where T : AgentFtpDevice
    {
        /// <summary>
        /// Only the common name check applies; FTP credentials are not validated here.
        /// </summary>
        public FtpDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
