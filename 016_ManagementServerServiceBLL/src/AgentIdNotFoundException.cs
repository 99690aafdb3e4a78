/*
 * Exception for an agent looked up by numeric id and not found; the id is kept in AgentId and
 * written into the message.
 */
using System;

namespace ManagementServer.Service.BLL
{
    public class AgentIdNotFoundException : Exception
    {
        public AgentIdNotFoundException(long agentId)
            : base(string.Format("An agent with id '{0}' could not be found.", agentId))
        {
            AgentId = agentId;
        }

        public long AgentId { get; private set; }
    }
}
