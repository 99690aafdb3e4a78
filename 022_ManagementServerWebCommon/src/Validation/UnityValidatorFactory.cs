/*
 * Lets FluentValidation get validators from a Unity container: CreateInstance resolves the
 * requested type when it is registered, and otherwise returns null, meaning no validator.
 */
using System;
using FluentValidation;
using Unity;

namespace ManagementServer.Web.Common.Validation
{
    public class UnityValidatorFactory : ValidatorFactoryBase
    {
        public override IValidator CreateInstance(Type validatorType)
        {
            if (container.IsRegistered(validatorType))
            {
                return container.Resolve(validatorType) as IValidator;
            }

            return null;
        }

        private readonly IUnityContainer container;

        public UnityValidatorFactory(IUnityContainer container)
        {
            this.container = container;
        }
    }
}
