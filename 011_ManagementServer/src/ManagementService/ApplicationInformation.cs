namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.CodeDom.Compiler;

    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]    
    [DataContractAttribute(Name="ApplicationInformation", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class ApplicationInformation : INotifyPropertyChanged {
        
        private bool DeviceSettingsAreReadOnlyField;
        
        private bool IsVirtualMachineFileLevelBackupEnabledField;
        
        private bool IsVirtualMachineReplicationEnabledField;
        
        private string LicenseField;
        
        private string LicenseTypeField;
        private System.Nullable<int> OemIdField;
        
        private string TypeField;
        
        private string VersionNumberField;
        
        private bool VirtualDashboardSupportedOsField;

        public event PropertyChangedEventHandler PropertyChanged;
		
		protected void RaisePropertyChanged(string propertyName) {
			if ((PropertyChanged != null)) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        [DataMemberAttribute()]
        public bool DeviceSettingsAreReadOnly {
            get {
                return this.DeviceSettingsAreReadOnlyField;
            }
            set {
                if ((this.DeviceSettingsAreReadOnlyField.Equals(value) != true)) {
                    this.DeviceSettingsAreReadOnlyField = value;
                    this.RaisePropertyChanged("DeviceSettingsAreReadOnly");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool IsVirtualMachineFileLevelBackupEnabled {
            get {
                return this.IsVirtualMachineFileLevelBackupEnabledField;
            }
            set {
                if ((this.IsVirtualMachineFileLevelBackupEnabledField.Equals(value) != true)) {
                    this.IsVirtualMachineFileLevelBackupEnabledField = value;
                    this.RaisePropertyChanged("IsVirtualMachineFileLevelBackupEnabled");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool IsVirtualMachineReplicationEnabled {
            get {
                return this.IsVirtualMachineReplicationEnabledField;
            }
            set {
                if ((this.IsVirtualMachineReplicationEnabledField.Equals(value) != true)) {
                    this.IsVirtualMachineReplicationEnabledField = value;
                    this.RaisePropertyChanged("IsVirtualMachineReplicationEnabled");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string License {
            get {
                return this.LicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseField, value) != true)) {
                    this.LicenseField = value;
                    this.RaisePropertyChanged("License");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string LicenseType {
            get {
                return this.LicenseTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.LicenseTypeField, value) != true)) {
                    this.LicenseTypeField = value;
                    this.RaisePropertyChanged("LicenseType");
                }
            }
        }
        
        [DataMemberAttribute()]
        public System.Nullable<int> OemId {
            get {
                return this.OemIdField;
            }
            set {
                if ((this.OemIdField.Equals(value) != true)) {
                    this.OemIdField = value;
                    this.RaisePropertyChanged("OemId");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string Type {
            get {
                return this.TypeField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeField, value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        [DataMemberAttribute()]
        public string VersionNumber {
            get {
                return this.VersionNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.VersionNumberField, value) != true)) {
                    this.VersionNumberField = value;
                    this.RaisePropertyChanged("VersionNumber");
                }
            }
        }
        
        [DataMemberAttribute()]
        public bool VirtualDashboardSupportedOs {
            get {
                return this.VirtualDashboardSupportedOsField;
            }
            set {
                if ((this.VirtualDashboardSupportedOsField.Equals(value) != true)) {
                    this.VirtualDashboardSupportedOsField = value;
                    this.RaisePropertyChanged("VirtualDashboardSupportedOs");
                }
            }
        }
    }
}
