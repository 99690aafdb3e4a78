using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Web.Common.Attributes.OData;
using ManagementServer.Web.Common.Helpers;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class Authentication : EmailServerAuthentication
    {
        public const string OdataType = "#EmailServerAuthentication.Authentication";

        public string UserName { get; set; }
        /// <summary>
        /// A null password is still written to the JSON, rather than being left out, so the
        /// receiver sees the field explicitly set to null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        [SerializeAsNullValue]
        public string Password { get; set; }

        public class AuthenticationValidator : AbstractValidator<Authentication>
        {
            public AuthenticationValidator(IJobHelper jobHelper)
            {
                RuleFor(x => x.UserName).NotEmpty().MaximumLength(50);
                // The length check and the empty check are separate. The empty check depends on
                // whether the job is new.
                RuleFor(x => x.Password).MaximumLength(256).SetValidator(new AuthenticationPasswordValidator<Authentication>(jobHelper));
            }
        }
    }

    /// <summary>
    /// Whether an empty password is valid depends on the job's state, which IJobHelper supplies,
    /// and not on the value alone.
    /// </summary>
    public class AuthenticationPasswordValidator<T> : IPropertyValidator<Authentication, string>
    {
        private readonly IJobHelper jobHelper;
        public string Name => "AuthenticationPasswordValidator";

        public AuthenticationPasswordValidator(IJobHelper jobHelper)
        {
            this.jobHelper = jobHelper;
        }

        /// <summary>
        /// This method will return false if it is a new job and there is no password provided.
        /// This method will return false if it is a job update without a password and the email server requires one.
        /// This method will return true if the job user password is provided.
        /// </summary>
        /// <returns>True if valid</returns>
        public bool IsValid(ValidationContext<Authentication> context, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return true;
            }

            // A new job has no stored password to fall back on. The value is known to be empty at
            // this point, so this always returns false.
            if (jobHelper.IsJobNew())
            {
                return !string.IsNullOrEmpty(value);
            }

            // On an update, an empty password is rejected only when the e-mail server requires
            // one. Otherwise it passes.
            if (jobHelper.RequiresEmailServerPassword())
            {
                return false;
            }

            return true;
        }

        public string GetDefaultMessageTemplate(string errorCode)
        {
            return $"'Password' must not be empty.";
        }
    }
}
