using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents the policy selection information.
    /// </summary>
    [DataContract(Name = "BackupPolicySelection", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicySelection : BasePolicySelection
    {
        /// <summary>
        /// Gets or sets the policy id.
        /// </summary>
        /// <value>The policy id.</value>
        [DataMember]
        public long PolicyId { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        [DataMember]
        internal long? GroupId { get; set; }

        /// <summary>
        /// Gets or sets the agent id.
        /// </summary>
        /// <value>The agent id.</value>
        [DataMember]
        internal long? AgentId { get; set; }
    }
}
