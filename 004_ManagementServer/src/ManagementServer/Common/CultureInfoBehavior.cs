/*
 * Endpoint behavior that registers the same CultureInfoInspector on both sides. On the client it
 * sends the culture header. On the service it reads the incoming headers and sets the thread's
 * culture and principal. The instance given to the constructor is shared by every endpoint this
 * behavior is applied to.
 */
using System.ServiceModel.Description;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace ManagementServer.Common
{
    public class CultureInfoBehavior : IEndpointBehavior
    {
        #region Fields
        private readonly CultureInfoInspector cultureInfoInspector;
        #endregion

        #region Constructors
        public CultureInfoBehavior(CultureInfoInspector cultureInfoInspector)
        {
            this.cultureInfoInspector = cultureInfoInspector;
        }
        #endregion

        #region IEndpointBehavior Members
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(cultureInfoInspector);
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // On the service side this gives the inspector each incoming request before it is
            // dispatched.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(cultureInfoInspector);
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
        #endregion
    }
}
