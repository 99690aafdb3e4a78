using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents a retention policy that keeps backups that are not older than a specified amount of time.
    /// </summary>
    [DataContract(Name = "DeleteOlderBackups", Namespace = "http://alsanix/managementserver")]
    public class DeleteOlderBackups : RetentionPolicy
    {
        /// <summary>
        /// Gets or sets the maximum age of a backup.
        /// </summary>
        /// <value>The maximum age of backups.</value>
        [DataMember]
        public TimeSpan TimeSpan { get; set; }
    }
}
