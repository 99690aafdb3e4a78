/*
 * Reports an agent id that was not found or not permitted, and puts the id in the
 * NotFoundException message.
 */
using System;

namespace ManagementServer.Web.Razor.Exceptions
{
    internal class AgentIdNotFoundException : NotFoundException
    {
        public AgentIdNotFoundException(long agentId)
            : base(String.Format("Agent with id \"{0}\" wasn't found or permission hasn't been granted for the agent.", agentId)) { }
    }
}
