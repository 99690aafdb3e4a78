namespace ManagementServer.ManagementService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Agent", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class Agent : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Guid AgentGuidField;
        
        private long AgentIdField;
        
        private string BackupClientLicenseField;
        
        private string BackupClientLicenseTypeField;
        
        private System.Nullable<int> BackupClientOemIdField;
        
        private string BackupClientTypeField;
        
        private string BackupClientVersionNumberField;
        
        private string BackupClientXspAccountField;
        
        private System.DateTime CreationDateField;
        
        private bool DeviceSettingsAreReadOnlyField;
        
        private string FriendlyNameField;
        
        private long GroupIdField;
        
        private string IpAddressField;
        
        private bool IsConnectedField;
        
        private bool IsNsServiceAvailableField;
        
        private bool IsVirtualizationSupportedField;
        
        private System.DateTime LastActivityDateField;
        
        private System.Nullable<System.DateTime> LastModifiedField;
        
        private System.Nullable<System.DateTime> LastReportedBackupJobDateField;
        
        private System.Nullable<byte> LastReportedBackupJobStatusField;
        
        private System.Nullable<System.DateTime> LastReportedJobHistoryDateField;
        
        private string LatestNoteField;
        
        private string MachineNameField;
        
        private System.Nullable<int> OperatingSystemArchitectureField;
        
        private string OperatingSystemEditionField;
        
        private string OperatingSystemNameField;
        
        private System.Nullable<int> OperatingSystemPlatformIdField;
        
        private string OperatingSystemServicePackField;
        
        private string OperatingSystemVersionField;
        
        private bool SupportsAddNetworkDeviceField;
        
        private bool SupportsAddXspDeviceField;
        
        private bool SupportsBackupRestoreEmptyFoldersSettingField;
        
        private bool SupportsClientJobSynchronizationField;
        
        private bool SupportsDiskAndPartitionBackupField;
        
        private bool SupportsGetDevicesField;
        
        private bool SupportsMaximumRuntimeField;
        
        private bool SupportsNetworkCredentialsField;
        
        private bool SupportsRestartNsServiceField;
        
        private bool SupportsTestCredentialsField;
        
        private bool SupportsTestEmailSettingsField;
        
        private bool SupportsUpdateBackupClientLicenseField;
        
        private bool SupportsVirtualMachineBackupAndRestoreField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AgentGuid {
            get {
                return this.AgentGuidField;
            }
            set {
                if ((this.AgentGuidField.Equals(value) != true)) {
                    this.AgentGuidField = value;
                    this.RaisePropertyChanged("AgentGuid");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long AgentId {
            get {
                return this.AgentIdField;
            }
            set {
                if ((this.AgentIdField.Equals(value) != true)) {
                    this.AgentIdField = value;
                    this.RaisePropertyChanged("AgentId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BackupClientLicense {
            get {
                return this.BackupClientLicenseField;
            }
            set {
                if ((object.ReferenceEquals(this.BackupClientLicenseField, value) != true)) {
                    this.BackupClientLicenseField = value;
                    this.RaisePropertyChanged("BackupClientLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BackupClientLicenseType {
            get {
                return this.BackupClientLicenseTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.BackupClientLicenseTypeField, value) != true)) {
                    this.BackupClientLicenseTypeField = value;
                    this.RaisePropertyChanged("BackupClientLicenseType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> BackupClientOemId {
            get {
                return this.BackupClientOemIdField;
            }
            set {
                if ((this.BackupClientOemIdField.Equals(value) != true)) {
                    this.BackupClientOemIdField = value;
                    this.RaisePropertyChanged("BackupClientOemId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BackupClientType {
            get {
                return this.BackupClientTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.BackupClientTypeField, value) != true)) {
                    this.BackupClientTypeField = value;
                    this.RaisePropertyChanged("BackupClientType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BackupClientVersionNumber {
            get {
                return this.BackupClientVersionNumberField;
            }
            set {
                if ((object.ReferenceEquals(this.BackupClientVersionNumberField, value) != true)) {
                    this.BackupClientVersionNumberField = value;
                    this.RaisePropertyChanged("BackupClientVersionNumber");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BackupClientXspAccount {
            get {
                return this.BackupClientXspAccountField;
            }
            set {
                if ((object.ReferenceEquals(this.BackupClientXspAccountField, value) != true)) {
                    this.BackupClientXspAccountField = value;
                    this.RaisePropertyChanged("BackupClientXspAccount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreationDate {
            get {
                return this.CreationDateField;
            }
            set {
                if ((this.CreationDateField.Equals(value) != true)) {
                    this.CreationDateField = value;
                    this.RaisePropertyChanged("CreationDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FriendlyName {
            get {
                return this.FriendlyNameField;
            }
            set {
                if ((object.ReferenceEquals(this.FriendlyNameField, value) != true)) {
                    this.FriendlyNameField = value;
                    this.RaisePropertyChanged("FriendlyName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long GroupId {
            get {
                return this.GroupIdField;
            }
            set {
                if ((this.GroupIdField.Equals(value) != true)) {
                    this.GroupIdField = value;
                    this.RaisePropertyChanged("GroupId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IpAddress {
            get {
                return this.IpAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.IpAddressField, value) != true)) {
                    this.IpAddressField = value;
                    this.RaisePropertyChanged("IpAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsConnected {
            get {
                return this.IsConnectedField;
            }
            set {
                if ((this.IsConnectedField.Equals(value) != true)) {
                    this.IsConnectedField = value;
                    this.RaisePropertyChanged("IsConnected");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsNsServiceAvailable {
            get {
                return this.IsNsServiceAvailableField;
            }
            set {
                if ((this.IsNsServiceAvailableField.Equals(value) != true)) {
                    this.IsNsServiceAvailableField = value;
                    this.RaisePropertyChanged("IsNsServiceAvailable");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsVirtualizationSupported {
            get {
                return this.IsVirtualizationSupportedField;
            }
            set {
                if ((this.IsVirtualizationSupportedField.Equals(value) != true)) {
                    this.IsVirtualizationSupportedField = value;
                    this.RaisePropertyChanged("IsVirtualizationSupported");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastActivityDate {
            get {
                return this.LastActivityDateField;
            }
            set {
                if ((this.LastActivityDateField.Equals(value) != true)) {
                    this.LastActivityDateField = value;
                    this.RaisePropertyChanged("LastActivityDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                if ((this.LastModifiedField.Equals(value) != true)) {
                    this.LastModifiedField = value;
                    this.RaisePropertyChanged("LastModified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastReportedBackupJobDate {
            get {
                return this.LastReportedBackupJobDateField;
            }
            set {
                if ((this.LastReportedBackupJobDateField.Equals(value) != true)) {
                    this.LastReportedBackupJobDateField = value;
                    this.RaisePropertyChanged("LastReportedBackupJobDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> LastReportedBackupJobStatus {
            get {
                return this.LastReportedBackupJobStatusField;
            }
            set {
                if ((this.LastReportedBackupJobStatusField.Equals(value) != true)) {
                    this.LastReportedBackupJobStatusField = value;
                    this.RaisePropertyChanged("LastReportedBackupJobStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastReportedJobHistoryDate {
            get {
                return this.LastReportedJobHistoryDateField;
            }
            set {
                if ((this.LastReportedJobHistoryDateField.Equals(value) != true)) {
                    this.LastReportedJobHistoryDateField = value;
                    this.RaisePropertyChanged("LastReportedJobHistoryDate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LatestNote {
            get {
                return this.LatestNoteField;
            }
            set {
                if ((object.ReferenceEquals(this.LatestNoteField, value) != true)) {
                    this.LatestNoteField = value;
                    this.RaisePropertyChanged("LatestNote");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MachineName {
            get {
                return this.MachineNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MachineNameField, value) != true)) {
                    this.MachineNameField = value;
                    this.RaisePropertyChanged("MachineName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> OperatingSystemArchitecture {
            get {
                return this.OperatingSystemArchitectureField;
            }
            set {
                if ((this.OperatingSystemArchitectureField.Equals(value) != true)) {
                    this.OperatingSystemArchitectureField = value;
                    this.RaisePropertyChanged("OperatingSystemArchitecture");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OperatingSystemEdition {
            get {
                return this.OperatingSystemEditionField;
            }
            set {
                if ((object.ReferenceEquals(this.OperatingSystemEditionField, value) != true)) {
                    this.OperatingSystemEditionField = value;
                    this.RaisePropertyChanged("OperatingSystemEdition");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OperatingSystemName {
            get {
                return this.OperatingSystemNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OperatingSystemNameField, value) != true)) {
                    this.OperatingSystemNameField = value;
                    this.RaisePropertyChanged("OperatingSystemName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> OperatingSystemPlatformId {
            get {
                return this.OperatingSystemPlatformIdField;
            }
            set {
                if ((this.OperatingSystemPlatformIdField.Equals(value) != true)) {
                    this.OperatingSystemPlatformIdField = value;
                    this.RaisePropertyChanged("OperatingSystemPlatformId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OperatingSystemServicePack {
            get {
                return this.OperatingSystemServicePackField;
            }
            set {
                if ((object.ReferenceEquals(this.OperatingSystemServicePackField, value) != true)) {
                    this.OperatingSystemServicePackField = value;
                    this.RaisePropertyChanged("OperatingSystemServicePack");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OperatingSystemVersion {
            get {
                return this.OperatingSystemVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.OperatingSystemVersionField, value) != true)) {
                    this.OperatingSystemVersionField = value;
                    this.RaisePropertyChanged("OperatingSystemVersion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsAddNetworkDevice {
            get {
                return this.SupportsAddNetworkDeviceField;
            }
            set {
                if ((this.SupportsAddNetworkDeviceField.Equals(value) != true)) {
                    this.SupportsAddNetworkDeviceField = value;
                    this.RaisePropertyChanged("SupportsAddNetworkDevice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsAddXspDevice {
            get {
                return this.SupportsAddXspDeviceField;
            }
            set {
                if ((this.SupportsAddXspDeviceField.Equals(value) != true)) {
                    this.SupportsAddXspDeviceField = value;
                    this.RaisePropertyChanged("SupportsAddXspDevice");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsBackupRestoreEmptyFoldersSetting {
            get {
                return this.SupportsBackupRestoreEmptyFoldersSettingField;
            }
            set {
                if ((this.SupportsBackupRestoreEmptyFoldersSettingField.Equals(value) != true)) {
                    this.SupportsBackupRestoreEmptyFoldersSettingField = value;
                    this.RaisePropertyChanged("SupportsBackupRestoreEmptyFoldersSetting");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsClientJobSynchronization {
            get {
                return this.SupportsClientJobSynchronizationField;
            }
            set {
                if ((this.SupportsClientJobSynchronizationField.Equals(value) != true)) {
                    this.SupportsClientJobSynchronizationField = value;
                    this.RaisePropertyChanged("SupportsClientJobSynchronization");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsDiskAndPartitionBackup {
            get {
                return this.SupportsDiskAndPartitionBackupField;
            }
            set {
                if ((this.SupportsDiskAndPartitionBackupField.Equals(value) != true)) {
                    this.SupportsDiskAndPartitionBackupField = value;
                    this.RaisePropertyChanged("SupportsDiskAndPartitionBackup");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsGetDevices {
            get {
                return this.SupportsGetDevicesField;
            }
            set {
                if ((this.SupportsGetDevicesField.Equals(value) != true)) {
                    this.SupportsGetDevicesField = value;
                    this.RaisePropertyChanged("SupportsGetDevices");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsMaximumRuntime {
            get {
                return this.SupportsMaximumRuntimeField;
            }
            set {
                if ((this.SupportsMaximumRuntimeField.Equals(value) != true)) {
                    this.SupportsMaximumRuntimeField = value;
                    this.RaisePropertyChanged("SupportsMaximumRuntime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsNetworkCredentials {
            get {
                return this.SupportsNetworkCredentialsField;
            }
            set {
                if ((this.SupportsNetworkCredentialsField.Equals(value) != true)) {
                    this.SupportsNetworkCredentialsField = value;
                    this.RaisePropertyChanged("SupportsNetworkCredentials");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsRestartNsService {
            get {
                return this.SupportsRestartNsServiceField;
            }
            set {
                if ((this.SupportsRestartNsServiceField.Equals(value) != true)) {
                    this.SupportsRestartNsServiceField = value;
                    this.RaisePropertyChanged("SupportsRestartNsService");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsTestCredentials {
            get {
                return this.SupportsTestCredentialsField;
            }
            set {
                if ((this.SupportsTestCredentialsField.Equals(value) != true)) {
                    this.SupportsTestCredentialsField = value;
                    this.RaisePropertyChanged("SupportsTestCredentials");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsTestEmailSettings {
            get {
                return this.SupportsTestEmailSettingsField;
            }
            set {
                if ((this.SupportsTestEmailSettingsField.Equals(value) != true)) {
                    this.SupportsTestEmailSettingsField = value;
                    this.RaisePropertyChanged("SupportsTestEmailSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsUpdateBackupClientLicense {
            get {
                return this.SupportsUpdateBackupClientLicenseField;
            }
            set {
                if ((this.SupportsUpdateBackupClientLicenseField.Equals(value) != true)) {
                    this.SupportsUpdateBackupClientLicenseField = value;
                    this.RaisePropertyChanged("SupportsUpdateBackupClientLicense");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SupportsVirtualMachineBackupAndRestore {
            get {
                return this.SupportsVirtualMachineBackupAndRestoreField;
            }
            set {
                if ((this.SupportsVirtualMachineBackupAndRestoreField.Equals(value) != true)) {
                    this.SupportsVirtualMachineBackupAndRestoreField = value;
                    this.RaisePropertyChanged("SupportsVirtualMachineBackupAndRestore");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.ManagementService.AgentXspDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.ManagementService.AgentAmazonS3Device))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.ManagementService.AgentFtpDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.ManagementService.AgentSystemDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.ManagementService.AgentNetworkDevice))]
    public class AgentDevice : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long AgentDeviceIdField;
        
        private System.Nullable<long> AgentIdField;
        
        private System.DateTime CreatedField;
        
        private string DeviceStatusField;
        
        private string DeviceStatusTypeField;
        
        private System.Nullable<System.DateTime> DeviceStatusUpdatedField;
        
        private string FileSystemField;
        
        private System.Nullable<long> FreeSpaceField;
        
        private bool IsDeletedField;
        
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        private System.Nullable<long> SizeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long AgentDeviceId {
            get {
                return this.AgentDeviceIdField;
            }
            set {
                if ((this.AgentDeviceIdField.Equals(value) != true)) {
                    this.AgentDeviceIdField = value;
                    this.RaisePropertyChanged("AgentDeviceId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> AgentId {
            get {
                return this.AgentIdField;
            }
            set {
                if ((this.AgentIdField.Equals(value) != true)) {
                    this.AgentIdField = value;
                    this.RaisePropertyChanged("AgentId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Created {
            get {
                return this.CreatedField;
            }
            set {
                if ((this.CreatedField.Equals(value) != true)) {
                    this.CreatedField = value;
                    this.RaisePropertyChanged("Created");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceStatus {
            get {
                return this.DeviceStatusField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceStatusField, value) != true)) {
                    this.DeviceStatusField = value;
                    this.RaisePropertyChanged("DeviceStatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceStatusType {
            get {
                return this.DeviceStatusTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.DeviceStatusTypeField, value) != true)) {
                    this.DeviceStatusTypeField = value;
                    this.RaisePropertyChanged("DeviceStatusType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DeviceStatusUpdated {
            get {
                return this.DeviceStatusUpdatedField;
            }
            set {
                if ((this.DeviceStatusUpdatedField.Equals(value) != true)) {
                    this.DeviceStatusUpdatedField = value;
                    this.RaisePropertyChanged("DeviceStatusUpdated");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FileSystem {
            get {
                return this.FileSystemField;
            }
            set {
                if ((object.ReferenceEquals(this.FileSystemField, value) != true)) {
                    this.FileSystemField = value;
                    this.RaisePropertyChanged("FileSystem");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> FreeSpace {
            get {
                return this.FreeSpaceField;
            }
            set {
                if ((this.FreeSpaceField.Equals(value) != true)) {
                    this.FreeSpaceField = value;
                    this.RaisePropertyChanged("FreeSpace");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDeleted {
            get {
                return this.IsDeletedField;
            }
            set {
                if ((this.IsDeletedField.Equals(value) != true)) {
                    this.IsDeletedField = value;
                    this.RaisePropertyChanged("IsDeleted");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                if ((this.LastModifiedField.Equals(value) != true)) {
                    this.LastModifiedField = value;
                    this.RaisePropertyChanged("LastModified");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> Size {
            get {
                return this.SizeField;
            }
            set {
                if ((this.SizeField.Equals(value) != true)) {
                    this.SizeField = value;
                    this.RaisePropertyChanged("Size");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentXspDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentXspDevice : ManagementServer.ManagementService.AgentDevice {
        
        private string BackupDirField;
        
        private bool BandwidthLimitedField;
        
        private long BandwidthValueField;
        
        private long EncryptionTypeField;
        
        private bool ForceDESEncryptionField;
        
        private bool ForceSetSecretKeyField;
        
        private bool ForceUsePasswordForKeyField;
        
        private string IPAddressField;
        
        private string PasswordField;
        
        private string RootPathField;
        
        private bool SecretBlockBackupField;
        
        private string SecretKeyField;
        
        private string SecretKeyHintField;
        
        private bool SendDeletedFilesField;
        
        private long ServerPortField;
        
        private bool SpecifyCredentialsField;
        
        private bool SpecifySecretKeyField;
        
        private long ThrottleValueField;
        
        private string UserNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BackupDir {
            get {
                return this.BackupDirField;
            }
            set {
                if ((object.ReferenceEquals(this.BackupDirField, value) != true)) {
                    this.BackupDirField = value;
                    this.RaisePropertyChanged("BackupDir");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BandwidthLimited {
            get {
                return this.BandwidthLimitedField;
            }
            set {
                if ((this.BandwidthLimitedField.Equals(value) != true)) {
                    this.BandwidthLimitedField = value;
                    this.RaisePropertyChanged("BandwidthLimited");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long BandwidthValue {
            get {
                return this.BandwidthValueField;
            }
            set {
                if ((this.BandwidthValueField.Equals(value) != true)) {
                    this.BandwidthValueField = value;
                    this.RaisePropertyChanged("BandwidthValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long EncryptionType {
            get {
                return this.EncryptionTypeField;
            }
            set {
                if ((this.EncryptionTypeField.Equals(value) != true)) {
                    this.EncryptionTypeField = value;
                    this.RaisePropertyChanged("EncryptionType");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ForceDESEncryption {
            get {
                return this.ForceDESEncryptionField;
            }
            set {
                if ((this.ForceDESEncryptionField.Equals(value) != true)) {
                    this.ForceDESEncryptionField = value;
                    this.RaisePropertyChanged("ForceDESEncryption");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ForceSetSecretKey {
            get {
                return this.ForceSetSecretKeyField;
            }
            set {
                if ((this.ForceSetSecretKeyField.Equals(value) != true)) {
                    this.ForceSetSecretKeyField = value;
                    this.RaisePropertyChanged("ForceSetSecretKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ForceUsePasswordForKey {
            get {
                return this.ForceUsePasswordForKeyField;
            }
            set {
                if ((this.ForceUsePasswordForKeyField.Equals(value) != true)) {
                    this.ForceUsePasswordForKeyField = value;
                    this.RaisePropertyChanged("ForceUsePasswordForKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IPAddress {
            get {
                return this.IPAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.IPAddressField, value) != true)) {
                    this.IPAddressField = value;
                    this.RaisePropertyChanged("IPAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RootPath {
            get {
                return this.RootPathField;
            }
            set {
                if ((object.ReferenceEquals(this.RootPathField, value) != true)) {
                    this.RootPathField = value;
                    this.RaisePropertyChanged("RootPath");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SecretBlockBackup {
            get {
                return this.SecretBlockBackupField;
            }
            set {
                if ((this.SecretBlockBackupField.Equals(value) != true)) {
                    this.SecretBlockBackupField = value;
                    this.RaisePropertyChanged("SecretBlockBackup");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SecretKey {
            get {
                return this.SecretKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.SecretKeyField, value) != true)) {
                    this.SecretKeyField = value;
                    this.RaisePropertyChanged("SecretKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SecretKeyHint {
            get {
                return this.SecretKeyHintField;
            }
            set {
                if ((object.ReferenceEquals(this.SecretKeyHintField, value) != true)) {
                    this.SecretKeyHintField = value;
                    this.RaisePropertyChanged("SecretKeyHint");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SendDeletedFiles {
            get {
                return this.SendDeletedFilesField;
            }
            set {
                if ((this.SendDeletedFilesField.Equals(value) != true)) {
                    this.SendDeletedFilesField = value;
                    this.RaisePropertyChanged("SendDeletedFiles");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long ServerPort {
            get {
                return this.ServerPortField;
            }
            set {
                if ((this.ServerPortField.Equals(value) != true)) {
                    this.ServerPortField = value;
                    this.RaisePropertyChanged("ServerPort");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SpecifyCredentials {
            get {
                return this.SpecifyCredentialsField;
            }
            set {
                if ((this.SpecifyCredentialsField.Equals(value) != true)) {
                    this.SpecifyCredentialsField = value;
                    this.RaisePropertyChanged("SpecifyCredentials");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SpecifySecretKey {
            get {
                return this.SpecifySecretKeyField;
            }
            set {
                if ((this.SpecifySecretKeyField.Equals(value) != true)) {
                    this.SpecifySecretKeyField = value;
                    this.RaisePropertyChanged("SpecifySecretKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long ThrottleValue {
            get {
                return this.ThrottleValueField;
            }
            set {
                if ((this.ThrottleValueField.Equals(value) != true)) {
                    this.ThrottleValueField = value;
                    this.RaisePropertyChanged("ThrottleValue");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentAmazonS3Device", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentAmazonS3Device : ManagementServer.ManagementService.AgentDevice {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentFtpDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentFtpDevice : ManagementServer.ManagementService.AgentDevice {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentSystemDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class AgentSystemDevice : ManagementServer.ManagementService.AgentDevice {
        
        private string TypeField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
    }
}
