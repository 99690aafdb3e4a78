/*
 * FluentValidation rule-builder extensions for paths, local-device user names and http/https URLs,
 * plus a helper that flattens a validation result's errors into text. Each rule extension attaches
 * a predicate or validator, with its message, to the rule chain.
 */
using FluentValidation;
using FluentValidation.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ManagementServer.Common.Validation
{
	public static class ValidatorExtensions
	{
		public static IRuleBuilderOptions<T, string> IsValidWindowsOrNetworkPath<T>(this IRuleBuilder<T, string> ruleBuilder)
		{
			return ruleBuilder
				.Must(path => ValidationExtensions.IsValidWindowsOrNetworkPath(path, true))
					.WithMessage("'{PropertyValue}' is not a valid Windows or network path.");
		}

		public static IRuleBuilderOptions<T, string> IsValidUserNameForLocalDevice<T>(this IRuleBuilder<T, string> ruleBuilder)
		{
			return ruleBuilder.
				Must(x => 
				{
					// A null or empty name passes, so this rule alone does not require a value.
					if (String.IsNullOrEmpty(x))
					{
						return true;
					}
					if (x == "none")
					{
						return false;
					}
					// Any one of these characters fails the name, so "admin@host" is rejected; the
					// "none" check is case-sensitive, so "None" passes.
					const string validUserNamePattern = @"[/\[\]:""|<>+=;,?%@]";
					return !Regex.IsMatch(x, validUserNamePattern);
				}).WithMessage((T x, string y) =>
				{
					return $"'{{PropertyName}}' contains invalid characters or \"none\". The case-sensitive \"none\" is a reserved word and the following characters are not allowed: \"/[]:|<>+=;,?%@";
				});
		}

		public static IRuleBuilderOptions<T, string> Url<T>(this IRuleBuilder<T, string> ruleBuilder)
		{
			return ruleBuilder.SetValidator(new UrlValidator<T>());
		}

		public static string GetErrorMessages(this ValidationResult result)
		{
			var messagesBuilder = new StringBuilder();
			foreach (var error in result.Errors)
			{
				var dictionary = new Dictionary<string, string>
				{
					{ "Property Name", error.PropertyName },
					{ "Error Code", error.ErrorCode },
					{ "Error Message", error.ErrorMessage }
				};
				// Each error becomes three "Key: Value" lines, with a line break after each group;
				// no errors yields an empty string.
				messagesBuilder.AppendLine(
					string.Join(Environment.NewLine, dictionary.Select(x => x.Key + ": " + x.Value))
				);
			}
			return messagesBuilder.ToString();
		}
	}
}
