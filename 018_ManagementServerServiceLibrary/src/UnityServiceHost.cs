/*
 * ServiceHost whose service instances and behaviours come from an IServiceProvider. The base
 * constructor first builds the description and ImplementedContracts from serviceType. This
 * constructor then adds every registered IServiceBehavior to the service and every registered
 * IContractBehavior to each contract. Last, it adds one UnityContractBehavior per contract, so
 * instances are resolved from DI by that contract's type.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace ManagementServer.Service.Library
{
    public class UnityServiceHost : ServiceHost
    {
        public UnityServiceHost(IServiceProvider serviceProvider, Type serviceType, params Uri[] baseAddresses) : base(serviceType, baseAddresses)
        {
            if (serviceProvider == null) throw new ArgumentNullException(nameof(serviceProvider));
            ApplyServiceBehaviors(serviceProvider);
            ApplyContractBehaviors(serviceProvider);

            foreach (var contractDescription in ImplementedContracts.Values)
            {
                var unityContractBehavior = new UnityContractBehavior(new UnityInstanceProvider(serviceProvider, contractDescription.ContractType));
                contractDescription.Behaviors.Add(unityContractBehavior);
            }
        }

        private void ApplyContractBehaviors(IServiceProvider serviceProvider)
        {
            var registeredBehaviours = serviceProvider.GetServices<IContractBehavior>();

            // The same behaviour object is added to every contract. Behaviour collections are
            // keyed by type, so two behaviours of one type on the same contract make Add throw.
            foreach (var behavior in registeredBehaviours)
                foreach (var description in ImplementedContracts.Values)
                    description.Behaviors.Add(behavior);
        }

        private void ApplyServiceBehaviors(IServiceProvider serviceProvider)
        {
            var registeredBehaviours = serviceProvider.GetServices<IServiceBehavior>();

            foreach (var behavior in registeredBehaviours)
                Description.Behaviors.Add(behavior);
        }
    }
}
