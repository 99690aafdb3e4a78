/*
 * Per-InstanceContext holder of a dependency-injection scope. GetChildContainer creates the scope
 * on the first call and returns that same scope afterwards, ignoring the provider passed on later
 * calls. DisposeOfChildContainer disposes the scope if one was created, and Attach and Detach do
 * nothing.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.ServiceModel;

namespace ManagementServer.Service.Library
{
    public class UnityInstanceContextExtension : IExtension<InstanceContext>
    {
        private IServiceScope childContainer;

        public IServiceScope GetChildContainer(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null) throw new ArgumentNullException(nameof(serviceProvider));
            return childContainer ?? (childContainer = serviceProvider.CreateScope());
        }

        public void DisposeOfChildContainer()
        {
            if (childContainer != null) childContainer.Dispose();
        }

        public void Attach(InstanceContext owner)
        {
        }

        public void Detach(InstanceContext owner)
        {
        }
    }
}
