/*
 * Emits one remote client rule calling the IsStorageServerGroupUnique action when client rules are
 * enabled for the property, and none otherwise.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using FluentValidation.Internal;
using FluentValidation.Mvc;
using FluentValidation.Validators;

namespace ManagementServer.Web.Models.Validator
{
    public class UniqueStorageServerGroupPropertyValidator : FluentValidationPropertyValidator
    {
        public UniqueStorageServerGroupPropertyValidator(ModelMetadata metadata, ControllerContext controllerContext, PropertyRule rule, IPropertyValidator validator) : base(metadata, controllerContext, rule, validator)
        {
        }

        public override IEnumerable<ModelClientValidationRule> GetClientValidationRules()
        {
            if (ShouldGenerateClientSideRules())
            {
                // The message comes from the wrapped validator's own message source, called with a
                // null context. The property name is added so that a {PropertyName} placeholder in
                // that text is filled in.
                var formatter = new MessageFormatter();

                formatter.AppendPropertyName(Rule.PropertyName);

                string str = formatter.BuildMessage(Validator.ErrorMessageSource.GetString(null));
                var rule = new ModelClientValidationRule
                {
                    ValidationType = "remote",
                    ErrorMessage = str
                };
                rule.ValidationParameters.Add("url", "IsStorageServerGroupUnique");

                yield return rule;
                yield break;
            }

            yield break;
        }
    }
}
