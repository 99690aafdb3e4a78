/*
 * Email notification settings form: a server type picked from a two-item list, plus sender,
 * server, credential, retry, timeout and recipient values, checked by a nested FluentValidation
 * validator. The type name is always required. The server address, sender name and sender address
 * are required only when EmailServerTypeName is exactly "Custom", and the user name also needs
 * authentication switched on. Every string that has a rule is capped at 256 characters for any
 * type, because each cap follows its When call.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using FluentValidation.Validators;
using Microsoft.AspNetCore.Mvc.Rendering;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class NotificationSettingsViewModel : SettingsViewModel
    {
        public NotificationSettingsViewModel()
        {
            // The Custom item's Value is the string that IsCustomEmailServerType and the
            // validator's When conditions compare against; "Value" and "Text" tell SelectList
            // which item members supply the option value and label.
            EmailServerTypes = new SelectList(new[] { new SelectListItem { Text = "ObnoLor Alerts", Value = "ObnoLor" }, new SelectListItem { Text = "Custom SMTP", Value = "Custom" } }, "Value", "Text");
        }

        [Display(Name = "Type")]
        public string EmailServerTypeName { get; set; }

        /// <summary>
        /// String equality is ordinal and case-sensitive, so "custom" or null yields false.
        /// </summary>
        public bool IsCustomEmailServerType
        {
            get { return EmailServerTypeName == "Custom"; }
        }

        public SelectList EmailServerTypes { get; set; }

        [Display(Name = "Sender Name")]
        public string EmailSenderName { get; set; }

        [Display(Name = "Sender Email Address")]
        public string EmailSenderAddress { get; set; }

        [Display(Name = "Server Address")]
        public string EmailServerAddress { get; set; }

        /// <summary>
        /// Port, retry count and timeout have no validator rules or range annotations.
        /// </summary>
        [Display(Name = "Server Port")]
        public int EmailServerPort { get; set; }

        [Display(Name = "Enable SSL")]
        public bool EmailServerUseSsl { get; set; }

        [Display(Name = "Enable Authentication")]
        public bool EmailServerRequiresAuthentication { get; set; }

        [Display(Name = "User Name")]
        public string EmailServerUserName { get; set; }

        [Display(Name = "Password")]
        public string EmailServerPassword { get; set; }

        [Display(Name = "Retry Count")]
        public int EmailServerRetryCount { get; set; }

        [Display(Name = "Timeout (Seconds)")]
        public int EmailServerTimeoutIntervalInSeconds { get; set; }

        [Display(Name = "To")]
        public string EmailServerRecipientToEmailAddresses { get; set; }
        
        /// <summary>
        /// Notify user when the application has sent a test email successfully.
        /// </summary>
        public bool NotifyTestEmailSentSuccessfully { get; set; }

        public class NotificationSettingsViewModelValidator : AbstractValidator<NotificationSettingsViewModel>
        {
            public NotificationSettingsViewModelValidator()
            {
                RuleFor(x => x.EmailServerTypeName).NotEmpty().MaximumLength(256);
                // WithMessage follows NotEmpty and replaces only that validator's message;
                // MaximumLength comes after When, so the 256 cap holds whatever the server type.
                RuleFor(x => x.EmailServerAddress).NotEmpty()
                    .When(x => x.EmailServerTypeName == "Custom").WithMessage("The email server address is required.").MaximumLength(256);
                // Example: type "Custom" with authentication off lets an empty user name pass, and
                // turning authentication on makes the same value fail.
                RuleFor(x => x.EmailServerUserName).NotEmpty()
                    .When(x => x.EmailServerTypeName == "Custom" && x.EmailServerRequiresAuthentication).MaximumLength(256);
                RuleFor(x => x.EmailServerPassword).MaximumLength(256);
                RuleFor(x => x.EmailSenderName).NotEmpty()
                    .When(x => x.EmailServerTypeName == "Custom").MaximumLength(256);
                // EmailAddress is chained after When, so the format check runs for every server
                // type, not just Custom.
                RuleFor(x => x.EmailSenderAddress).NotEmpty()
                    .When(x => x.EmailServerTypeName == "Custom").MaximumLength(256).EmailAddress(EmailValidationMode.AspNetCoreCompatible);
                // Recipients get only a 256-character cap, with no per-address format check.
                RuleFor(x => x.EmailServerRecipientToEmailAddresses).MaximumLength(256);
            }
        }
    }
}
