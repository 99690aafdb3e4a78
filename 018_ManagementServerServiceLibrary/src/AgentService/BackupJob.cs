using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Description of a specific backup job.
    /// </summary>
    [DataContract(Name = "BackupJob", Namespace = "http://alsanix/managementserver")]
    public class BackupJob : Job
    {
        /// <summary>
        /// Gets or sets the trigger to initiate job execution.
        /// </summary>
        [DataMember]
        public Trigger Trigger { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether the job can be started.
        /// </summary>
        [DataMember]
        public bool CanStart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this job can convert to policy.
        /// </summary>
        /// <value><c>true</c> if this job can convert to policy; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool CanConvertToPolicy { get; set; }
    }
}
