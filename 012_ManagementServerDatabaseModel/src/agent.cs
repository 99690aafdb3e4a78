/*
 * Represents a managed agent machine: identity, group, activity times, operating system and backup
 * client details, last reported backup job figures, and collections of its devices, notes,
 * policies, actions and job history. Enterprise Library validation calls Validate because the
 * class carries HasSelfValidation and the method carries SelfValidation. That method adds messages
 * for blank or overlong machine and friendly names, on top of the length limits the attributes
 * declare.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
    using ValidationResult = Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult;
    
    [Table("agents")]
    [HasSelfValidation]
    public partial class agent
    {
        public agent()
        {
            // CreationDate and LastActivityDate each take their own UtcNow reading, so the two can
            // differ slightly. The collections start empty so a new agent can take devices, notes
            // and policies before it is saved.
            this.CreationDate = DateTime.UtcNow;
            this.LastActivityDate = DateTime.UtcNow;
            this.actions = new HashSet<action>();
            this.agent_amazons3_devices = new HashSet<agent_amazons3_devices>();
            this.agent_ftp_devices = new HashSet<agent_ftp_devices>();
            this.agent_network_devices = new HashSet<agent_network_devices>();
            this.agent_notes = new HashSet<agent_notes>();
            this.agent_policies = new HashSet<agent_policies>();
            this.agent_system_devices = new HashSet<agent_system_devices>();
            this.agent_xsp_devices = new HashSet<agent_xsp_devices>();
            this.job_history = new HashSet<job_history>();
        }
    
        [Key]
        public long AgentId { get; set; }
        /// <summary>
        /// A second agent with the same GUID fails on insert or update in the database.
        /// </summary>
        [Index("UK_agents_AgentGuid", IsUnique = true)]
        public System.Guid AgentGuid { get; set; }
        /// <summary>
        /// AllowEmptyStrings lets the annotation accept an empty name; Validate below is what
        /// rejects blank names.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(63)]
        public string MachineName { get; set; }
        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string FriendlyName { get; set; }
        public long GroupId { get; set; }
        public System.DateTime CreationDate { get; set; }
        public System.DateTime LastActivityDate { get; set; }
        public Nullable<System.DateTime> LastModified { get; set; }
        public Nullable<System.DateTime> LastReportedJobHistoryDate { get; set; }
        public Nullable<System.DateTime> LastReportedBackupJobDate { get; set; }
        public Nullable<byte> LastReportedBackupJobStatus { get; set; }
        [StringLength(50)]
        public string IPAddress { get; set; }
        public Nullable<int> OSPlatformId { get; set; }
        [StringLength(50)]
        public string OSName { get; set; }
        [StringLength(128)]
        public string OSEdition { get; set; }
        [StringLength(50)]
        public string OSServicePack { get; set; }
        public Nullable<int> OSArchitecture { get; set; }
        [StringLength(50)]
        public string OSVersion { get; set; }
        public Nullable<ManagementServer.Common.OperatingSystemProductType> OperatingSystemProductType { get; set; }
        [StringLength(256)]
        public string BackupClientType { get; set; }
        [StringLength(50)]
        public string BackupClientVersionNumber { get; set; }
        [StringLength(128)]
        public string BackupClientLicenseType { get; set; }
        [StringLength(64)]
        public string BackupClientLicense { get; set; }
        public Nullable<int> BackupClientOemId { get; set; }
        [StringLength(128)]
        public string BackupClientXSPAccount { get; set; }
        public bool DeviceSettingsAreReadOnly { get; set; }

        [NotMapped]
        public bool IsNsServiceAvailable { get; set; }


        /// <summary>
        /// Unlike IsNsServiceAvailable, this flag is a mapped column and keeps its value across
        /// reloads.
        /// </summary>
        public bool IsConnected { get; set; }

        public virtual ICollection<action> actions { get; set; }
        public virtual ICollection<agent_amazons3_devices> agent_amazons3_devices { get; set; }
        public virtual ICollection<agent_ftp_devices> agent_ftp_devices { get; set; }
        public virtual ICollection<agent_network_devices> agent_network_devices { get; set; }
        public virtual ICollection<AgentLocalDevice> AgentLocalDevices { get; set; }
        public virtual ICollection<agent_notes> agent_notes { get; set; }
        public virtual ICollection<agent_policies> agent_policies { get; set; }
        public virtual ICollection<agent_system_devices> agent_system_devices { get; set; }
        public virtual ICollection<agent_xsp_devices> agent_xsp_devices { get; set; }
        public virtual group group { get; set; }
        public virtual ICollection<job_history> job_history { get; set; }
        public Nullable<long> LastReportedBackupJobSizeInBytes { get; set; }
        public Nullable<long> LastReportedBackupJobDurationInSeconds { get; set; }
        public Nullable<long> LastReportedBackupJobNumberOfFiles { get; set; }



        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // Null, empty and whitespace-only names such as "   " produce the required message
            // rather than the length message.
            if (string.IsNullOrWhiteSpace(MachineName))
            {
                results.AddResult(new ValidationResult(Localization.LocalizedText.AgentMachineNameRequired, typeof(agent), "MachineName", "AgentMachineNameRequired", null));
            }
            else if (MachineName.Length <= 0 || MachineName.Length > 63)
            {
                // A 64-character name reaches this branch and adds the length message. The limit
                // of 63 matches the column's StringLength.
                results.AddResult(new ValidationResult(Localization.LocalizedText.AgentMachineNameLength, typeof(agent), "MachineName", "AgentMachineNameLength", null));
            }

            // Same two-step check as MachineName, but with the 50-character limit of
            // FriendlyName's column.
            if (string.IsNullOrWhiteSpace(FriendlyName))
            {
                results.AddResult(new ValidationResult(Localization.LocalizedText.AgentFriendlyNameRequired, typeof(agent), "FriendlyName", "AgentFriendlyNameRequired", null));
            }
            else if (FriendlyName.Length <= 0 || FriendlyName.Length > 50)
            {
                results.AddResult(new ValidationResult(Localization.LocalizedText.AgentFriendlyNameLength, typeof(agent), "FriendlyName", "AgentFriendlyNameLength", null));
            }
        }

    }
}
