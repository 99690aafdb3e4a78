using FluentValidation;
using FluentValidation.Validators;
using System;

namespace ManagementServer.Common.Validation
{
	public class UrlValidator<T> : IPropertyValidator<T, string>
	{
		/// <summary>
		/// Gets the name used by the property validator when looking up the default validation message.
		/// </summary>
		public string Name { get { return "UrlValidator"; } }

		/// <summary>
		/// Validates that the url is a valid fully-qualified http or https URL.
		/// </summary>
		public bool IsValid(ValidationContext<T> context, string value)
		{
			// Null, empty and whitespace-only values fail here rather than being skipped, so an
			// optional URL needs its own condition.
			if (string.IsNullOrWhiteSpace(value))
			{
				return false;
			}

			Uri uriResult;
			// Absolute parsing alone also accepts schemes such as ftp or file, so the scheme check
			// limits the result to http and https.
			return Uri.TryCreate(value, UriKind.Absolute, out uriResult)
			       && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
		}

		/// <summary>
		/// Gets the default validation message for the property validator.
		/// </summary>
		public string GetDefaultMessageTemplate(string errorCode)
		{
			return "'{PropertyName}' must be a valid fully-qualified http or https URL.";
		}
	}
}
