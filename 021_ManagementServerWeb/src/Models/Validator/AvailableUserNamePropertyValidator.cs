/*
 * Client-side half of a username availability check. It emits a remote rule for unobtrusive
 * validation that calls the IsUsernameAvailable action.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using FluentValidation.Internal;
using FluentValidation.Mvc;
using FluentValidation.Validators;

namespace ManagementServer.Web.Models.Validator
{
    public class AvailableUserNamePropertyValidator : FluentValidationPropertyValidator
    {
        public AvailableUserNamePropertyValidator(ModelMetadata metadata, ControllerContext controllerContext, PropertyRule rule, IPropertyValidator validator) : base(metadata, controllerContext, rule, validator)
        {
        }

        /// <summary>
        /// Yields one rule when client rules are enabled for this property and none otherwise. The
        /// message is fixed, and the url is a bare action name, so it is relative to the current
        /// page.
        /// </summary>
        public override IEnumerable<ModelClientValidationRule> GetClientValidationRules()
        {
            if (ShouldGenerateClientSideRules())
            {
                var rule = new ModelClientValidationRule
                {
                    ValidationType = "remote",
                    ErrorMessage = "The username is not available."
                };

                rule.ValidationParameters.Add("url", "IsUsernameAvailable");

                yield return rule;
                yield break;
            }

            yield break;
        }
    }
}
