using System;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Validation
{
    /// <summary>
    /// A service endpoint is an absolute http or https address naming only a host (and port): no
    /// path beyond "/", no query string, no fragment, no user information. A null value passes;
    /// the caller decides whether the address is required.
    /// </summary>
    public class ServiceEndpointValidator<T> : PropertyValidator<T, Uri>
    {
        public override string Name => "ServiceEndpointValidator";

        public override bool IsValid(ValidationContext<T> context, Uri value)
        {
            if (value == null)
            {
                return true;
            }

            return value.IsAbsoluteUri
                   && (value.Scheme == Uri.UriSchemeHttp || value.Scheme == Uri.UriSchemeHttps)
                   && value.AbsolutePath == "/"
                   && string.IsNullOrEmpty(value.Query)
                   && string.IsNullOrEmpty(value.Fragment)
                   && string.IsNullOrEmpty(value.UserInfo);
        }

        protected override string GetDefaultMessageTemplate(string errorCode) =>
            "'{PropertyName}' must be an http or https address without a path or query string, like http://myhost/.";
    }
}
