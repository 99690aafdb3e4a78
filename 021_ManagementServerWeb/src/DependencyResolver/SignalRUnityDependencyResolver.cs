/*
 * Resolves SignalR services from a Unity container, falling back to SignalR's default
 * registrations when Unity fails; for multiple services, Unity's results come before the default
 * ones.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.DependencyResolver
{
    public class SignalRUnityDependencyResolver : DefaultDependencyResolver
    {
        private IUnityContainer container;

        public SignalRUnityDependencyResolver(IUnityContainer container)
        {
            this.container = container;
        }

        public override object GetService(Type serviceType)
        {
            try
            {
                try
                {
                    return container.Resolve(serviceType);
                }
                catch (Exception)
                {
                    // Any exception from Unity, not only a missing registration, sends the lookup
                    // here.
                    return base.GetService(serviceType);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override IEnumerable<object> GetServices(Type serviceType)
        {
            // A null base result becomes an empty sequence, since Concat throws on null.
            return container.ResolveAll(serviceType).Concat(base.GetServices(serviceType) ?? Enumerable.Empty<object>());
        }
    }
}
