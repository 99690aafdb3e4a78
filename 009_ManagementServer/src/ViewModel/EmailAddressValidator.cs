/*
 * Checks an email address string with a regex-based helper and reports the outcome as a
 * DataAnnotations validation result.
 */
using RegexUtilities;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.ViewModel
{
    public class EmailAddressValidator
    {
        /// <summary>
        /// Static method taking the value and a ValidationContext, the form a custom validation
        /// hook expects; the context is not read.
        /// </summary>
        public static ValidationResult ValidateEmailAddress(string emailAddress, ValidationContext context)
        {
            RegexUtilities.RegexUtilities ru = new RegexUtilities.RegexUtilities();
            if (!ru.IsValidEmail(emailAddress))
            {
                return new ValidationResult(ManagementServer.Assets.Resources.ApplicationStrings.ErrorNewPasswordConfirmPasswordMismatch);
            }
            // Only addresses the helper accepts reach this success result.
            return ValidationResult.Success;
        }
    }
}
