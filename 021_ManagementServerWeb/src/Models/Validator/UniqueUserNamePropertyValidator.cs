/*
 * Client-side rule for the username uniqueness check. When client rules are enabled it emits one
 * remote rule calling the IsUsernameUnique action, and otherwise none.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Net.NetworkInformation;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using FluentValidation.Internal;
using FluentValidation.Mvc;
using FluentValidation.Resources;
using FluentValidation.Validators;
using ManagementServer.Service.BLL.Repository;

namespace ManagementServer.Web.Models.Validator
{
    public class UniqueUserNamePropertyValidator : FluentValidationPropertyValidator
    {
        public UniqueUserNamePropertyValidator(ModelMetadata metadata, ControllerContext controllerContext, PropertyRule rule, IPropertyValidator validator) : base(metadata, controllerContext, rule, validator)
        {
        }

        public override IEnumerable<ModelClientValidationRule> GetClientValidationRules()
        {
			if (ShouldGenerateClientSideRules())
			{
				var formatter = new MessageFormatter();

				// The property name is registered so that a {PropertyName} placeholder in the
				// wrapped validator's message resolves. A message without placeholders passes
				// through unchanged.
				formatter.AppendPropertyName(Rule.PropertyName);

				string str = formatter.BuildMessage(Validator.ErrorMessageSource.GetString(null));
				var rule = new ModelClientValidationRule
				{
					ValidationType = "remote",
					ErrorMessage = str
				};
				rule.ValidationParameters.Add("url", "IsUsernameUnique");

				yield return rule;
				yield break;
			}

			yield break;
		}
    }
}
