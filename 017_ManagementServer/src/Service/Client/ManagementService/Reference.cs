namespace ManagementServer.Service.Client.ManagementService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.Service.Client.ManagementService.AgentXspDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.Service.Client.ManagementService.AgentAmazonS3Device))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.Service.Client.ManagementService.AgentFtpDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.Service.Client.ManagementService.AgentSystemDevice))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ManagementServer.Service.Client.ManagementService.AgentNetworkDevice))]
    public partial class AgentDevice : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long AgentDeviceIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> AgentIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime CreatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DeviceStatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DeviceStatusTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> DeviceStatusUpdatedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FileSystemField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> FreeSpaceField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDeletedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastModifiedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<long> SizeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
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
    [System.SerializableAttribute()]
    public partial class AgentXspDevice : ManagementServer.Service.Client.ManagementService.AgentDevice {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BackupDirField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BandwidthLimitedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long BandwidthValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long EncryptionTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ForceDESEncryptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ForceSetSecretKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ForceUsePasswordForKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string IPAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RootPathField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SecretBlockBackupField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SecretKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SecretKeyHintField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SendDeletedFilesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ServerPortField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SpecifyCredentialsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SpecifySecretKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long ThrottleValueField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    [System.SerializableAttribute()]
    public partial class AgentAmazonS3Device : ManagementServer.Service.Client.ManagementService.AgentDevice {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentFtpDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.SerializableAttribute()]
    public partial class AgentFtpDevice : ManagementServer.Service.Client.ManagementService.AgentDevice {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentSystemDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.SerializableAttribute()]
    public partial class AgentSystemDevice : ManagementServer.Service.Client.ManagementService.AgentDevice {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AgentNetworkDevice", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.SerializableAttribute()]
    public partial class AgentNetworkDevice : ManagementServer.Service.Client.ManagementService.AgentDevice {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DomainField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PathField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Domain {
            get {
                return this.DomainField;
            }
            set {
                if ((object.ReferenceEquals(this.DomainField, value) != true)) {
                    this.DomainField = value;
                    this.RaisePropertyChanged("Domain");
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
        public string Path {
            get {
                return this.PathField;
            }
            set {
                if ((object.ReferenceEquals(this.PathField, value) != true)) {
                    this.PathField = value;
                    this.RaisePropertyChanged("Path");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="ApplicationSettings", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [System.SerializableAttribute()]
    public partial class ApplicationSettings : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AgentConnectionStatusCheckTimeIntervalMinutesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AgentConnectionTimeoutMinutesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AutoRefreshIntervalMinutesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailSenderAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailSenderNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailServerAddressField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailServerPasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EmailServerPortField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EmailServerRequiresAuthenticationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EmailServerRetryCountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EmailServerTimeoutIntervalInSecondsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailServerTypeNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EmailServerUseSslField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailServerUserNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnableAutoRefreshField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnableDeleteAgentExcessLogsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnableDeleteOldLogsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string HubConnectionUrlField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumLogAgeInDaysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int MaximumLogNumberPerAgentField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AgentConnectionStatusCheckTimeIntervalMinutes {
            get {
                return this.AgentConnectionStatusCheckTimeIntervalMinutesField;
            }
            set {
                if ((this.AgentConnectionStatusCheckTimeIntervalMinutesField.Equals(value) != true)) {
                    this.AgentConnectionStatusCheckTimeIntervalMinutesField = value;
                    this.RaisePropertyChanged("AgentConnectionStatusCheckTimeIntervalMinutes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AgentConnectionTimeoutMinutes {
            get {
                return this.AgentConnectionTimeoutMinutesField;
            }
            set {
                if ((this.AgentConnectionTimeoutMinutesField.Equals(value) != true)) {
                    this.AgentConnectionTimeoutMinutesField = value;
                    this.RaisePropertyChanged("AgentConnectionTimeoutMinutes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int AutoRefreshIntervalMinutes {
            get {
                return this.AutoRefreshIntervalMinutesField;
            }
            set {
                if ((this.AutoRefreshIntervalMinutesField.Equals(value) != true)) {
                    this.AutoRefreshIntervalMinutesField = value;
                    this.RaisePropertyChanged("AutoRefreshIntervalMinutes");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSenderAddress {
            get {
                return this.EmailSenderAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSenderAddressField, value) != true)) {
                    this.EmailSenderAddressField = value;
                    this.RaisePropertyChanged("EmailSenderAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSenderName {
            get {
                return this.EmailSenderNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSenderNameField, value) != true)) {
                    this.EmailSenderNameField = value;
                    this.RaisePropertyChanged("EmailSenderName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailServerAddress {
            get {
                return this.EmailServerAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerAddressField, value) != true)) {
                    this.EmailServerAddressField = value;
                    this.RaisePropertyChanged("EmailServerAddress");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailServerPassword {
            get {
                return this.EmailServerPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerPasswordField, value) != true)) {
                    this.EmailServerPasswordField = value;
                    this.RaisePropertyChanged("EmailServerPassword");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EmailServerPort {
            get {
                return this.EmailServerPortField;
            }
            set {
                if ((this.EmailServerPortField.Equals(value) != true)) {
                    this.EmailServerPortField = value;
                    this.RaisePropertyChanged("EmailServerPort");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EmailServerRequiresAuthentication {
            get {
                return this.EmailServerRequiresAuthenticationField;
            }
            set {
                if ((this.EmailServerRequiresAuthenticationField.Equals(value) != true)) {
                    this.EmailServerRequiresAuthenticationField = value;
                    this.RaisePropertyChanged("EmailServerRequiresAuthentication");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EmailServerRetryCount {
            get {
                return this.EmailServerRetryCountField;
            }
            set {
                if ((this.EmailServerRetryCountField.Equals(value) != true)) {
                    this.EmailServerRetryCountField = value;
                    this.RaisePropertyChanged("EmailServerRetryCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EmailServerTimeoutIntervalInSeconds {
            get {
                return this.EmailServerTimeoutIntervalInSecondsField;
            }
            set {
                if ((this.EmailServerTimeoutIntervalInSecondsField.Equals(value) != true)) {
                    this.EmailServerTimeoutIntervalInSecondsField = value;
                    this.RaisePropertyChanged("EmailServerTimeoutIntervalInSeconds");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailServerTypeName {
            get {
                return this.EmailServerTypeNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerTypeNameField, value) != true)) {
                    this.EmailServerTypeNameField = value;
                    this.RaisePropertyChanged("EmailServerTypeName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EmailServerUseSsl {
            get {
                return this.EmailServerUseSslField;
            }
            set {
                if ((this.EmailServerUseSslField.Equals(value) != true)) {
                    this.EmailServerUseSslField = value;
                    this.RaisePropertyChanged("EmailServerUseSsl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailServerUserName {
            get {
                return this.EmailServerUserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailServerUserNameField, value) != true)) {
                    this.EmailServerUserNameField = value;
                    this.RaisePropertyChanged("EmailServerUserName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EnableAutoRefresh {
            get {
                return this.EnableAutoRefreshField;
            }
            set {
                if ((this.EnableAutoRefreshField.Equals(value) != true)) {
                    this.EnableAutoRefreshField = value;
                    this.RaisePropertyChanged("EnableAutoRefresh");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EnableDeleteAgentExcessLogs {
            get {
                return this.EnableDeleteAgentExcessLogsField;
            }
            set {
                if ((this.EnableDeleteAgentExcessLogsField.Equals(value) != true)) {
                    this.EnableDeleteAgentExcessLogsField = value;
                    this.RaisePropertyChanged("EnableDeleteAgentExcessLogs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EnableDeleteOldLogs {
            get {
                return this.EnableDeleteOldLogsField;
            }
            set {
                if ((this.EnableDeleteOldLogsField.Equals(value) != true)) {
                    this.EnableDeleteOldLogsField = value;
                    this.RaisePropertyChanged("EnableDeleteOldLogs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HubConnectionUrl {
            get {
                return this.HubConnectionUrlField;
            }
            set {
                if ((object.ReferenceEquals(this.HubConnectionUrlField, value) != true)) {
                    this.HubConnectionUrlField = value;
                    this.RaisePropertyChanged("HubConnectionUrl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumLogAgeInDays {
            get {
                return this.MaximumLogAgeInDaysField;
            }
            set {
                if ((this.MaximumLogAgeInDaysField.Equals(value) != true)) {
                    this.MaximumLogAgeInDaysField = value;
                    this.RaisePropertyChanged("MaximumLogAgeInDays");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumLogNumberPerAgent {
            get {
                return this.MaximumLogNumberPerAgentField;
            }
            set {
                if ((this.MaximumLogNumberPerAgentField.Equals(value) != true)) {
                    this.MaximumLogNumberPerAgentField = value;
                    this.RaisePropertyChanged("MaximumLogNumberPerAgent");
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
}
