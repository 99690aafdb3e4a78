using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using ManagementServer.Web.Common.Attributes.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ManagementServer.Web.Common.Models
{
    /// <summary>
    /// Represents an agent or a group.
    /// </summary>
    public class AgentGroup
    {
        /// <summary>
        /// Gets or sets the agent group identifier.
        /// </summary>
        /// <value>
        /// The agent group identifier.
        /// </value>
        [Key]
        public string AgentGroupId { get; set; }

        /// <summary>
        /// Gets or sets the agent identifier.
        /// </summary>
        /// <value>
        /// The agent identifier.
        /// </value>
        public long? AgentId { get; set; }

        /// <summary>
        /// Gets or sets the group identifier.
        /// </summary>
        /// <value>
        /// The group identifier.
        /// </value>
        public long GroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the group.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        public string GroupName { get; set; }

        /// <summary>
        /// Gets or sets the parent agent group identifier.
        /// </summary>
        /// <value>
        /// The parent agent group identifier.
        /// </value>
        [SerializeNullValue]
        public string ParentAgentGroupId { get; set; }

        /// <summary>
        /// Gets or sets the parent group identifier.
        /// </summary>
        /// <value>
        /// The parent group identifier.
        /// </value>
        public long? ParentGroupId { get; set; }

        /// <summary>
        /// The type of the agent group (i.e "Agent" or "Group").
        /// </summary>
        [System.Text.Json.Serialization.JsonConverter(typeof(JsonStringEnumConverter))]
        [Newtonsoft.Json.JsonConverter(typeof(StringEnumConverter))]
        public AgentGroupType Type { get; set; }

        /// <summary>
        /// Gets or sets the group's name.
        /// </summary>
        /// <value>
        /// The agent name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets group description.
        /// </summary>
        /// <value>
        /// The agent description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the agent group has children.
        /// </summary>
        /// <value>
        /// A value indicating whether the agent group has children.
        /// </value>
        public bool HasChildren { get; set; }

        /// <summary>
        /// Gets or sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual ICollection<AgentGroup> Children { get; set; }

        /// <summary>
        /// Gets or sets the friendly name.
        /// </summary>
        /// <value>
        /// The friendly name.
        /// </value>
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
        public string OSVersion { get; set; }

        /// <summary>
        /// Gets or sets the type of the backup client.
        /// </summary>
        /// <value>
        /// The type of the backup client.
        /// </value>
        public string BackupClientType { get; set; }

        /// <summary>
        /// Gets or sets the backup client version number.
        /// </summary>
        /// <value>
        /// The backup client version number.
        /// </value>
        public string BackupClientVersionNumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the backup client license.
        /// </summary>
        /// <value>
        /// The type of the backup client license.
        /// </value>
        public string BackupClientLicenseType { get; set; }

        /// <summary>
        /// Gets or sets the backup client license.
        /// </summary>
        /// <value>
        /// The backup client license.
        /// </value>
        public string BackupClientLicense { get; set; }

        /// <summary>
        /// Gets or sets the last activity date (UTC time).
        /// </summary>
        /// <value>
        /// The last activity date (UTC time).
        /// </value>
        public System.DateTime? LastActivityDate { get; set; }

        /// <summary>
        /// Gets or sets the last backup status.
        /// </summary>
        /// <value>
        /// The last backup status.
        /// </value>
        public byte? LastBackupStatus { get; set; }

        /// <summary>
        /// Gets or sets the last backup date.
        /// </summary>
        /// <value>
        /// The last backup date.
        /// </value>
        public System.DateTime? LastBackupDate { get; set; }

        /// <summary>
        /// Gets or sets the size, in bytes, of the last backup.
        /// </summary>
        /// <value>
        /// The size, in bytes, of the last backup.
        /// </value>
        public long? LastBackupSizeInBytes { get; set; }

        /// <summary>
        /// Gets or sets the last backup number of files.
        /// </summary>
        /// <value>
        /// The last backup number of files.
        /// </value>
        public long? LastBackupNumberOfFiles { get; set; }

        /// <summary>
        /// Gets or sets the duration, in seconds, of the last backup.
        /// </summary>
        /// <value>
        /// The duration, in seconds, of the last backup.
        /// </value>
        public long? LastBackupDurationInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the XSP username.
        /// </summary>
        /// <value>
        /// The XSP username.
        /// </value>
        public string XspUsername { get; set; }

        /// <summary>
        /// Gets or sets the note.
        /// </summary>
        /// <value>
        /// The note.
        /// </value>
        public string LastNote { get; set; }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual AgentGroup Parent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the agent is connected to the Management Server.
        /// </summary>
        /// <value>
        /// <c>true</c> if the agent is connected to the server; otherwise, <c>false</c>.
        /// </value>
        public bool Connected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the agent can view running job status.
        /// </summary>
        /// <value>
        /// A value indicating whether the agent can view running job status.
        /// </value>
        public bool CanViewRunningJobStatus { get; set; }

        /// <summary>
        /// Gets or sets the users.
        /// </summary>
        /// <value>
        /// The users.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual ICollection<User> Users { get; set; }

        /// <summary>
        /// Gets or sets the agent's operating system information.
        /// </summary>
        /// <value>
        /// The agent's operating system information.
        /// </value>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public virtual OperatingSystemInfo OperatingSystem { get; set; }

    }
}
