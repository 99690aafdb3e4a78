namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="FileLevelRestoreJob", Namespace="http://alsanix/managementserver")]
    public class FileLevelRestoreJob : RestoreJob {
    }
}
