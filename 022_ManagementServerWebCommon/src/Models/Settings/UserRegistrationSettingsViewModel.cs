/*
 * User registration settings form: a switch for allowing registration, notification sender and
 * message fields, a test-email flag, and user name, password and email fields that the constructor
 * pre-fills. A nested FluentValidation validator always requires the notification subject and
 * body. It requires the sender name and address only when EmailServerTypeName is exactly "Custom".
 * Every string it checks is capped at 256 characters, and UserName and UserPassword get no
 * validator rules.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using FluentValidation.Validators;
using Microsoft.AspNetCore.Mvc.Rendering;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class UserRegistrationSettingsViewModel : SettingsViewModel
    {
        public UserRegistrationSettingsViewModel()
        {
            // Set default values to avoid "Required" property validation error.
            UserName = "UserName";
            UserPassword = "P@ssw0rd";
            EmailAddress = "noreply@mailhost.example";
        }

        [Display(Name = "Allow User Registration")]
        public bool AllowUserRegistration { get; set; }

        public string EmailServerTypeName { get; set; }

        /// <summary>
        /// Ordinal, case-sensitive match: "custom" or null gives false.
        /// </summary>
        public bool IsCustomEmailServerType
        {
            get { return EmailServerTypeName == "Custom"; }
        }

        [Display(Name = "Notification Sender Name")]
        public string EmailSenderName { get; set; }

        [Display(Name = "Notification Sender Email Address")]
        public string EmailSenderAddress { get; set; }

        [Display(Name = "Notification Subject")]
        public string UserRegistrationNotificationSubject { get; set; }

        [Display(Name = "Notification Body")]
        public string UserRegistrationNotificationBody { get; set; }

        /// <summary>
        /// Notify user when the application has sent a test email successfully.
        /// </summary>
        public bool NotifyTestEmailSentSuccessfully { get; set; }

        [Display(Name = "Name")]
        public string UserName { get; set;}

        [Display(Name = "Password")]
        public string UserPassword { get; set;}

        [Display(Name = "Email")]
        public string EmailAddress { get; set;}

        public class UserRegistrationSettingsViewModelValidator : AbstractValidator<UserRegistrationSettingsViewModel>
        {
            public UserRegistrationSettingsViewModelValidator()
            {
                RuleFor(x => x.EmailSenderName).NotEmpty()
                    .When(x => x.EmailServerTypeName == "Custom").MaximumLength(256);
                
                // EmailAddress follows When, so the format check runs for any server type, while
                // NotEmpty applies only to Custom.
                RuleFor(x => x.EmailSenderAddress).NotEmpty()
                    .When(x => x.EmailServerTypeName == "Custom").MaximumLength(256).EmailAddress(EmailValidationMode.AspNetCoreCompatible);

                RuleFor(x => x.UserRegistrationNotificationSubject).NotEmpty().MaximumLength(256);
                // The body shares the subject's 256-character cap, so longer notification text
                // fails validation.
                RuleFor(x => x.UserRegistrationNotificationBody).NotEmpty().MaximumLength(256);
                // EmailAddress gets only a length cap here, with no format check, unlike
                // EmailSenderAddress.
                RuleFor(x => x.EmailAddress).MaximumLength(256);
            }
        }
    }
}
