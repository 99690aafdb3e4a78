namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="VMwareVirtualMachineFileLevelRestoreJob", Namespace="http://alsanix/managementserver")]
    public class VMwareVirtualMachineFileLevelRestoreJob : VirtualMachineFileLevelRestoreJob {
        
        private System.Collections.Generic.IEnumerable<VMwareTransportMode> TransportModesField;

        [DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<VMwareTransportMode> TransportModes {
            get {
                return this.TransportModesField;
            }
            set {
                if ((object.ReferenceEquals(this.TransportModesField, value) != true)) {
                    this.TransportModesField = value;
                    this.RaisePropertyChanged("TransportModes");
                }
            }
        }
    }
}
