using ManagementServer.Service.BLL.Models.Agent.Devices;
using FluentValidation;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    /// <summary>
    /// Проверяет внешку. Не проверяет креды устройства
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NetworkDeviceValidator<T> : AbstractValidator<T> where T : AgentNetworkDevice
    {
        /// <summary>
        /// Only the common name check applies; network share credentials are not validated here.
        /// </summary>
        public NetworkDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
