namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [KnownTypeAttribute(typeof(VirtualMachineRestoreJob))]
    [KnownTypeAttribute(typeof(VirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(FileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(RestorePolicy))]
    [DataContractAttribute(Name="RestoreJob", Namespace="http://alsanix/managementserver")]
    public class RestoreJob : Job {
    }
}
