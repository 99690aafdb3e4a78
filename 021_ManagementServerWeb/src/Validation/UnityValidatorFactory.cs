/*
 * Supplies FluentValidation validators from a Unity container, resolving only registered types and
 * returning null otherwise, so models without a registered validator get none.
 */
using FluentValidation;
using Microsoft.Practices.Unity;
using System;

namespace ManagementServer.Web.Validation
{
    public class UnityValidatorFactory : ValidatorFactoryBase
    {
        private readonly IUnityContainer container;

        public UnityValidatorFactory(IUnityContainer container)
        {
            this.container = container;
        }

        public override IValidator CreateInstance(Type validatorType)
        {
            if (container.IsRegistered(validatorType))
            {
                // A resolved object that is not an IValidator also yields null.
                return container.Resolve(validatorType) as IValidator;
            }

            return null;
        }
    }
}
