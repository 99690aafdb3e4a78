namespace ManagementServer.ManagementService {
    /// <summary>
    /// There are no comments for "{http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities}agents" element in the schema.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="agents", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities")]
    public class agents : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Guid AgentGuidField;
        
        private long AgentIdField;
        
        private string BackupClientLicenseField;
        
        private string BackupClientLicenseTypeField;
        
        private System.Nullable<int> BackupClientOemIdField;
        
        private string BackupClientTypeField;
        
        private string BackupClientVersionNumberField;
        
        private string BackupClientXSPAccountField;
        
        private System.DateTime CreationDateField;
        
        private bool DeviceSettingsAreReadOnlyField;
        
        private string FriendlyNameField;
        
        private long GroupIdField;
        
        private string IPAddressField;
        
        private bool IsNsServiceAvailableField;
        
        private System.DateTime LastActivityDateField;
        
        private System.Nullable<System.DateTime> LastModifiedField;
        
        private System.Nullable<System.DateTime> LastReportedBackupJobDateField;
        
        private System.Nullable<byte> LastReportedBackupJobStatusField;
        
        private System.Nullable<System.DateTime> LastReportedJobHistoryDateField;
        
        private string MachineNameField;
        
        private System.Nullable<int> OSArchitectureField;
        
        private string OSEditionField;
        
        private string OSNameField;
        
        private System.Nullable<int> OSPlatformIdField;
        
        private string OSServicePackField;
        
        private string OSVersionField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_agents> action_agentsField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_amazons3_devices> agent_amazons3_devicesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_ftp_devices> agent_ftp_devicesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_network_devices> agent_network_devicesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_notes> agent_notesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_policies> agent_policiesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_system_devices> agent_system_devicesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_xsp_devices> agent_xsp_devicesField;
        
        private ManagementServer.ManagementService.groups groupsField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.job_history> job_historyField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string BackupClientXSPAccount {
            get {
                return this.BackupClientXSPAccountField;
            }
            set {
                if ((object.ReferenceEquals(this.BackupClientXSPAccountField, value) != true)) {
                    this.BackupClientXSPAccountField = value;
                    this.RaisePropertyChanged("BackupClientXSPAccount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> OSArchitecture {
            get {
                return this.OSArchitectureField;
            }
            set {
                if ((this.OSArchitectureField.Equals(value) != true)) {
                    this.OSArchitectureField = value;
                    this.RaisePropertyChanged("OSArchitecture");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OSEdition {
            get {
                return this.OSEditionField;
            }
            set {
                if ((object.ReferenceEquals(this.OSEditionField, value) != true)) {
                    this.OSEditionField = value;
                    this.RaisePropertyChanged("OSEdition");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OSName {
            get {
                return this.OSNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OSNameField, value) != true)) {
                    this.OSNameField = value;
                    this.RaisePropertyChanged("OSName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> OSPlatformId {
            get {
                return this.OSPlatformIdField;
            }
            set {
                if ((this.OSPlatformIdField.Equals(value) != true)) {
                    this.OSPlatformIdField = value;
                    this.RaisePropertyChanged("OSPlatformId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OSServicePack {
            get {
                return this.OSServicePackField;
            }
            set {
                if ((object.ReferenceEquals(this.OSServicePackField, value) != true)) {
                    this.OSServicePackField = value;
                    this.RaisePropertyChanged("OSServicePack");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OSVersion {
            get {
                return this.OSVersionField;
            }
            set {
                if ((object.ReferenceEquals(this.OSVersionField, value) != true)) {
                    this.OSVersionField = value;
                    this.RaisePropertyChanged("OSVersion");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_agents> action_agents {
            get {
                return this.action_agentsField;
            }
            set {
                if ((object.ReferenceEquals(this.action_agentsField, value) != true)) {
                    this.action_agentsField = value;
                    this.RaisePropertyChanged("action_agents");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_amazons3_devices> agent_amazons3_devices {
            get {
                return this.agent_amazons3_devicesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_amazons3_devicesField, value) != true)) {
                    this.agent_amazons3_devicesField = value;
                    this.RaisePropertyChanged("agent_amazons3_devices");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_ftp_devices> agent_ftp_devices {
            get {
                return this.agent_ftp_devicesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_ftp_devicesField, value) != true)) {
                    this.agent_ftp_devicesField = value;
                    this.RaisePropertyChanged("agent_ftp_devices");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_network_devices> agent_network_devices {
            get {
                return this.agent_network_devicesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_network_devicesField, value) != true)) {
                    this.agent_network_devicesField = value;
                    this.RaisePropertyChanged("agent_network_devices");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_notes> agent_notes {
            get {
                return this.agent_notesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_notesField, value) != true)) {
                    this.agent_notesField = value;
                    this.RaisePropertyChanged("agent_notes");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_policies> agent_policies {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_system_devices> agent_system_devices {
            get {
                return this.agent_system_devicesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_system_devicesField, value) != true)) {
                    this.agent_system_devicesField = value;
                    this.RaisePropertyChanged("agent_system_devices");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agent_xsp_devices> agent_xsp_devices {
            get {
                return this.agent_xsp_devicesField;
            }
            set {
                if ((object.ReferenceEquals(this.agent_xsp_devicesField, value) != true)) {
                    this.agent_xsp_devicesField = value;
                    this.RaisePropertyChanged("agent_xsp_devices");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.groups groups {
            get {
                return this.groupsField;
            }
            set {
                if ((object.ReferenceEquals(this.groupsField, value) != true)) {
                    this.groupsField = value;
                    this.RaisePropertyChanged("groups");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.job_history> job_history {
            get {
                return this.job_historyField;
            }
            set {
                if ((object.ReferenceEquals(this.job_historyField, value) != true)) {
                    this.job_historyField = value;
                    this.RaisePropertyChanged("job_history");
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
    
    /// <summary>
    /// There are no comments for "{http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities}groups" element in the schema.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="groups", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities")]
    public class groups : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string DescriptionField;
        
        private long GroupIdField;
        
        private string GroupNameField;
        
        private long ParentGroupIdField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_groups> action_groupsField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agents> agentsField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.dashboard_configuration_groups> dashboard_configuration_groupsField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.group_notes> group_notesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.group_policies> group_policiesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.users> usersField;
        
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
        public long ParentGroupId {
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
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_groups> action_groups {
            get {
                return this.action_groupsField;
            }
            set {
                if ((object.ReferenceEquals(this.action_groupsField, value) != true)) {
                    this.action_groupsField = value;
                    this.RaisePropertyChanged("action_groups");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.agents> agents {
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
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.dashboard_configuration_groups> dashboard_configuration_groups {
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
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.group_notes> group_notes {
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
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.group_policies> group_policies {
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
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.users> users {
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
    
    /// <summary>
    /// There are no comments for "{http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities}action_agents" element in the schema.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="action_agents", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities")]
    public class action_agents : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long ActionAgentIdField;
        
        private long ActionIdField;
        
        private long AgentIdField;
        
        private ManagementServer.ManagementService.actions actionsField;
        
        private ManagementServer.ManagementService.agents agentsField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ActionAgentId {
            get {
                return this.ActionAgentIdField;
            }
            set {
                if ((this.ActionAgentIdField.Equals(value) != true)) {
                    this.ActionAgentIdField = value;
                    this.RaisePropertyChanged("ActionAgentId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ActionId {
            get {
                return this.ActionIdField;
            }
            set {
                if ((this.ActionIdField.Equals(value) != true)) {
                    this.ActionIdField = value;
                    this.RaisePropertyChanged("ActionId");
                }
            }
        }
        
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
        public ManagementServer.ManagementService.actions actions {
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
        public ManagementServer.ManagementService.agents agents {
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// There are no comments for "{http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities}actions" element in the schema.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="actions", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.DataEntities")]
    public class actions : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long ActionIdField;
        
        private long ActionTypeIdField;
        
        private string BodyField;
        
        private long CreatedByField;
        
        private System.DateTime CreatedDateField;
        
        private System.DateTime LastRunDateTimeField;
        
        private long ModifiedByField;
        
        private System.DateTime ModifiedDateField;
        
        private System.Nullable<long> NotificationDayOfTheMonthIdField;
        
        private System.Nullable<long> NotificationDayOfTheWeekIdField;
        
        private long NotificationIntervalTypeIdField;
        
        private System.Nullable<System.DateTime> NotificationTimeField;
        
        private string RecipientToField;
        
        private string SubjectField;
        
        private long UserIdField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_agents> action_agentsField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_groups> action_groupsField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_job_statuses> action_job_statusesField;
        
        private ManagementServer.ManagementService.action_types action_typesField;
        
        private ManagementServer.ManagementService.days_of_the_month days_of_the_monthField;
        
        private ManagementServer.ManagementService.days_of_the_week days_of_the_weekField;
        
        private ManagementServer.ManagementService.notification_interval_types notification_interval_typesField;
        
        private System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.notifications> notificationsField;
        
        private ManagementServer.ManagementService.users usersField;
        
        private ManagementServer.ManagementService.users users1Field;
        
        private ManagementServer.ManagementService.users users2Field;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ActionId {
            get {
                return this.ActionIdField;
            }
            set {
                if ((this.ActionIdField.Equals(value) != true)) {
                    this.ActionIdField = value;
                    this.RaisePropertyChanged("ActionId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ActionTypeId {
            get {
                return this.ActionTypeIdField;
            }
            set {
                if ((this.ActionTypeIdField.Equals(value) != true)) {
                    this.ActionTypeIdField = value;
                    this.RaisePropertyChanged("ActionTypeId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Body {
            get {
                return this.BodyField;
            }
            set {
                if ((object.ReferenceEquals(this.BodyField, value) != true)) {
                    this.BodyField = value;
                    this.RaisePropertyChanged("Body");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long CreatedBy {
            get {
                return this.CreatedByField;
            }
            set {
                if ((this.CreatedByField.Equals(value) != true)) {
                    this.CreatedByField = value;
                    this.RaisePropertyChanged("CreatedBy");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreatedDate {
            get {
                return this.CreatedDateField;
            }
            set {
                if ((this.CreatedDateField.Equals(value) != true)) {
                    this.CreatedDateField = value;
                    this.RaisePropertyChanged("CreatedDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastRunDateTime {
            get {
                return this.LastRunDateTimeField;
            }
            set {
                if ((this.LastRunDateTimeField.Equals(value) != true)) {
                    this.LastRunDateTimeField = value;
                    this.RaisePropertyChanged("LastRunDateTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ModifiedBy {
            get {
                return this.ModifiedByField;
            }
            set {
                if ((this.ModifiedByField.Equals(value) != true)) {
                    this.ModifiedByField = value;
                    this.RaisePropertyChanged("ModifiedBy");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ModifiedDate {
            get {
                return this.ModifiedDateField;
            }
            set {
                if ((this.ModifiedDateField.Equals(value) != true)) {
                    this.ModifiedDateField = value;
                    this.RaisePropertyChanged("ModifiedDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> NotificationDayOfTheMonthId {
            get {
                return this.NotificationDayOfTheMonthIdField;
            }
            set {
                if ((this.NotificationDayOfTheMonthIdField.Equals(value) != true)) {
                    this.NotificationDayOfTheMonthIdField = value;
                    this.RaisePropertyChanged("NotificationDayOfTheMonthId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> NotificationDayOfTheWeekId {
            get {
                return this.NotificationDayOfTheWeekIdField;
            }
            set {
                if ((this.NotificationDayOfTheWeekIdField.Equals(value) != true)) {
                    this.NotificationDayOfTheWeekIdField = value;
                    this.RaisePropertyChanged("NotificationDayOfTheWeekId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long NotificationIntervalTypeId {
            get {
                return this.NotificationIntervalTypeIdField;
            }
            set {
                if ((this.NotificationIntervalTypeIdField.Equals(value) != true)) {
                    this.NotificationIntervalTypeIdField = value;
                    this.RaisePropertyChanged("NotificationIntervalTypeId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> NotificationTime {
            get {
                return this.NotificationTimeField;
            }
            set {
                if ((this.NotificationTimeField.Equals(value) != true)) {
                    this.NotificationTimeField = value;
                    this.RaisePropertyChanged("NotificationTime");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RecipientTo {
            get {
                return this.RecipientToField;
            }
            set {
                if ((object.ReferenceEquals(this.RecipientToField, value) != true)) {
                    this.RecipientToField = value;
                    this.RaisePropertyChanged("RecipientTo");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Subject {
            get {
                return this.SubjectField;
            }
            set {
                if ((object.ReferenceEquals(this.SubjectField, value) != true)) {
                    this.SubjectField = value;
                    this.RaisePropertyChanged("Subject");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long UserId {
            get {
                return this.UserIdField;
            }
            set {
                if ((this.UserIdField.Equals(value) != true)) {
                    this.UserIdField = value;
                    this.RaisePropertyChanged("UserId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_agents> action_agents {
            get {
                return this.action_agentsField;
            }
            set {
                if ((object.ReferenceEquals(this.action_agentsField, value) != true)) {
                    this.action_agentsField = value;
                    this.RaisePropertyChanged("action_agents");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_groups> action_groups {
            get {
                return this.action_groupsField;
            }
            set {
                if ((object.ReferenceEquals(this.action_groupsField, value) != true)) {
                    this.action_groupsField = value;
                    this.RaisePropertyChanged("action_groups");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.action_job_statuses> action_job_statuses {
            get {
                return this.action_job_statusesField;
            }
            set {
                if ((object.ReferenceEquals(this.action_job_statusesField, value) != true)) {
                    this.action_job_statusesField = value;
                    this.RaisePropertyChanged("action_job_statuses");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.action_types action_types {
            get {
                return this.action_typesField;
            }
            set {
                if ((object.ReferenceEquals(this.action_typesField, value) != true)) {
                    this.action_typesField = value;
                    this.RaisePropertyChanged("action_types");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.days_of_the_month days_of_the_month {
            get {
                return this.days_of_the_monthField;
            }
            set {
                if ((object.ReferenceEquals(this.days_of_the_monthField, value) != true)) {
                    this.days_of_the_monthField = value;
                    this.RaisePropertyChanged("days_of_the_month");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.days_of_the_week days_of_the_week {
            get {
                return this.days_of_the_weekField;
            }
            set {
                if ((object.ReferenceEquals(this.days_of_the_weekField, value) != true)) {
                    this.days_of_the_weekField = value;
                    this.RaisePropertyChanged("days_of_the_week");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.notification_interval_types notification_interval_types {
            get {
                return this.notification_interval_typesField;
            }
            set {
                if ((object.ReferenceEquals(this.notification_interval_typesField, value) != true)) {
                    this.notification_interval_typesField = value;
                    this.RaisePropertyChanged("notification_interval_types");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<ManagementServer.ManagementService.notifications> notifications {
            get {
                return this.notificationsField;
            }
            set {
                if ((object.ReferenceEquals(this.notificationsField, value) != true)) {
                    this.notificationsField = value;
                    this.RaisePropertyChanged("notifications");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.users users {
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.users users1 {
            get {
                return this.users1Field;
            }
            set {
                if ((object.ReferenceEquals(this.users1Field, value) != true)) {
                    this.users1Field = value;
                    this.RaisePropertyChanged("users1");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.ManagementService.users users2 {
            get {
                return this.users2Field;
            }
            set {
                if ((object.ReferenceEquals(this.users2Field, value) != true)) {
                    this.users2Field = value;
                    this.RaisePropertyChanged("users2");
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
