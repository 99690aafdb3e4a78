using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// A service fault indicating that some operation failed because an agent was unavailable.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver",
        Name = "AgentUnavailableFault")]
    public class AgentUnavailableFault
    {
        /// <summary>
        /// The guid of the agent that was unavailable.
        /// </summary>
        [DataMember]
        public Guid AgentGuid;

        /// <summary>
        /// Create a new Agent Unavailable fault.
        /// </summary>
        public AgentUnavailableFault(Guid agentGuid)
        {
            // The guid is the fault's only content, so callers get no message with this fault.
            // Deserialization skips this constructor and fills the field directly.
            this.AgentGuid = agentGuid;
        }
    }
}
