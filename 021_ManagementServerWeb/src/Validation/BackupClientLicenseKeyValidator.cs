/*
 * FluentValidation property validator that asks LicenseService whether a backup client license key
 * is valid; its message template is only an ErrorMessage placeholder, filled from whatever
 * exception the check throws.
 */
using FluentValidation.Validators;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Services;
using System;

namespace ManagementServer.Web.Validation
{
    public class BackupClientLicenseKeyValidator : PropertyValidator
    {
        private readonly LicenseService licenseService;
        private const string ErrorMessagePropertyName = "ErrorMessage";

        public BackupClientLicenseKeyValidator(LicenseService licenseService)
           : base("{" + ErrorMessagePropertyName + "}")
        {
            this.licenseService = licenseService;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            // A non-string property value becomes null before it reaches the service.
            string value = context.PropertyValue as string;
            try
            {
                return licenseService.IsBackupClientLicenseKeyValid(value);
            }
            catch (BackupClientLicenseKeyValidationException e)
            {
                context.MessageFormatter.AppendArgument(ErrorMessagePropertyName, e.Message);
            }
            catch (Exception e)
            {
                EntLib5Logging.Log.Error(e);
                context.MessageFormatter.AppendArgument(ErrorMessagePropertyName, e.Message);
            }

            // Reached only after a caught exception, so a check that throws always marks the value
            // invalid.
            return false;
        }
    }
}
