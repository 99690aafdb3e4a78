using ManagementServer.Service.BLL.Models.Agent.Devices;
using FluentValidation;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    /// <summary>
    /// Проверяет внешку. Не проверяет креды 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class XspDeviceValidator<T> : AbstractValidator<T> where T : AgentXspDevice
    {
        /// <summary>
        /// Only the common name check applies; credentials are not validated here.
        /// </summary>
        public XspDeviceValidator()
        {
            Include(new DeviceValidator<T>());
        }
    }
}
