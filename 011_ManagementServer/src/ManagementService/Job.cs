namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [KnownTypeAttribute(typeof(RestoreJob))]
    [KnownTypeAttribute(typeof(VirtualMachineRestoreJob))]
    [KnownTypeAttribute(typeof(VirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineFileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(FileLevelRestoreJob))]
    [KnownTypeAttribute(typeof(RestorePolicy))]
    [KnownTypeAttribute(typeof(BackupJob))]
    [KnownTypeAttribute(typeof(VirtualMachineBackupJob))]
    [KnownTypeAttribute(typeof(VirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineFileLevelBackupJob))]
    [KnownTypeAttribute(typeof(VirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(VMwareVirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(HyperVVirtualMachineReplicationBackupJob))]
    [KnownTypeAttribute(typeof(BackupPolicy))]
    [DataContractAttribute(Name="Job", Namespace="http://alsanix/managementserver")]
    public class Job : INotifyPropertyChanged {
        
        private bool CanDeleteField;
        
        private bool CanStopField;
        
        private bool IsRunningField;
        
        private long JobIdField;
        
        private string NameField;
        
        private RunAsUser RunAsField;

        private long RunningJobIdField;

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        [DataMemberAttribute()]
        public bool CanDelete {
            get {
                return this.CanDeleteField;
            }
            set {
                if ((this.CanDeleteField.Equals(value) != true)) {
                    this.CanDeleteField = value;
                    this.RaisePropertyChanged("CanDelete");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool CanStop {
            get {
                return this.CanStopField;
            }
            set {
                if ((this.CanStopField.Equals(value) != true)) {
                    this.CanStopField = value;
                    this.RaisePropertyChanged("CanStop");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool IsRunning {
            get {
                return this.IsRunningField;
            }
            set {
                if ((this.IsRunningField.Equals(value) != true)) {
                    this.IsRunningField = value;
                    this.RaisePropertyChanged("IsRunning");
                }
            }
        }
        
        [DataMemberAttribute()]
        public long JobId {
            get {
                return this.JobIdField;
            }
            set {
                if ((this.JobIdField.Equals(value) != true)) {
                    this.JobIdField = value;
                    this.RaisePropertyChanged("JobId");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        [DataMemberAttribute()]
        public RunAsUser RunAs {
            get {
                return this.RunAsField;
            }
            set {
                if ((object.ReferenceEquals(this.RunAsField, value) != true)) {
                    this.RunAsField = value;
                    this.RaisePropertyChanged("RunAs");
                }
            }
        }
        
        [DataMemberAttribute()]
        public long RunningJobId {
            get {
                return this.RunningJobIdField;
            }
            set {
                if ((this.RunningJobIdField.Equals(value) != true)) {
                    this.RunningJobIdField = value;
                    this.RaisePropertyChanged("RunningJobId");
                }
            }
        }
    }
}
