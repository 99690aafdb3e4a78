/*
 * Adds rules for local devices on top of LocalDeviceBaseValidator: domain, username, password and
 * encryption key are length-checked only when present, while the path is required and must be a
 * Windows or network path.
 */
using FluentValidation;
using ManagementServer.Common.Validation;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    /// <typeparam name="T">Type to validate</typeparam>
    public class LocalDeviceValidator<T> : LocalDeviceBaseValidator<T>
        where T : ILocalDevice
    {
        /// <summary>
        /// validationEncryptionKey decides when the validator is built whether any EncryptionKey
        /// rule exists, so an instance's rules are fixed after that.
        /// </summary>
        public LocalDeviceValidator(bool validationEncryptionKey)
        {
            // domain
            RuleFor(x => x.Domain)
                .Length(1, 64)
                .When(x => !string.IsNullOrEmpty(x.Domain));

            // username
            RuleFor(x => x.UserName)
                .Cascade(CascadeMode.Stop)
                .Length(1, 256)
                .IsValidUserNameForLocalDevice() // ManagementServer.Common.Validation.ValidatorExtensions.IsValidUserNameForLocalDevice
                .When(x => !string.IsNullOrEmpty(x.UserName));

            // password
            RuleFor(x => x.Password)
                .Length(10, 1048)
                .When(x => !string.IsNullOrEmpty(x.Password));

            // path
            RuleFor(x => x.Path)
                .Cascade(CascadeMode.Stop)
                .Length(1, 1024)
                .NotEmpty()
                .IsValidWindowsOrNetworkPath(); // ManagementServer.Common.Validation.ValidatorExtensions.IsValidWindowsOrNetworkPath

            // optional encryption key
            if (validationEncryptionKey)
            {
                // When enabled, a null or empty key passes, while a 5-character key fails the 10
                // to 30 range.
                RuleFor(x => x.EncryptionKey)
                    .Length(10, 30)
                    .When(x => !string.IsNullOrEmpty(x.EncryptionKey));
            }
        }
    }
}
