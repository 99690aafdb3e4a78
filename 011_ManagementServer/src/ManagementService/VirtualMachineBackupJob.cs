namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [KnownTypeAttribute(typeof(VirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(VirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineReplicationBackupJob))]
    [DataContractAttribute(Name="VirtualMachineBackupJob", Namespace="http://alsanix/managementserver")]
    public class VirtualMachineBackupJob : BackupJob {
        
        private VirtualMachineBackupDestination DestinationField;
        
        private VirtualMachine SourceField;

        [DataMemberAttribute()]
        public VirtualMachineBackupDestination Destination {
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
        public VirtualMachine Source {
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
