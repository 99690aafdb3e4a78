/*
 * Checks a semicolon-delimited address list on SendEmailNotifications: the value is split on ';',
 * each entry is trimmed and validated, and the first failing entry rejects the whole value.
 */
using EmailValidation;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    /// <summary>
    /// Validates the success and error email addresses for a notification.
    /// </summary>
    /// <remarks>
    /// Email addresses are delimited by semi-colons.
    /// </remarks>
    class EmailAddressValidator : PropertyValidator<SendEmailNotifications, string>
    {
        public override string Name
        {
            get { return nameof(EmailAddressValidator); }
        }

        public override bool IsValid(ValidationContext<SendEmailNotifications> context, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Null or empty fails outright, so at least one address is required.
                return false;
            }

            string[] emails = value.Split(';');

            for (int i = 0; i < emails.Length; i++)
            {
                if (!EmailValidator.Validate(emails[i].ToString().Trim(), false, false))
                {
                    return false;
                }
            }

            return true;
        }

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "'{PropertyName}' is not a valid email address.";
        }
    }
}
