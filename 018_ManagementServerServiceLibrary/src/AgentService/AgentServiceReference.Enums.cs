/*
 * Defines the enumerations exchanged with the agent service as data contracts, so the
 * DataContractSerializer writes each value by its member name under the contract name and XML
 * namespace given in its attribute. Because the other endpoint matches by name and namespace
 * rather than by number, renaming a member or editing a Name or Namespace string breaks agreement
 * with that endpoint, while the numeric values matter only inside this program. Most of these
 * enums use byte as the underlying type, limiting them to 0–255; LogFileType, OverWriteMode,
 * RestoreFinalizeDatabase, RestoreLocation and RestoreMediaType keep int.
 */
namespace ManagementServer.Service.Library.AgentService {
    
    
    /// <summary>
    /// JobType is numbered implicitly from Backup = 0 up to BackupVerify = 10. Appending a member
    /// at the end keeps every existing number, whereas inserting one in the middle shifts all later
    /// values by one.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="JobType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum JobType : byte {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Backup,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Restore,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Copy,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Import,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DisasterRecovery,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VirtualMachineFileLevelBackup,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VirtualMachineReplicationBackup,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        VirtualMachineFileLevelRestore,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ImageRestore,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BackupRetention,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BackupVerify,
    }
    
    /// <summary>
    /// LogFileType sits in a different contract namespace from the log enums around it, so it maps
    /// to a separate schema type even though the name Summary also appears in LogMode.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LogFileType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Common")]
    public enum LogFileType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        PlainText,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Summary,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Details,
    }
    
    /// <summary>
    /// LogMode skips 1: None is 0, Summary is set to 2, and Detail follows implicitly as 3. A
    /// LogMode holding 1 has no named member, so the serializer has no name to write for it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LogMode", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum LogMode : byte {
        
        /// <summary>
        /// None is 0, so a LogMode field that is never assigned reads as None.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Summary = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Detail,
    }
    
    /// <summary>
    /// Values run 0 to 3 in declared order, so NotifyIfMessageErrorsorWarnings is the default 0 of
    /// an unassigned field.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="LogNotifyOption", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum LogNotifyOption : byte {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotifyIfMessageErrorsorWarnings,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotifyIfErrorsOrWarnings,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotifyIfErrors,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotifyAlways,
    }
    
    /// <summary>
    /// NoOverwrite is 0 and is therefore the value an unassigned OverWriteMode field takes.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="OverWriteMode", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum OverWriteMode {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoOverwrite,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OverwriteOlderTarget,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OverwriteAlways,
    }
    
    /// <summary>
    /// MoreDataToRestore is 0, so a restore that never sets this value is treated as having more
    /// data to come.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="RestoreFinalizeDatabase", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum RestoreFinalizeDatabase {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MoreDataToRestore,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FinalizeDatabaseRestore,
    }
    
    /// <summary>
    /// RestoreToOriginal is 0 and is the default when no location is chosen.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="RestoreLocation", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum RestoreLocation {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestoreToOriginal,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RestoreToRedirectPath,
    }
    
    /// <summary>
    /// RestoreMediaType uses a different contract namespace from most enums in this file, and the
    /// Namespace string must match the peer's exactly for values to bind.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="RestoreMediaType", Namespace="http://alsanix/managementserver")]
    public enum RestoreMediaType {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Category,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Volume,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BackupSet,
    }
    
    /// <summary>
    /// RetentionTypes takes its contract namespace from this library's own namespace rather than
    /// from the one most other enums here share.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="RetentionTypes", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.Library.AgentService")]
    public enum RetentionTypes : byte {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetentionWithDays,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetentionWithMonths,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetentionWithYears,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="SMTPServerType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum SMTPServerType : byte {
        
        /// <summary>
        /// ObnoLor is 0 and is therefore the default value. Custom is 1.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ObnoLor,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Custom,
    }
    
    /// <summary>
    /// ScheduleType runs from None = 0 to Monthly = 6, so an unassigned schedule reads as None.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ScheduleType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum ScheduleType : byte {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OneTime,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Minute,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hourly,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Daily,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weekly,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Monthly,
    }
    
    /// <summary>
    /// VMwareTransportMode numbers its members explicitly from 1 to 4 and has none for 0, so
    /// default(VMwareTransportMode), as held by an unassigned field, is a value with no name the
    /// serializer can write.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="VMwareTransportMode", Namespace="http://alsanix/managementserver")]
    public enum VMwareTransportMode : byte {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StorageAreaNetwork = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HotAdd = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SecureNetworkBlockDevice = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NetworkBlockDevice = 4,
    }
    
    /// <summary>
    /// The namespace literal is concatenated with an empty string, which leaves it as one unchanged
    /// namespace.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="VirtualMachineFileLevelBackupType", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL.Jobs.Virtualization" +
        "")]
    public enum VirtualMachineFileLevelBackupType : byte {
        
        /// <summary>
        /// Full is 0 and so is the default backup type of an unassigned field.
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Full,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Incremental,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Differential,
    }
    
    /// <summary>
    /// SkipFile is 0 and so is the action an unassigned field takes.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="VirusInfectedFileAction", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public enum VirusInfectedFileAction : byte {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SkipFile,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        IgnoreWarning,
    }
}
