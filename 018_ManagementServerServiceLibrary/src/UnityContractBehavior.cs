/*
 * Contract behaviour that routes WCF service-side instance creation through the DI-based instance
 * provider. Only ApplyDispatchBehavior does anything; the binding, client and validation hooks are
 * empty.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Service.Library
{
    public class UnityContractBehavior : IContractBehavior
    {
        private readonly IInstanceProvider instanceProvider;

        public UnityContractBehavior(IInstanceProvider instanceProvider)
        {
            this.instanceProvider = instanceProvider ?? throw new ArgumentNullException(nameof(instanceProvider));
        }

        #region IContractBehavior Members
        public void AddBindingParameters(ContractDescription contractDescription,
        ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ContractDescription contractDescription,
        ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void ApplyDispatchBehavior(ContractDescription contractDescription,
        ServiceEndpoint endpoint, DispatchRuntime dispatchRuntime)
        {
            // WCF now asks this provider for each service instance instead of constructing the
            // service type itself.
            dispatchRuntime.InstanceProvider = instanceProvider;
            // The initializer attaches a UnityInstanceContextExtension to each new
            // InstanceContext. UnityInstanceProvider looks that extension up, so without this line
            // its Find returns null and GetInstance fails.
            dispatchRuntime.InstanceContextInitializers.Add(new UnityInstanceContextInitializer());
        }

        public void Validate(ContractDescription contractDescription,
        ServiceEndpoint endpoint) { }
        #endregion
    }
}
