using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Models.Jobs;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// Represents an agent.
    /// </summary>
    public class Agent
    {
        /// <summary>
        /// Gets or sets the agent ID.
        /// </summary>
        /// <value>
        /// The agent ID.
        /// </value>
        [Key]
        public long AgentId { get; set; }

        /// <summary>
        /// Gets or sets the agent's unique identifier.
        /// </summary>
        /// <value>
        /// The agent's unique identifier.
        /// </value>
        public Guid AgentGuid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the agent is connected to the Management Server.
        /// </summary>
        /// <value>
        /// <c>true</c> if the agent is connected to the server; otherwise, <c>false</c>.
        /// </value>
        public bool Connected { get; set; }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>
        /// The friendly name.
        /// </value>
        [Required]
        [MaxLength(50)]
        public string FriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the name of the machine.
        /// </summary>
        /// <value>
        /// The name of the machine.
        /// </value>
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        /// <value>
        /// The IP address.
        /// </value>
        public string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the operating system version.
        /// </summary>
        /// <value>
        /// The operating system version.
        /// </value>
        [Obsolete("OSVersion is deprecated, please use OperatingSystem instead.")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OSVersion { get; set; }

        /// <summary>
        /// Gets or sets the type of the backup client.
        /// </summary>
        /// <value>
        /// The type of the backup client.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackupClientType { get; set; }

        /// <summary>
        /// Gets or sets the backup client version number.
        /// </summary>
        /// <value>
        /// The backup client version number.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackupClientVersionNumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the backup client license.
        /// </summary>
        /// <value>
        /// The type of the backup client license.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackupClientLicenseType { get; set; }

        /// <summary>
        /// Gets or sets the backup client license.
        /// </summary>
        /// <value>
        /// The backup client license.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackupClientLicense { get; set; }

        /// <summary>
        /// Gets or sets the last activity date (UTC time).
        /// </summary>
        /// <value>
        /// The last activity date (UTC time).
        /// </value>
        public DateTime? LastActivityDate { get; set; }

        /// <summary>
        /// Gets or sets the last backup status.
        /// </summary>
        /// <value>
        /// The last backup status.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? LastBackupStatus { get; set; }

        /// <summary>
        /// Gets or sets the last backup date.
        /// </summary>
        /// <value>
        /// The last backup date.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastBackupDate { get; set; }

        /// <summary>
        /// Gets or sets the size, in bytes, of the last backup.
        /// </summary>
        /// <value>
        /// The size, in bytes, of the last backup.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? LastBackupSizeInBytes { get; set; }

        /// <summary>
        /// Gets or sets the group identifier.
        /// </summary>
        /// <value>
        /// The group identifier.
        /// </value>
        [Required]
        public long GroupId { get; set; }

        /// <summary>
        /// Gets or sets the group.
        /// </summary>
        /// <value>
        /// The group.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual Group Group { get; set; }

        /// <summary>
        /// Gets or sets a list of the job histories for the agent.
        /// </summary>
        /// <value>
        /// A list of the job histories for the agent.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual ICollection<JobHistory> JobHistories { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the agent can view running job status.
        /// </summary>
        /// <value>
        /// A value indicating whether the agent can view running job status.
        /// </value>
        public bool CanViewRunningJobStatus { get; set; }

        /// <summary>
        /// Gets or sets the duration, in seconds, of the last backup.
        /// </summary>
        /// <value>
        /// The duration, in seconds, of the last backup.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long? LastBackupDurationInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        /// <value>
        /// The notes.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual ICollection<AgentNote> Notes { get; set; }

        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        /// <value>
        /// The devices.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual ICollection<Device> Devices { get; set; }

        /// <summary>
        /// Gets or sets the jobs.
        /// </summary>
        /// <value>
        /// The jobs.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual ICollection<Job> Jobs { get; set; }

        /// <summary>
        /// Gets or sets the operating system.
        /// </summary>
        /// <value>
        /// The operating system.
        /// </value>
        public virtual OperatingSystemInfo OperatingSystem { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        [JsonExtensionData]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, object> ExtensionData { get; set; }
    }
}
