/*
 * Exposes the current WCF operation's channel, incoming message properties and duplex callback
 * channel through IOperationContextProvider. Every member reads OperationContext.Current at the
 * moment it is called, so it only works on a thread that is running a service operation.
 */
using ManagementServer.Service.Library.AgentService;
using System.Collections.Generic;
using System.ServiceModel;

namespace ManagementServer.Service.Library
{
    public class OperationContextProvider : IOperationContextProvider
    {
        public IContextChannel Channel => OperationContext.Current.Channel;
        public IDictionary<string, object> IncomingMessageProperties => OperationContext.Current.IncomingMessageProperties;

        public IAgentServiceCallback GetCallbackChannel()
        {
            return OperationContext.Current.GetCallbackChannel<IAgentServiceCallback>();
        }
    }
}
