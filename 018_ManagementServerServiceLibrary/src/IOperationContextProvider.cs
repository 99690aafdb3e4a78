/*
 * Exposes the current call's WCF channel, incoming message properties and the agent's
 * IAgentServiceCallback.
 */
using System.Collections.Generic;
using System.ServiceModel;
using ManagementServer.Service.Library.AgentService;

namespace ManagementServer.Service.Library
{
    public interface IOperationContextProvider
    {
        IContextChannel Channel { get; }
        IDictionary<string, object> IncomingMessageProperties { get; }
        IAgentServiceCallback GetCallbackChannel();
    }

}
