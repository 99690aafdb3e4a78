namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [KnownTypeAttribute(typeof(VirtualMachineBackupJob))]
    [KnownTypeAttribute(typeof(VirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(VirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(BackupPolicy))]
    [DataContractAttribute(Name="BackupJob", Namespace="http://alsanix/managementserver")]
    public class BackupJob : Job {
        
        private bool CanConvertToPolicyField;
        
        private bool CanStartField;
        
        private Trigger TriggerField;

        
        [DataMemberAttribute()]
        public bool CanConvertToPolicy {
            get {
                return this.CanConvertToPolicyField;
            }
            set {
                if ((this.CanConvertToPolicyField.Equals(value) != true)) {
                    this.CanConvertToPolicyField = value;
                    this.RaisePropertyChanged("CanConvertToPolicy");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool CanStart {
            get {
                return this.CanStartField;
            }
            set {
                if ((this.CanStartField.Equals(value) != true)) {
                    this.CanStartField = value;
                    this.RaisePropertyChanged("CanStart");
                }
            }
        }
        
        [DataMemberAttribute()]
        public Trigger Trigger {
            get {
                return this.TriggerField;
            }
            set {
                if ((object.ReferenceEquals(this.TriggerField, value) != true)) {
                    this.TriggerField = value;
                    this.RaisePropertyChanged("Trigger");
                }
            }
        }
    }
}
