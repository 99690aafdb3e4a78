using System;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Validation
{
    /// <summary>
    /// The text is a service endpoint: an absolute http or https address naming only a host (and port),
    /// as the web server's ServiceEndpointValidator checks it.
    /// </summary>
    public class ServiceEndpointUrlValidator<T> : PropertyValidator<T, string>
    {
        public override string Name => "ServiceEndpointUrlValidator";

        public override bool IsValid(ValidationContext<T> context, string value)
        {
            return Uri.TryCreate(value, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                   && uri.AbsolutePath == "/"
                   && string.IsNullOrEmpty(uri.Query)
                   && string.IsNullOrEmpty(uri.Fragment)
                   && string.IsNullOrEmpty(uri.UserInfo);
        }

        protected override string GetDefaultMessageTemplate(string errorCode) =>
            "'{PropertyName}' must be an http or https address without a path or query string, like http://myhost/.";
    }
}
