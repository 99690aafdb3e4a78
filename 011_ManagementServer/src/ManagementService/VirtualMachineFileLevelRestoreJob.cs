namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [DataContractAttribute(Name="VirtualMachineFileLevelRestoreJob", Namespace="http://alsanix/managementserver")]
    public class VirtualMachineFileLevelRestoreJob : VirtualMachineRestoreJob {
        
        private VirtualMachineFileLevelRestoreDestination DestinationField;
        
        private VirtualMachineFileLevelRestoreSource SourceField;

        [DataMemberAttribute()]
        public VirtualMachineFileLevelRestoreDestination Destination {
            get {
                return this.DestinationField;
            }
            set {
                if ((object.ReferenceEquals(this.DestinationField, value) != true)) {
                    this.DestinationField = value;
                    this.RaisePropertyChanged("Destination");
                }
            }
        }
        
        [DataMemberAttribute()]
        public VirtualMachineFileLevelRestoreSource Source {
            get {
                return this.SourceField;
            }
            set {
                if ((object.ReferenceEquals(this.SourceField, value) != true)) {
                    this.SourceField = value;
                    this.RaisePropertyChanged("Source");
                }
            }
        }
    }
}
