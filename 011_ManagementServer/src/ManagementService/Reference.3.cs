namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="agent_policy_settings", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public partial class agent_policy_settings : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long AgentIdField;
        
        private bool BackupACLField;
        
        private bool BackupCompressFilesField;
        
        private bool BackupDeviceDLMEnableField;
        
        private bool BackupEjectMediaField;
        
        private bool BackupEmptyFoldersField;
        
        private bool BackupEnableVSSField;
        
        private bool BackupEncryptFilesField;
        
        private bool BackupForceDatabaseFullField;
        
        private byte BackupTypeField;
        
        private bool BackupVerifyField;
        
        private byte BackupWriteModeField;
        
        private int ChunkSizeField;
        
        private string DRBaseImageFilePathField;
        
        private System.Nullable<int> DRImageTypeField;
        
        private System.Nullable<System.DateTime> DateAccessedEndField;
        
        private System.Nullable<System.DateTime> DateAccessedStartField;
        
        private System.Nullable<System.DateTime> DateCreatedEndField;
        
        private System.Nullable<System.DateTime> DateCreatedStartField;
        
        private System.Nullable<System.DateTime> DateModifiedEndField;
        
        private System.Nullable<System.DateTime> DateModifiedStartField;
        
        private bool EmailLogField;
        
        private bool EmailLogAttachmentField;
        
        private System.Nullable<int> EmailRetriesField;
        
        private System.Nullable<bool> EmailSMTPAuthenticateField;
        
        private string EmailSMTPHostField;
        
        private string EmailSMTPPasswordField;
        
        private System.Nullable<int> EmailSMTPPortField;
        
        private string EmailSMTPUserNameField;
        
        private string EmailSendCcField;
        
        private string EmailSendFromField;
        
        private string EmailSendNameField;
        
        private string EmailSendToField;
        
        private System.Nullable<int> EmailTimeoutField;
        
        private System.Nullable<bool> EmailUseSslField;
        
        private System.Nullable<byte> EncryptionTypeField;
        
        private System.Nullable<byte> ExcludeAttributesField;
        
        private string ExcludeMaskField;
        
        private System.Nullable<long> FileSizeMaxField;
        
        private System.Nullable<long> FileSizeMinField;
        
        private string IncludeMaskField;
        
        private byte LogNotifyOptionField;
        
        private byte LogWriteOptionField;
        
        private string NetworkCredentialsDomainField;
        
        private string NetworkCredentialsPasswordField;
        
        private string NetworkCredentialsUserField;
        
        private long PolicyIdField;
        
        private bool PrintLogField;
        
        private string RunAfterField;
        
        private string RunAsDomainField;
        
        private bool RunAsLoggedInField;
        
        private string RunAsPasswordField;
        
        private string RunAsUserField;
        
        private string RunBeforeField;
        
        private string SecretKeyField;
        
        private byte VirusActionField;
        
        private bool VirusEnabledField;
        
        private agent_policies agent_policiesField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupACL {
            get {
                return this.BackupACLField;
            }
            set {
                if ((this.BackupACLField.Equals(value) != true)) {
                    this.BackupACLField = value;
                    this.RaisePropertyChanged("BackupACL");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupCompressFiles {
            get {
                return this.BackupCompressFilesField;
            }
            set {
                if ((this.BackupCompressFilesField.Equals(value) != true)) {
                    this.BackupCompressFilesField = value;
                    this.RaisePropertyChanged("BackupCompressFiles");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupDeviceDLMEnable {
            get {
                return this.BackupDeviceDLMEnableField;
            }
            set {
                if ((this.BackupDeviceDLMEnableField.Equals(value) != true)) {
                    this.BackupDeviceDLMEnableField = value;
                    this.RaisePropertyChanged("BackupDeviceDLMEnable");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupEjectMedia {
            get {
                return this.BackupEjectMediaField;
            }
            set {
                if ((this.BackupEjectMediaField.Equals(value) != true)) {
                    this.BackupEjectMediaField = value;
                    this.RaisePropertyChanged("BackupEjectMedia");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupEmptyFolders {
            get {
                return this.BackupEmptyFoldersField;
            }
            set {
                if ((this.BackupEmptyFoldersField.Equals(value) != true)) {
                    this.BackupEmptyFoldersField = value;
                    this.RaisePropertyChanged("BackupEmptyFolders");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupEnableVSS {
            get {
                return this.BackupEnableVSSField;
            }
            set {
                if ((this.BackupEnableVSSField.Equals(value) != true)) {
                    this.BackupEnableVSSField = value;
                    this.RaisePropertyChanged("BackupEnableVSS");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupEncryptFiles {
            get {
                return this.BackupEncryptFilesField;
            }
            set {
                if ((this.BackupEncryptFilesField.Equals(value) != true)) {
                    this.BackupEncryptFilesField = value;
                    this.RaisePropertyChanged("BackupEncryptFiles");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupForceDatabaseFull {
            get {
                return this.BackupForceDatabaseFullField;
            }
            set {
                if ((this.BackupForceDatabaseFullField.Equals(value) != true)) {
                    this.BackupForceDatabaseFullField = value;
                    this.RaisePropertyChanged("BackupForceDatabaseFull");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte BackupType {
            get {
                return this.BackupTypeField;
            }
            set {
                if ((this.BackupTypeField.Equals(value) != true)) {
                    this.BackupTypeField = value;
                    this.RaisePropertyChanged("BackupType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BackupVerify {
            get {
                return this.BackupVerifyField;
            }
            set {
                if ((this.BackupVerifyField.Equals(value) != true)) {
                    this.BackupVerifyField = value;
                    this.RaisePropertyChanged("BackupVerify");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte BackupWriteMode {
            get {
                return this.BackupWriteModeField;
            }
            set {
                if ((this.BackupWriteModeField.Equals(value) != true)) {
                    this.BackupWriteModeField = value;
                    this.RaisePropertyChanged("BackupWriteMode");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ChunkSize {
            get {
                return this.ChunkSizeField;
            }
            set {
                if ((this.ChunkSizeField.Equals(value) != true)) {
                    this.ChunkSizeField = value;
                    this.RaisePropertyChanged("ChunkSize");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DRBaseImageFilePath {
            get {
                return this.DRBaseImageFilePathField;
            }
            set {
                if ((object.ReferenceEquals(this.DRBaseImageFilePathField, value) != true)) {
                    this.DRBaseImageFilePathField = value;
                    this.RaisePropertyChanged("DRBaseImageFilePath");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DRImageType {
            get {
                return this.DRImageTypeField;
            }
            set {
                if ((this.DRImageTypeField.Equals(value) != true)) {
                    this.DRImageTypeField = value;
                    this.RaisePropertyChanged("DRImageType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DateAccessedEnd {
            get {
                return this.DateAccessedEndField;
            }
            set {
                if ((this.DateAccessedEndField.Equals(value) != true)) {
                    this.DateAccessedEndField = value;
                    this.RaisePropertyChanged("DateAccessedEnd");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DateAccessedStart {
            get {
                return this.DateAccessedStartField;
            }
            set {
                if ((this.DateAccessedStartField.Equals(value) != true)) {
                    this.DateAccessedStartField = value;
                    this.RaisePropertyChanged("DateAccessedStart");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DateCreatedEnd {
            get {
                return this.DateCreatedEndField;
            }
            set {
                if ((this.DateCreatedEndField.Equals(value) != true)) {
                    this.DateCreatedEndField = value;
                    this.RaisePropertyChanged("DateCreatedEnd");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DateCreatedStart {
            get {
                return this.DateCreatedStartField;
            }
            set {
                if ((this.DateCreatedStartField.Equals(value) != true)) {
                    this.DateCreatedStartField = value;
                    this.RaisePropertyChanged("DateCreatedStart");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DateModifiedEnd {
            get {
                return this.DateModifiedEndField;
            }
            set {
                if ((this.DateModifiedEndField.Equals(value) != true)) {
                    this.DateModifiedEndField = value;
                    this.RaisePropertyChanged("DateModifiedEnd");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DateModifiedStart {
            get {
                return this.DateModifiedStartField;
            }
            set {
                if ((this.DateModifiedStartField.Equals(value) != true)) {
                    this.DateModifiedStartField = value;
                    this.RaisePropertyChanged("DateModifiedStart");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EmailLog {
            get {
                return this.EmailLogField;
            }
            set {
                if ((this.EmailLogField.Equals(value) != true)) {
                    this.EmailLogField = value;
                    this.RaisePropertyChanged("EmailLog");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EmailLogAttachment {
            get {
                return this.EmailLogAttachmentField;
            }
            set {
                if ((this.EmailLogAttachmentField.Equals(value) != true)) {
                    this.EmailLogAttachmentField = value;
                    this.RaisePropertyChanged("EmailLogAttachment");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> EmailRetries {
            get {
                return this.EmailRetriesField;
            }
            set {
                if ((this.EmailRetriesField.Equals(value) != true)) {
                    this.EmailRetriesField = value;
                    this.RaisePropertyChanged("EmailRetries");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> EmailSMTPAuthenticate {
            get {
                return this.EmailSMTPAuthenticateField;
            }
            set {
                if ((this.EmailSMTPAuthenticateField.Equals(value) != true)) {
                    this.EmailSMTPAuthenticateField = value;
                    this.RaisePropertyChanged("EmailSMTPAuthenticate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSMTPHost {
            get {
                return this.EmailSMTPHostField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSMTPHostField, value) != true)) {
                    this.EmailSMTPHostField = value;
                    this.RaisePropertyChanged("EmailSMTPHost");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSMTPPassword {
            get {
                return this.EmailSMTPPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSMTPPasswordField, value) != true)) {
                    this.EmailSMTPPasswordField = value;
                    this.RaisePropertyChanged("EmailSMTPPassword");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> EmailSMTPPort {
            get {
                return this.EmailSMTPPortField;
            }
            set {
                if ((this.EmailSMTPPortField.Equals(value) != true)) {
                    this.EmailSMTPPortField = value;
                    this.RaisePropertyChanged("EmailSMTPPort");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSMTPUserName {
            get {
                return this.EmailSMTPUserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSMTPUserNameField, value) != true)) {
                    this.EmailSMTPUserNameField = value;
                    this.RaisePropertyChanged("EmailSMTPUserName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSendCc {
            get {
                return this.EmailSendCcField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSendCcField, value) != true)) {
                    this.EmailSendCcField = value;
                    this.RaisePropertyChanged("EmailSendCc");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSendFrom {
            get {
                return this.EmailSendFromField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSendFromField, value) != true)) {
                    this.EmailSendFromField = value;
                    this.RaisePropertyChanged("EmailSendFrom");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSendName {
            get {
                return this.EmailSendNameField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSendNameField, value) != true)) {
                    this.EmailSendNameField = value;
                    this.RaisePropertyChanged("EmailSendName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string EmailSendTo {
            get {
                return this.EmailSendToField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailSendToField, value) != true)) {
                    this.EmailSendToField = value;
                    this.RaisePropertyChanged("EmailSendTo");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> EmailTimeout {
            get {
                return this.EmailTimeoutField;
            }
            set {
                if ((this.EmailTimeoutField.Equals(value) != true)) {
                    this.EmailTimeoutField = value;
                    this.RaisePropertyChanged("EmailTimeout");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> EmailUseSsl {
            get {
                return this.EmailUseSslField;
            }
            set {
                if ((this.EmailUseSslField.Equals(value) != true)) {
                    this.EmailUseSslField = value;
                    this.RaisePropertyChanged("EmailUseSsl");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> EncryptionType {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> ExcludeAttributes {
            get {
                return this.ExcludeAttributesField;
            }
            set {
                if ((this.ExcludeAttributesField.Equals(value) != true)) {
                    this.ExcludeAttributesField = value;
                    this.RaisePropertyChanged("ExcludeAttributes");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ExcludeMask {
            get {
                return this.ExcludeMaskField;
            }
            set {
                if ((object.ReferenceEquals(this.ExcludeMaskField, value) != true)) {
                    this.ExcludeMaskField = value;
                    this.RaisePropertyChanged("ExcludeMask");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> FileSizeMax {
            get {
                return this.FileSizeMaxField;
            }
            set {
                if ((this.FileSizeMaxField.Equals(value) != true)) {
                    this.FileSizeMaxField = value;
                    this.RaisePropertyChanged("FileSizeMax");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> FileSizeMin {
            get {
                return this.FileSizeMinField;
            }
            set {
                if ((this.FileSizeMinField.Equals(value) != true)) {
                    this.FileSizeMinField = value;
                    this.RaisePropertyChanged("FileSizeMin");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string IncludeMask {
            get {
                return this.IncludeMaskField;
            }
            set {
                if ((object.ReferenceEquals(this.IncludeMaskField, value) != true)) {
                    this.IncludeMaskField = value;
                    this.RaisePropertyChanged("IncludeMask");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte LogNotifyOption {
            get {
                return this.LogNotifyOptionField;
            }
            set {
                if ((this.LogNotifyOptionField.Equals(value) != true)) {
                    this.LogNotifyOptionField = value;
                    this.RaisePropertyChanged("LogNotifyOption");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte LogWriteOption {
            get {
                return this.LogWriteOptionField;
            }
            set {
                if ((this.LogWriteOptionField.Equals(value) != true)) {
                    this.LogWriteOptionField = value;
                    this.RaisePropertyChanged("LogWriteOption");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NetworkCredentialsDomain {
            get {
                return this.NetworkCredentialsDomainField;
            }
            set {
                if ((object.ReferenceEquals(this.NetworkCredentialsDomainField, value) != true)) {
                    this.NetworkCredentialsDomainField = value;
                    this.RaisePropertyChanged("NetworkCredentialsDomain");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NetworkCredentialsPassword {
            get {
                return this.NetworkCredentialsPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.NetworkCredentialsPasswordField, value) != true)) {
                    this.NetworkCredentialsPasswordField = value;
                    this.RaisePropertyChanged("NetworkCredentialsPassword");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string NetworkCredentialsUser {
            get {
                return this.NetworkCredentialsUserField;
            }
            set {
                if ((object.ReferenceEquals(this.NetworkCredentialsUserField, value) != true)) {
                    this.NetworkCredentialsUserField = value;
                    this.RaisePropertyChanged("NetworkCredentialsUser");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long PolicyId {
            get {
                return this.PolicyIdField;
            }
            set {
                if ((this.PolicyIdField.Equals(value) != true)) {
                    this.PolicyIdField = value;
                    this.RaisePropertyChanged("PolicyId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PrintLog {
            get {
                return this.PrintLogField;
            }
            set {
                if ((this.PrintLogField.Equals(value) != true)) {
                    this.PrintLogField = value;
                    this.RaisePropertyChanged("PrintLog");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RunAfter {
            get {
                return this.RunAfterField;
            }
            set {
                if ((object.ReferenceEquals(this.RunAfterField, value) != true)) {
                    this.RunAfterField = value;
                    this.RaisePropertyChanged("RunAfter");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RunAsDomain {
            get {
                return this.RunAsDomainField;
            }
            set {
                if ((object.ReferenceEquals(this.RunAsDomainField, value) != true)) {
                    this.RunAsDomainField = value;
                    this.RaisePropertyChanged("RunAsDomain");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RunAsLoggedIn {
            get {
                return this.RunAsLoggedInField;
            }
            set {
                if ((this.RunAsLoggedInField.Equals(value) != true)) {
                    this.RunAsLoggedInField = value;
                    this.RaisePropertyChanged("RunAsLoggedIn");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RunAsPassword {
            get {
                return this.RunAsPasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.RunAsPasswordField, value) != true)) {
                    this.RunAsPasswordField = value;
                    this.RaisePropertyChanged("RunAsPassword");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RunAsUser {
            get {
                return this.RunAsUserField;
            }
            set {
                if ((object.ReferenceEquals(this.RunAsUserField, value) != true)) {
                    this.RunAsUserField = value;
                    this.RaisePropertyChanged("RunAsUser");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RunBefore {
            get {
                return this.RunBeforeField;
            }
            set {
                if ((object.ReferenceEquals(this.RunBeforeField, value) != true)) {
                    this.RunBeforeField = value;
                    this.RaisePropertyChanged("RunBefore");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte VirusAction {
            get {
                return this.VirusActionField;
            }
            set {
                if ((this.VirusActionField.Equals(value) != true)) {
                    this.VirusActionField = value;
                    this.RaisePropertyChanged("VirusAction");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool VirusEnabled {
            get {
                return this.VirusEnabledField;
            }
            set {
                if ((this.VirusEnabledField.Equals(value) != true)) {
                    this.VirusEnabledField = value;
                    this.RaisePropertyChanged("VirusEnabled");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public agent_policies agent_policies {
            get {
                return this.agent_policiesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_policiesField, value) != true)) {
                    this.agent_policiesField = value;
                    this.RaisePropertyChanged("agent_policies");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="agent_policy_selections", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public partial class agent_policy_selections : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long AgentIdField;
        
        private long AgentPolicySelectionIdField;
        
        private string PathField;
        
        private long PolicyIdField;
        
        private string SelectionTypeField;
        
        private agent_policies agent_policiesField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long AgentPolicySelectionId {
            get {
                return this.AgentPolicySelectionIdField;
            }
            set {
                if ((this.AgentPolicySelectionIdField.Equals(value) != true)) {
                    this.AgentPolicySelectionIdField = value;
                    this.RaisePropertyChanged("AgentPolicySelectionId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long PolicyId {
            get {
                return this.PolicyIdField;
            }
            set {
                if ((this.PolicyIdField.Equals(value) != true)) {
                    this.PolicyIdField = value;
                    this.RaisePropertyChanged("PolicyId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SelectionType {
            get {
                return this.SelectionTypeField;
            }
            set {
                if ((object.ReferenceEquals(this.SelectionTypeField, value) != true)) {
                    this.SelectionTypeField = value;
                    this.RaisePropertyChanged("SelectionType");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public agent_policies agent_policies {
            get {
                return this.agent_policiesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_policiesField, value) != true)) {
                    this.agent_policiesField = value;
                    this.RaisePropertyChanged("agent_policies");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="group", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public partial class group : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Collections.Generic.IEnumerable<group> ChildrenField;
        
        private string DescriptionField;
        
        private long GroupIdField;
        
        private string GroupNameField;
        
        private group ParentField;
        
        private System.Nullable<long> ParentGroupIdField;
        
        private System.Collections.Generic.IEnumerable<action> actionsField;
        
        private System.Collections.Generic.IEnumerable<agent1> agentsField;
        
        private System.Collections.Generic.IEnumerable<dashboard_configuration_groups> dashboard_configuration_groupsField;
        
        private System.Collections.Generic.IEnumerable<group_notes> group_notesField;
        
        private System.Collections.Generic.IEnumerable<group_policies> group_policiesField;
        
        private System.Collections.Generic.IEnumerable<user> usersField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<group> Children {
            get {
                return this.ChildrenField;
            }
            set {
                if ((object.ReferenceEquals(this.ChildrenField, value) != true)) {
                    this.ChildrenField = value;
                    this.RaisePropertyChanged("Children");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string GroupName {
            get {
                return this.GroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupNameField, value) != true)) {
                    this.GroupNameField = value;
                    this.RaisePropertyChanged("GroupName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public group Parent {
            get {
                return this.ParentField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentField, value) != true)) {
                    this.ParentField = value;
                    this.RaisePropertyChanged("Parent");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> ParentGroupId {
            get {
                return this.ParentGroupIdField;
            }
            set {
                if ((this.ParentGroupIdField.Equals(value) != true)) {
                    this.ParentGroupIdField = value;
                    this.RaisePropertyChanged("ParentGroupId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<action> actions {
            get {
                return this.actionsField;
            }
            set {
                if ((object.ReferenceEquals(this.actionsField, value) != true)) {
                    this.actionsField = value;
                    this.RaisePropertyChanged("actions");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent1> agents {
            get {
                return this.agentsField;
            }
            set {
                if ((object.ReferenceEquals(this.agentsField, value) != true)) {
                    this.agentsField = value;
                    this.RaisePropertyChanged("agents");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<dashboard_configuration_groups> dashboard_configuration_groups {
            get {
                return this.dashboard_configuration_groupsField;
            }
            set {
                if ((object.ReferenceEquals(this.dashboard_configuration_groupsField, value) != true)) {
                    this.dashboard_configuration_groupsField = value;
                    this.RaisePropertyChanged("dashboard_configuration_groups");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<group_notes> group_notes {
            get {
                return this.group_notesField;
            }
            set {
                if ((object.ReferenceEquals(this.group_notesField, value) != true)) {
                    this.group_notesField = value;
                    this.RaisePropertyChanged("group_notes");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<group_policies> group_policies {
            get {
                return this.group_policiesField;
            }
            set {
                if ((object.ReferenceEquals(this.group_policiesField, value) != true)) {
                    this.group_policiesField = value;
                    this.RaisePropertyChanged("group_policies");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<user> users {
            get {
                return this.usersField;
            }
            set {
                if ((object.ReferenceEquals(this.usersField, value) != true)) {
                    this.usersField = value;
                    this.RaisePropertyChanged("users");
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
