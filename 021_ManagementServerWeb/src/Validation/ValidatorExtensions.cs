/*
 * Adds reusable FluentValidation rules for string properties: license key checking through
 * BackupClientLicenseKeyValidator, Windows path format checking, and a length limit that counts a
 * directory to be appended to the path.
 */
using FluentValidation;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Service.BLL.Services;
using System.IO;

namespace ManagementServer.Web.Validation
{
    public static class ValidatorExtensions
    {
        public static IRuleBuilderOptions<T, string> BackupClientLicenseKeyMustBeValid<T>(this IRuleBuilder<T, string> ruleBuilder, LicenseService licenseService)
        {
            return ruleBuilder.SetValidator(new BackupClientLicenseKeyValidator(licenseService));
        }

        public static IRuleBuilderOptions<T, string> IsValidWindowsPath<T>(this IRuleBuilder<T, string> ruleBuilder)
        {
            return ruleBuilder.Must(path => path.IsValidWindowsPath(true))
                                     .WithMessage("'{PropertyName}' is invalid.");
        }

        public static IRuleBuilderOptions<T, string> MaximumLengthWithAppendedDirectory<T>(this IRuleBuilder<T, string> ruleBuilder, int maximumLength, string directory)
        {
            // Fills MaxLength and CharCount into the message on every run, so both numbers are
            // available when the rule fails.
            return ruleBuilder.Must((rootObject, path, context) =>
            {
                context.MessageFormatter.AppendArgument("MaxLength", maximumLength);
                var charCount = 0;
                // Null or empty paths count as zero characters and pass any non-negative limit.
                if (!string.IsNullOrEmpty(path))
                {
                    string valueAppended = path;
                    // Appends only to drive-letter paths that do not already end in that
                    // directory; for example "C:\Data" with "Backup" becomes "C:\Data\Backup", 14
                    // characters, failing a limit of 10.
                    if (valueAppended.IndexOf(':') == 1 && !valueAppended.EndsWith("\\" + directory))
                    {
                        valueAppended = Path.Combine(valueAppended, directory);
                    }

                    charCount = valueAppended.Length;
                }

                context.MessageFormatter.AppendArgument("CharCount", charCount);
                return charCount <= maximumLength;
            })
            .WithMessage("The length of '{PropertyName}' must be {MaxLength} characters or fewer. You entered {CharCount} characters.");
        }
    }
}
