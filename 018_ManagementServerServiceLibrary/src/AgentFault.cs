using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library
{
    /// <summary>
    /// A service fault indicating that some operation on an agent failed.
    /// </summary>
    [DataContract(Namespace = "http://alsanix/managementserver",
        Name = "AgentFault")]
    public class AgentFault
    {
        /// <summary>
        /// Get the guid of the agent that failed.
        /// </summary>
        [DataMember]
        public Guid AgentGuid;

        /// <summary>
        /// Gte the fault message.
        /// </summary>
        [DataMember]
        public String Message;

        /// <summary>
        /// Create a new Agent fault.
        /// </summary>
        public AgentFault(Guid agentGuid, String message)
        {
            // No null check is made, so a null message goes out as null. DataContractSerializer
            // rebuilds this object without running the constructor, so callers only see values set
            // here on the service side.
            this.AgentGuid = agentGuid;
            this.Message = message;
        }
    }
}
