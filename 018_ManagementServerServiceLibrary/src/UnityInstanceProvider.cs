/*
 * Instance provider that resolves WCF service instances from a dependency-injection scope tied to
 * the InstanceContext. GetInstance gets or creates the scope through the context's
 * UnityInstanceContextExtension and resolves contractType from it, so the service must be
 * registered under its contract interface. ReleaseInstance disposes the scope, and the scoped
 * services with it, when WCF releases the instance.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Service.Library
{
    public class UnityInstanceProvider : IInstanceProvider
    {
        private readonly IServiceProvider serviceProvider;
        private readonly Type contractType;

        public UnityInstanceProvider(IServiceProvider serviceProvider, Type contractType)
        {
            this.serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
            this.contractType = contractType ?? throw new ArgumentNullException(nameof(contractType));
        }

        public object GetInstance(InstanceContext instanceContext, Message message)
        {
            // This relies on UnityInstanceContextInitializer having already added the extension;
            // Find returns null otherwise.
            var childContainer = instanceContext.Extensions.Find<UnityInstanceContextExtension>().GetChildContainer(serviceProvider);
            return childContainer.ServiceProvider.GetService(contractType);
        }

        public object GetInstance(InstanceContext instanceContext)
        {
            return GetInstance(instanceContext, null);
        }

        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
            instanceContext.Extensions.Find<UnityInstanceContextExtension>().DisposeOfChildContainer();
        }
    }
}
