namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// <see cref="T:ManagementServer.ManagementService.JobType"/> enumeration backing type definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL", Name="JobType")]
    public enum JobType : byte {
        
        [EnumMemberAttribute()]
        Backup = 0,
        
        [EnumMemberAttribute()]
        Restore = 1,
        
        [EnumMemberAttribute()]
        Copy = 2,
        
        [EnumMemberAttribute()]
        Import = 3,
        
        [EnumMemberAttribute()]
        DisasterRecovery = 4,
        
        [EnumMemberAttribute()]
        VirtualMachineFileLevelBackup = 5,
        
        [EnumMemberAttribute()]
        VirtualMachineReplicationBackup = 6,

        [EnumMemberAttribute()]
        VirtualMachineFileLevelRestore = 7,
    }

    /// <summary>
    /// <see cref="T:ManagementServer.ManagementService.LogNotifyOption"/> enumeration backing type definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL", Name="LogNotifyOption")]
    public enum LogNotifyOption : byte {
        
        [EnumMemberAttribute()]
        NotifyIfMessageErrorsorWarnings = 0,
        
        [EnumMemberAttribute()]
        NotifyIfErrorsOrWarnings = 1,
        
        [EnumMemberAttribute()]
        NotifyIfErrors = 2,
        
        [EnumMemberAttribute()]
        NotifyAlways = 3,
    }
    
    /// <summary>
    /// <see cref="T:ManagementServer.ManagementService.ScheduleType"/> enumeration backing type definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL", Name="ScheduleType")]
    public enum ScheduleType : byte {
        
        [EnumMemberAttribute()]
        None = 0,
        
        [EnumMemberAttribute()]
        OneTime = 1,
        
        [EnumMemberAttribute()]
        Minute = 2,

        [EnumMemberAttribute()]
        Hourly = 3,
        
        [EnumMemberAttribute()]
        Daily = 4,
        
        [EnumMemberAttribute()]
        Weekly = 5,
        
        [EnumMemberAttribute()]
        Monthly = 6,
    }
    
    /// <summary>
    /// <see cref="T:ManagementServer.ManagementService.VirtualMachineFileLevelBackupType"/> enumeration backing type definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL.Jobs.Virtualization", Name="VirtualMachineFileLevelBackupType")]
    public enum VirtualMachineFileLevelBackupType : byte {
        
        [EnumMemberAttribute()]
        Full = 0,
        
        [EnumMemberAttribute()]
        Incremental = 1,
        
        [EnumMemberAttribute()]
        Differential = 2,
    }

    /// <summary>
    /// <see cref="T:ManagementServer.ManagementService.VirtualObjectTypes"/> enumeration backing type definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [FlagsAttribute()]
    [DataContractAttribute(Namespace="http://alsanix/managementserver", Name="VirtualObjectTypes")]
    public enum VirtualObjectTypes : byte {
        
        [EnumMemberAttribute()]
        Datastore = 1,
        
        [EnumMemberAttribute()]
        Folder = 2,
        
        [EnumMemberAttribute()]
        VirtualMachine = 4,
    }
}
