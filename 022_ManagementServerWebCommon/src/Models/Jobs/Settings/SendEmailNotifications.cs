/*
 * Email notification option carrying the target server, recipients, subject and a flag for
 * attaching log files. Its validator requires a To list, allows an empty CC and caps the subject
 * length. Server checks are delegated by runtime type, and the job helper is passed on to the
 * custom server validator.
 */
using FluentValidation;
using Newtonsoft.Json;
using ManagementServer.Web.Common.Helpers;
using ManagementServer.Web.Common.Validation;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class SendEmailNotifications : BaseEmailSettings
    {
        public const string OdataType = "#Email.SendEmailNotifications";

        public EmailServer EmailServer { get; set; }

        public bool AttachLogFiles { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string To { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string CC { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Subject { get; set; }

        public class SendEmailNotificationsValidator : AbstractValidator<SendEmailNotifications>
        {
            public SendEmailNotificationsValidator(IJobHelper jobHelper)
            {
                // CascadeMode.Stop halts at the first failing check. An empty To reports only the
                // NotEmpty error, and an over-long one skips the address check.
                this.RuleFor(x => x.To).Cascade(CascadeMode.Stop).NotEmpty().MaximumLength(128).OneOrMoreEmailAddresses();
                // ApplyConditionTo.CurrentValidator attaches the When only to
                // OneOrMoreEmailAddresses, so MaximumLength still runs but passes a null or empty
                // CC.
                this.RuleFor(x => x.CC).Cascade(CascadeMode.Stop).MaximumLength(128).OneOrMoreEmailAddresses().When(x => !string.IsNullOrEmpty(x.CC), ApplyConditionTo.CurrentValidator);
                this.RuleFor(x => x.Subject).MaximumLength(30000);
                // The inheritance validator picks rules by the server's runtime type. Only
                // CustomEmailServer instances are validated here; other subtypes such as
                // ObnoLorAlerts get no rules from this chain.
                this.RuleFor(x => x.EmailServer).SetInheritanceValidator(x =>
                {
                    x.Add(new CustomEmailServer.CustomEmailServerValidator(jobHelper));
                });
            }
        }
    }
}
