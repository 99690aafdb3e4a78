using ManagementServer.Service.BLL.Models.Agent.Devices;
using FluentValidation;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    /// <summary>
    /// Проверяет внешку. Не проверяет креды устройства
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SystemDeviceValidator<T> : AbstractValidator<T> where T : AgentSystemDevice
    {
        /// <summary>
        /// Only the common name check applies; the device's credentials are not validated here.
        /// </summary>
        public SystemDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
