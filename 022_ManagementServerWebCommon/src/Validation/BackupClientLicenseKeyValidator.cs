/*
 * Checks a backup client license key by asking the license service, and turns its answer into a
 * FluentValidation result. On failure the message is built at run time: IsValid fills a
 * DynamicError placeholder with a generic text, or with an exception's message if the service
 * throws, and the template is only that placeholder.
 */
using FluentValidation;
using FluentValidation.Validators;
using System;
using Microsoft.Extensions.Logging;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Service.BLL.Services;

namespace ManagementServer.Web.Common.Validation
{
    public class BackupClientLicenseKeyValidator<T> : PropertyValidator<T, string>
    {
        #region Constructor(s)
        public BackupClientLicenseKeyValidator(ILicenseService licenseService, ILogger<BackupClientLicenseKeyValidator<T>> logger)
        {
            this.licenseService = licenseService;
            this.logger = logger;
        }
        #endregion

        #region Property(s)
        public override string Name => "BackupClientLicenseKeyValidator";
        #endregion

        #region Variable(s)
        private readonly ILicenseService licenseService;
        private readonly ILogger<BackupClientLicenseKeyValidator<T>> logger;
        #endregion

        # region Method(s)
        public override bool IsValid(ValidationContext<T> context, string value)
        {
            string licenseKey = value;

            // Set a default message, which can be overwritten below.
            context.MessageFormatter.AppendArgument("DynamicError", "The backup client license key is invalid.");

            try
            {
                // The service's answer is the result as is; a false return keeps the generic
                // message set above.
                return licenseService.IsBackupClientLicenseKeyValid(licenseKey);
            }
            // If the message is set, use it.
            catch (BackupClientLicenseKeyValidationException exception)
            {
                context.MessageFormatter.AppendArgument("DynamicError", exception.Message);
            }
            // Show the exception message to the user if it wasn't already handled above because something else went wrong.
            catch (Exception exception)
            {
                // Any other failure is logged with its exception before its message replaces the
                // default text.
                logger.LogError(exception, "Failed to validate backup client license key.");
                context.MessageFormatter.AppendArgument("DynamicError", exception.Message);
            }

            // Reached only after one of the catches ran, so a thrown exception fails the key
            // instead of leaving this method.
            return false;
        }

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            // The doubled braces give the literal text {DynamicError}, which the formatter swaps
            // for the argument appended in IsValid.
            return $"{{DynamicError}}";
        }
        #endregion
    }
}
