using System.ComponentModel.DataAnnotations;
using FluentValidation;
using FluentValidation.Validators;
using Newtonsoft.Json;
using Humanizer;
using EmailValidation;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class CustomEmailServer : EmailServer
    {
        /// <summary>
        /// Must match the JsonInheritance tag on EmailServer.
        /// </summary>
        public const string OdataType = "#EmailServer.CustomEmailServer";

        /// <summary>
        /// Sender name displayed in the conter.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SenderName { get; set; }

        /// <summary>
        /// Sender email address.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SenderEmail { get; set; }

        /// <summary>
        /// SMTP server address.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Address { get; set; }

        /// <summary>
        /// SMTP server port number.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Whether to use SSL when sending an email.
        /// </summary>
        public bool? SSL { get; set; }

        /// <summary>
        /// Maximum number of retries if the email fails.
        /// </summary>
        public int? MaximumNumberOfRetries { get; set; }

        /// <summary>
        /// Number of seconds before timing out.
        /// </summary>
        public int? TimeoutInSeconds { get; set; }

        /// <summary>
        /// Email server authentication
        /// </summary>
        public EmailServerAuthentication Authentication { get; set; }

        /// <summary>
        /// Port, retries and timeout are checked only against their ranges. A null retry count or
        /// timeout passes, because range rules skip null values.
        /// </summary>
        public class CustomEmailServerValidator : AbstractValidator<CustomEmailServer>
        {
            public CustomEmailServerValidator(Helpers.IJobHelper jobHelper)
            {
                RuleFor(x => x.SenderName).NotEmpty().MaximumLength(50);
                // Stop cascade keeps an empty or overlong sender from also getting the
                // invalid-address message.
                RuleFor(x => x.SenderEmail).Cascade(CascadeMode.Stop)
                                                     .NotEmpty()
                                                     .MaximumLength(128)
                                                     .Must(x => EmailValidator.Validate(x, false, false))
                                                     .WithMessage("'{PropertyName}' is not a valid email address.");

                RuleFor(x => x.Address).NotEmpty().MaximumLength(50);
                RuleFor(x => x.Port).InclusiveBetween(1, 65535);
                // Between 1 and 5 retries, so zero retries is rejected.
                RuleFor(x => x.MaximumNumberOfRetries).InclusiveBetween(1, 5);
                RuleFor(x => x.TimeoutInSeconds).InclusiveBetween(1, 30);

                // Authentication is checked by its runtime subtype; only subtypes registered here
                // get rules.
                RuleFor(x => x.Authentication).SetInheritanceValidator(x =>
                {
                    x.Add(new global::ManagementServer.Web.Common.Models.Jobs.Settings.Authentication.AuthenticationValidator(jobHelper));
                });
            }
        }
    }
}
