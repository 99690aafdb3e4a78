/*
 * Describes an agent machine as the client sees it: identity, group membership, activity and
 * backup timestamps, operating system details, backup client details, and feature flags saying
 * which operations the agent supports. Because it extends INotifyPropertyChanged, bound views can
 * refresh when a property changes. ToAgent converts the model back to the Agent type from the
 * ManagementService namespace.
 */
using System;
using System.ComponentModel;
using ManagementServer.ManagementService;

namespace ManagementServer.ViewModel.AgentsAndGroups
{
    public interface IAgentModel : INotifyPropertyChanged
    {
        long AgentId { get; set; }
        Guid AgentGuid { get; set; }
        string MachineName { get; set; }
        string FriendlyName { get; set; }
        long GroupId { get; set; }
        DateTime CreationDate { get; set; }
        DateTime LastActivityDate { get; set; }
        DateTime? LastModified { get; set; }
        DateTime? LastReportedJobHistoryDate { get; set; }
        DateTime? LastReportedBackupJobDate { get; set; }
        /// <summary>
        /// Nullable, so a missing status can be told apart from any reported value.
        /// </summary>
        byte? LastReportedBackupJobStatus { get; set; }
        bool IsNsServiceAvailable { get; set; }
        bool IsConnected { get; set; }
        string LatestNote { get; set; }
        string IpAddress { get; set; }
        int? OperatingSystemPlatformId { get; set; }
        string OperatingSystemName { get; set; }
        string OperatingSystemEdition { get; set; }
        string OperatingSystemServicePack { get; set; }
        int? OperatingSystemArchitecture { get; set; }
        string OperatingSystemVersion { get; set; }
        string BackupClientType { get; set; }
        string BackupClientVersionNumber { get; set; }
        string BackupClientLicenseType { get; set; }
        string BackupClientLicense { get; set; }
        int? BackupClientOemId { get; set; }
        string BackupClientXspAccount { get; set; }
        bool DeviceSettingsAreReadOnly { get; set; }
        /// <summary>
        /// Capability flags. Each is a separate settable bool, so callers can test one before
        /// offering the matching feature for this agent.
        /// </summary>
        bool SupportsTestCredentials { get; set; }
        bool SupportsTestEmailSettings { get; set; }
        bool SupportsClientJobSynchronization { get; set; }
        bool SupportsBackupRestoreEmptyFoldersSetting { get; set; }
        bool SupportsNetworkCredentials { get; set; }
        bool SupportsMaximumRuntime { get; set; }
        bool SupportsAddXspDevice { get; set; }
        bool SupportsAddNetworkDevice { get; set; }
        bool SupportsGetDevices { get; set; }
        bool SupportsUpdateBackupClientLicense { get; set; }
        bool SupportsRestartNsService { get; set; }
        bool SupportsDiskAndPartitionBackup { get; set; }
        bool SupportsVirtualMachineBackupAndRestore { get; set; }
        bool IsVirtualizationSupported { get; set; }

        Agent ToAgent();
        /// <summary>
        /// Returns the backup client version as a System.Version, which compares component by
        /// component, unlike the string in BackupClientVersionNumber.
        /// </summary>
        Version GetBackupClientVersionNumber();
    }
}
