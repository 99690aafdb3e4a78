namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [KnownTypeAttribute(typeof(VirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [DataContractAttribute(Name="VirtualMachineRestoreJob", Namespace="http://alsanix/managementserver")]
    public class VirtualMachineRestoreJob : RestoreJob {
    }
}
