/*
 * Endpoint behavior that registers one CultureInfoInspector instance on both sides of an endpoint:
 * as a client inspector for outgoing requests and as a dispatch inspector for incoming ones. The
 * caller supplies the inspector, so its membership and role providers are shared by every endpoint
 * this behavior is added to.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Common
{
    public class CultureInfoBehavior : IEndpointBehavior
    {
        private readonly CultureInfoInspector cultureInfoInspector;

        public CultureInfoBehavior(CultureInfoInspector cultureInfoInspector)
        {
            this.cultureInfoInspector = cultureInfoInspector;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(cultureInfoInspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(cultureInfoInspector);
        }

        public void Validate(ServiceEndpoint endpoint) { }
    }
}
