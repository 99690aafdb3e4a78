/*
 * Backs the user registration settings form: whether registration is allowed, the email server
 * type, sender details, and the notification subject and body. It also holds a name, password and
 * email address beside a flag for a test email. The constructor fills those three fields with
 * placeholder values so the form opens prefilled. The nested FluentValidation validator holds the
 * rules, and the sender fields are required only when EmailServerTypeName is exactly "Custom".
 */
using FluentValidation;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace ManagementServer.Web.Models.Settings
{
    public class UserRegistrationSettingsViewModel : SettingsViewModel
    {
        public UserRegistrationSettingsViewModel()
        {
            UserName = "UserName";
            UserPassword = "P@ssw0rd";
            EmailAddress = "noreply@mailer.example";
        }

        [Display(Name = "Allow User Registration")]
        public bool AllowUserRegistration { get; set; }

        public string EmailServerTypeName { get; set; }

        public bool IsCustomEmailServerType
        {
            get
            {
                // Ordinal, case-sensitive match against the same literal the validator conditions
                // use, so "custom" in lower case counts as not custom.
                return EmailServerTypeName == "Custom";
            }
        }

        [Display(Name = "Notification Sender Name")]
        public string EmailSenderName { get; set; }

        [Display(Name = "Notification Sender Email Address")]
        public string EmailSenderAddress { get; set; }

        [Display(Name = "Notification Subject")]
        public string UserRegistrationNotificationSubject { get; set; }

        [Display(Name = "Notification Body")]
        [AllowHtml]
        public string UserRegistrationNotificationBody { get; set; }

        public bool NotifyTestEmailSentSuccessfully { get; set; }

        [Display(Name = "Name")]
        public string UserName { get; set; }

        [Display(Name = "Password")]
        public string UserPassword { get; set; }

        [Display(Name = "Email")]
        public string EmailAddress { get; set; }

        public class UserRegistrationSettingsViewModelValidator : AbstractValidator<UserRegistrationSettingsViewModel>
        {
            public UserRegistrationSettingsViewModelValidator()
            {
                // When follows NotEmpty, so only the emptiness check depends on the server type.
                // MaximumLength, and on the next line EmailAddress, come after it and run for
                // every type.
                RuleFor(x => x.EmailSenderName).NotEmpty().When(x => x.EmailServerTypeName == "Custom").MaximumLength(256);
                RuleFor(x => x.EmailSenderAddress).NotEmpty().When(x => x.EmailServerTypeName == "Custom").MaximumLength(256).EmailAddress();
                RuleFor(x => x.UserRegistrationNotificationSubject).NotEmpty().MaximumLength(256);
                // Subject and body are required for every server type and capped at 256
                // characters. EmailAddress below gets only the length cap, and UserName and
                // UserPassword have no rule.
                RuleFor(x => x.UserRegistrationNotificationBody).NotEmpty().MaximumLength(256);
                RuleFor(x => x.EmailAddress).MaximumLength(256);
            }
        }
    }
}
