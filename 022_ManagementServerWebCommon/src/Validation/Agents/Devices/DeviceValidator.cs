/*
 * Validates any IDevice, requiring a Name of 1 to 99 characters.
 */
using FluentValidation;
using ManagementServer.Web.Common.Models.Agents.Devices;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class DeviceValidator<T> : AbstractValidator<T>
        where T : IDevice
    {
        /// <summary>
        /// The Stop cascade reports only the first failing rule for Name, so an empty name gives
        /// one error.
        /// </summary>
        public DeviceValidator()
        {
            // name
            RuleFor(x => x.Name)
                .Cascade(CascadeMode.Stop)
                .Length(1, 99)
                .NotEmpty();
        }
    }
}
