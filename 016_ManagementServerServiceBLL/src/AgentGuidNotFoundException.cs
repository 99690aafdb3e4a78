/*
 * Exception that keeps the GUID of an agent that was not found; it sets no message.
 */
using System;

namespace ManagementServer.Service.BLL
{
    public class AgentGuidNotFoundException: Exception
    {
        public AgentGuidNotFoundException(Guid agentId)
        {
            AgentId = agentId;
        }

        public Guid AgentId { get; private set; }
    }
}
