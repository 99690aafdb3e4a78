using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents data about the backup policy that is available to a non-admin user.
    /// </summary>
    [DataContract(Name = "BackupPolicyBasicData", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicyBasicData
    {
        /// <summary>
        /// Gets or sets the policy id.
        /// </summary>
        /// <value>The policy id.</value>
        [DataMember]
        public long PolicyId { get; set; }

        /// <summary>
        /// Gets or sets the name of the policy.
        /// </summary>
        /// <value>The name of the policy.</value>
        [DataMember]
        public string PolicyName { get; set; }

        /// <summary>
        /// Gets or sets the policy description.
        /// </summary>
        /// <value>The policy description.</value>
        [DataMember]
        public string PolicyDescription { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the policy was created.
        /// </summary>
        /// <value>The creation date.</value>
        [DataMember]
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the date and time that the policy was last modified.
        /// </summary>
        /// <value>The last modified.</value>
        [DataMember]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the policy is inherited.
        /// </summary>
        /// <value><c>true</c> if the policy is inherited; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsInherited { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the owner.
        /// </summary>
        /// <value>The name of the owner.</value>
        [DataMember]
        public string OwnerName { get; set; }

        /// <summary>
        /// Gets or sets the selection type.
        /// </summary>
        /// <value>The selection type.</value>
        [DataMember]
        public int PolicySelectionType { get; set; }
    }
}
