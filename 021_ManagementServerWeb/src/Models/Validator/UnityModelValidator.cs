/*
 * MVC adapter that runs a data annotation attribute with a ValidationContext whose service
 * provider resolves from the Unity container, so attributes can obtain services while validating.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using Microsoft.Practices.Unity;

namespace ManagementServer.Web.Models.Validator
{
    public class UnityModelValidator : DataAnnotationsModelValidator
    {
        private readonly IUnityContainer unityContainer;

        public UnityModelValidator(ModelMetadata metadata, ControllerContext context, ValidationAttribute attribute) : base(metadata, context, attribute)
        {
            // The container is taken from the current MVC dependency resolver once, when the
            // adapter is created.
            this.unityContainer = DependencyResolver.Current.GetService<IUnityContainer>();
        }

        public override IEnumerable<ModelValidationResult> Validate(object container)
        {
            var validationContext = CreateValidationContext(container);

            var validationResult = Attribute.GetValidationResult(Metadata.Model, validationContext);

            // At most one result is yielded, carrying the attribute's error message.
            if (ValidationResult.Success != validationResult)
            {
                yield return new ModelValidationResult { Message = validationResult.ErrorMessage };
            }
        }

        protected virtual ValidationContext CreateValidationContext(object container)
        {
            // With no container object, the model value itself becomes the validation target. The
            // display name comes from metadata so that messages use it.
            var validationContext = new ValidationContext(container ?? Metadata.Model, new UnityServiceLocator(unityContainer), null) { DisplayName = Metadata.GetDisplayName() };
            return validationContext;
        }
    }
}
