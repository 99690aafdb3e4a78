using System;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    /// <summary>
    /// The value must be a URL relative to the site, e.g. "Agents/1".
    /// </summary>
    public class RelativeUrlValidator<T> : PropertyValidator<T, string>
    {
        public override string Name => "RelativeUrlValidator";

        public override bool IsValid(ValidationContext<T> context, string value)
        {
            return Uri.IsWellFormedUriString(value, UriKind.Relative);
        }

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "'{PropertyName}' is not a valid relative URL.";
        }
    }
}
