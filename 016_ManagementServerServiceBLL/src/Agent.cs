/*
 * Business-side view of one agent machine: identity, group, activity dates, operating system
 * details, backup client details and capability flags. Because of the HasSelfValidation and
 * SelfValidation attributes, Enterprise Library runs Validate on it. Problems are added as
 * validation results, not thrown. ApplyChanges moves the edited values onto the database agent
 * entity, so a new property that must be stored has to be added there as well.
 */
using System;
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    public class Agent
    {
        public long AgentId { get; set; }

        public Guid AgentGuid { get; set; }

        public string MachineName { get; set; }

        public string FriendlyName { get; set; }

        public long GroupId { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime LastActivityDate { get; set; }

        public DateTime? LastModified { get; set; }

        public DateTime? LastReportedJobHistoryDate { get; set; }

        public DateTime? LastReportedBackupJobDate { get; set; }

        public byte? LastReportedBackupJobStatus { get; set; }

        public bool IsNsServiceAvailable { get; set; }

        public bool IsConnected { get; set; }

        public string LatestNote { get; set; }

        public string IpAddress { get; set; }

        public int? OperatingSystemPlatformId { get; set; }

        public string OperatingSystemName { get; set; }

        public string OperatingSystemEdition { get; set; }

        public string OperatingSystemServicePack { get; set; }

        public int? OperatingSystemArchitecture { get; set; }

        public string OperatingSystemVersion { get; set; }

        public string BackupClientType { get; set; }

        public string BackupClientVersionNumber { get; set; }

        public string BackupClientLicenseType { get; set; }

        public string BackupClientLicense { get; set; }

        public int? BackupClientOemId { get; set; }

        public string BackupClientXspAccount { get; set; }

        public bool DeviceSettingsAreReadOnly { get; set; }

        /// <summary>
        /// ApplyChanges copies none of the Supports flags, IsVirtualizationSupported or LatestNote,
        /// so changes to them are not written to the entity there.
        /// </summary>
        public bool SupportsTestCredentials { get; set; }

        public bool SupportsTestEmailSettings { get; set; }

        public bool SupportsClientJobSynchronization { get; set; }

        public bool SupportsBackupRestoreEmptyFoldersSetting { get; set; }

        public bool SupportsNetworkCredentials { get; set; }

        public bool SupportsMaximumRuntime { get; set; }

        public bool SupportsAddXspDevice { get; set; }

        public bool SupportsAddNetworkDevice { get; set; }

        public bool SupportsGetDevices { get; set; }

        public bool SupportsUpdateBackupClientLicense { get; set; }

        public bool SupportsRestartNsService { get; set; }

        public bool SupportsDiskAndPartitionBackup { get; set; }

        public bool SupportsVirtualMachineBackupAndRestore { get; set; }

        public bool SupportsGetJobs { get; set; }

        public bool IsVirtualizationSupported { get; set; }

        /// <summary>
        /// Requires MachineName and FriendlyName and limits each to 50 characters; a
        /// whitespace-only name counts as missing. A MachineName error does not stop the
        /// FriendlyName check, so both fields can fail at once: a null MachineName with a
        /// 60-character FriendlyName gives AgentMachineNameRequired and AgentFriendlyNameLength.
        /// </summary>
        [SelfValidation]

        public void Validate(ValidationResults results)
        {
            // Required is checked before length, so a blank name gets only the required result and
            // a 51-character name gets only the length result.
            if (string.IsNullOrWhiteSpace(MachineName))
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentMachineNameRequired, typeof(Agent), "MachineName", "AgentMachineNameRequired", null));
            }
            else if ((MachineName.Length <= 0) || (MachineName.Length > 50))
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentMachineNameLength, typeof(Agent), "MachineName", "AgentMachineNameLength", null));
            }

            if (string.IsNullOrWhiteSpace(FriendlyName))
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentFriendlyNameRequired, typeof(Agent), "FriendlyName", "AgentFriendlyNameRequired", null));
                // Returning here keeps the length check below from reading Length on a null
                // FriendlyName.
                return;
            }

            if ((FriendlyName.Length <= 0) || (FriendlyName.Length > 50))
            {
                results.AddResult(new ValidationResult(LocalizedText.AgentFriendlyNameLength, typeof(Agent), "FriendlyName", "AgentFriendlyNameLength", null));
            }
        }

        /// <summary>
        /// Copies the fields ConvertToAgent reads back onto a tracked record so the context can
        /// save them; the id, GUID and creation date stay as they are.
        /// </summary>
        public void ApplyChanges(agent a)
        {
            // Assigns property by property onto the entity the caller passed in. The method
            // neither validates nor saves; both are left to the caller.
            a.MachineName = MachineName;
            a.FriendlyName = FriendlyName;
            a.GroupId = GroupId;
            a.LastActivityDate = LastActivityDate;
            a.LastModified = LastModified;
            a.LastReportedJobHistoryDate = LastReportedJobHistoryDate;
            a.LastReportedBackupJobDate = LastReportedBackupJobDate;
            // The status byte is copied as it is; nothing here maps it to a name.
            a.LastReportedBackupJobStatus = LastReportedBackupJobStatus;
            a.IsNsServiceAvailable = IsNsServiceAvailable;
            a.IsConnected = IsConnected;
            // From here on, some entity property names differ from this class's names (IPAddress,
            // OSName, BackupClientXSPAccount), so a rename must change both sides.
            a.IPAddress = IpAddress;
            a.OSPlatformId = OperatingSystemPlatformId;
            a.OSName = OperatingSystemName;
            a.OSEdition = OperatingSystemEdition;
            a.OSServicePack = OperatingSystemServicePack;
            a.OSArchitecture = OperatingSystemArchitecture;
            a.OSVersion = OperatingSystemVersion;
            a.BackupClientType = BackupClientType;
            a.BackupClientVersionNumber = BackupClientVersionNumber;
            a.BackupClientLicenseType = BackupClientLicenseType;
            a.BackupClientLicense = BackupClientLicense;
            a.BackupClientOemId = BackupClientOemId;
            a.BackupClientXSPAccount = BackupClientXspAccount;
            a.DeviceSettingsAreReadOnly = DeviceSettingsAreReadOnly;
        }
    }
}
