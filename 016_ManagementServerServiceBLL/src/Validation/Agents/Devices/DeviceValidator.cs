using FluentValidation;
using ManagementServer.Service.BLL.Models.Agent;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    //Проверка полей из DeviceBase
    public class DeviceValidator<T> : AbstractValidator<T> where T : AgentDevice
    {
        //Не проверяем поля, которые фронт не должен присылать, они все типа 0
        public DeviceValidator()
        {
            // Name is required and limited to 99 characters; Stop skips the length check once
            // NotEmpty fails.
            RuleFor(x => x.Name).Cascade(CascadeMode.Stop)
                                .NotEmpty()
                                .Length(1, 99);
        }
    }
}
