/*
 * Run-as option with an explicit user name and password, plus its validation. The user name is
 * required and capped at 50 characters. The password is capped at 256 and then checked by a custom
 * property validator, where the job helper decides the outcome for an empty value. A new job
 * always needs a password, while an existing job needs one only when the helper reports it is
 * required.
 */
using FluentValidation;
using FluentValidation.Validators;
using Newtonsoft.Json;
using ManagementServer.Web.Common.Attributes.OData;
using ManagementServer.Web.Common.Helpers;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class RunAsUser : RunAs
    {
        public const string OdataType = "#RunAs.RunAsUser";

        public string UserName { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [SerializeAsNullValue]
        public string Password { get; set; }

        public class RunAsUserValidator : AbstractValidator<RunAsUser>
        {
            public RunAsUserValidator(IJobHelper jobHelper)
            {
                this.RuleFor(x => x.UserName).NotEmpty().MaximumLength(50);
                // The job helper is passed through to the custom validator, which alone decides
                // whether an empty password is acceptable. MaximumLength still applies separately
                // to non-empty values.
                this.RuleFor(x => x.Password).MaximumLength(256).SetValidator(new RunAsUserPasswordValidator<RunAsUser>(jobHelper));
            }
        }
    }

    internal class RunAsUserPasswordValidator<T> : IPropertyValidator<RunAsUser, string>, IPropertyValidator
    {
        private readonly IJobHelper jobHelper;

        public RunAsUserPasswordValidator(IJobHelper jobHelper)
        {
            this.jobHelper = jobHelper;
        }

        public string Name => nameof(RunAsUserPasswordValidator<T>);

        /// <summary>
        /// Any non-empty value passes at once, so only a null or empty password reaches the job
        /// helper checks.
        /// </summary>
        public bool IsValid(ValidationContext<RunAsUser> context, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return true;
            }

            // For a job being created, an empty password fails. For example, a new job with a null
            // password returns false.
            if (this.jobHelper.IsJobNew())
            {
                if (string.IsNullOrEmpty(value))
                {
                    return false;
                }

                return true;
            }

            // For an existing job, an empty password passes unless the helper reports a password
            // is required.
            if (this.jobHelper.RequiresRunAsPassword())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The same message is returned for every error code.
        /// </summary>
        public string GetDefaultMessageTemplate(string errorCode)
        {
            return "'Password' must not be empty.";
        }
    }
}
