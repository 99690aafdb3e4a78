/*
 * Holds email notification settings and chooses between a predefined alert option and a custom
 * SMTP server. A nested FluentValidation validator checks them. The exact string "Custom" in
 * EmailServerTypeName drives both IsCustomEmailServerType and most validator conditions. The
 * select list value, that property and the rules must therefore match in spelling.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using FluentValidation;

namespace ManagementServer.Web.Models.Settings
{
    public class NotificationSettingsViewModel : SettingsViewModel
    {
        public NotificationSettingsViewModel()
        {
            // Only two options. EmailServerTypeName is compared with the Value strings, not the
            // Text labels.
            EmailServerTypes = new SelectList(new[]
            {
                new SelectListItem { Text = "ObnoLor Alerts", Value = "ObnoLor" },
                new SelectListItem { Text = "Custom SMTP", Value = "Custom" }
            }, "Value", "Text");
        }

        [Display(Name = "Type")]
        public string EmailServerTypeName { get; set; }

        /// <summary>
        /// Case-sensitive comparison, so "custom" gives false.
        /// </summary>
        public bool IsCustomEmailServerType => EmailServerTypeName == "Custom";

        public SelectList EmailServerTypes { get; set; }

        [Display(Name = "Sender Name")]
        public string EmailSenderName { get; set; }

        [Display(Name = "Sender Email Address")]
        public string EmailSenderAddress { get; set; }
        
        [Display(Name = "Server Address")]
        public string EmailServerAddress { get; set; }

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

        public bool NotifyTestEmailSentSuccessfully { get; set; }

        public class NotificationSettingsViewModelValidator : AbstractValidator<NotificationSettingsViewModel>
        {
            public NotificationSettingsViewModelValidator()
            {
                // A type is required for every configuration, not only for custom servers.
                RuleFor(x => x.EmailServerTypeName).NotEmpty().MaximumLength(256);

                // FluentValidation's When applies by default to the validators chained before it.
                // NotEmpty therefore runs only for "Custom", while the MaximumLength placed after
                // When always runs. For example, an empty address passes for the predefined type,
                // but 300 characters fail for either type.
                RuleFor(x => x.EmailServerAddress)
                    .NotEmpty().WithMessage("The email server address is required.")
                    .When(x => x.EmailServerTypeName == "Custom")
                    .MaximumLength(256);

                // User name is required only when the type is "Custom" and authentication is
                // enabled. Its length cap applies to every type.
                RuleFor(x => x.EmailServerUserName)
                    .NotEmpty()
                    .When(x => x.EmailServerTypeName == "Custom" && x.EmailServerRequiresAuthentication)
                    .MaximumLength(256);

                // Password has no NotEmpty rule, so an empty password passes even with
                // authentication enabled.
                RuleFor(x => x.EmailServerPassword).MaximumLength(256);

                RuleFor(x => x.EmailSenderName).NotEmpty().When(x => x.EmailServerTypeName == "Custom").MaximumLength(256);
                // EmailAddress sits after When, so the format is checked for every type. Emptiness
                // is checked only for "Custom".
                RuleFor(x => x.EmailSenderAddress).NotEmpty().When(x => x.EmailServerTypeName == "Custom").MaximumLength(256).EmailAddress();
                // Recipients are limited to 256 characters in total, and no address format is
                // checked.
                RuleFor(x => x.EmailServerRecipientToEmailAddresses).MaximumLength(256);
            }
        }
    }
}
