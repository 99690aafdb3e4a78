/*
 * Emits one remote client rule calling the IsUsernameUniqueAndAvailable action, with a fixed
 * message, when client rules are enabled for the property, and nothing otherwise.
 */
using FluentValidation.Internal;
using FluentValidation.Mvc;
using FluentValidation.Validators;
using System.Collections.Generic;
using System.Web.Mvc;

namespace ManagementServer.Web.Models.Validator
{
    public class UniqueAndAvailableUserNamePropertyValidator : FluentValidationPropertyValidator
    {
        public UniqueAndAvailableUserNamePropertyValidator(ModelMetadata metadata, ControllerContext controllerContext, PropertyRule rule, IPropertyValidator validator) : base(metadata, controllerContext, rule, validator)
        {
        }

        public override IEnumerable<ModelClientValidationRule> GetClientValidationRules()
        {
            if (ShouldGenerateClientSideRules())
            {
                var rule = new ModelClientValidationRule
                {
                    ValidationType = "remote",
                    ErrorMessage = "The username is not available."
                };

                // The url is a bare action name, which the browser resolves relative to the
                // current page.
                rule.ValidationParameters.Add("url", "IsUsernameUniqueAndAvailable");

                yield return rule;
                yield break;
            }

            yield break;
        }
    }
}
