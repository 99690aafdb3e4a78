namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="HyperVVirtualMachineFileLevelRestoreJob", Namespace="http://alsanix/managementserver")]
    public class HyperVVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob {
    }
}
