/*
 * Asks the license service whether a backup client license key is valid. Any exception is turned
 * into a failure that shows the exception's message in place of the default text given to the base
 * constructor.
 */
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Services;
using EntLib5Logging;
using FluentValidation;
using FluentValidation.Validators;
using System;

namespace ManagementServer.Web.Common.Validation
{
    public class BackupClientLicenseKeyValidator : PropertyValidator
    {
        private readonly LicenseService licenseService;

        public BackupClientLicenseKeyValidator(LicenseService licenseService)
            : base("The backup client license key is invalid.")
        {
            this.licenseService = licenseService;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            // A non-string property value becomes null through the as cast and is passed to the
            // service like that.
            var newLicenseKey = context.PropertyValue as string;
            try
            {
                return licenseService.IsBackupClientLicenseKeyValid(newLicenseKey);
            }
            catch (BackupClientLicenseKeyValidationException ex)
            {
                // A license validation failure shows the service's own explanation instead of the
                // default message.
                Options.ErrorMessageSource = new FluentValidation.Resources.StaticStringSource(ex.Message);
            }
            catch (Exception ex)
            {
                // Other exceptions are logged as well, then reported the same way.
                Log.Error(ex, null);
                Options.ErrorMessageSource = new FluentValidation.Resources.StaticStringSource(ex.Message);
            }
            return false;
        }
    }
}
