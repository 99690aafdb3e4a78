#pragma warning disable 1591

namespace ManagementServer.ManagementService {
    
    
    /// <summary>
    /// There are no comments for agent complex type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="agent", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class agent1 : object, System.ComponentModel.INotifyPropertyChanged {
        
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
        
        private System.Collections.Generic.IEnumerable<action> actionsField;
        
        private System.Collections.Generic.IEnumerable<agent_amazons3_devices> agent_amazons3_devicesField;
        
        private System.Collections.Generic.IEnumerable<agent_ftp_devices> agent_ftp_devicesField;
        
        private System.Collections.Generic.IEnumerable<agent_network_devices> agent_network_devicesField;
        
        private System.Collections.Generic.IEnumerable<agent_notes> agent_notesField;
        
        private System.Collections.Generic.IEnumerable<agent_policies> agent_policiesField;
        
        private System.Collections.Generic.IEnumerable<agent_system_devices> agent_system_devicesField;
        
        private System.Collections.Generic.IEnumerable<agent_xsp_devices> agent_xsp_devicesField;
        
        private group groupField;
        
        private System.Collections.Generic.IEnumerable<job_history> job_historyField;
        
        /// <summary>
        /// There are no comments for AgentGuid complex type member.
        /// </summary>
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

        /// <summary>
        /// There are no comments for AgentId complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for BackupClientLicense complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for BackupClientLicenseType complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for BackupClientOemId complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for BackupClientType complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for BackupClientVersionNumber complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for BackupClientXSPAccount complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for CreationDate complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for DeviceSettingsAreReadOnly complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for FriendlyName complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for GroupId complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for IPAddress complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for IsNsServiceAvailable complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for LastActivityDate complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for LastModified complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for LastReportedBackupJobDate complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for LastReportedBackupJobStatus complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for LastReportedJobHistoryDate complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for MachineName complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for OSArchitecture complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for OSEdition complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for OSName complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for OSPlatformId complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for OSServicePack complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for OSVersion complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for actions complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for agent_amazons3_devices complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent_amazons3_devices> agent_amazons3_devices {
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
        
        /// <summary>
        /// There are no comments for agent_ftp_devices complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent_ftp_devices> agent_ftp_devices {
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
        
        /// <summary>
        /// There are no comments for agent_network_devices complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent_network_devices> agent_network_devices {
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
        
        /// <summary>
        /// There are no comments for agent_notes complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent_notes> agent_notes {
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
        
        /// <summary>
        /// There are no comments for agent_policies complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent_policies> agent_policies {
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
        
        /// <summary>
        /// There are no comments for agent_system_devices complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent_system_devices> agent_system_devices {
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
        
        /// <summary>
        /// There are no comments for agent_xsp_devices complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<agent_xsp_devices> agent_xsp_devices {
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
        
        /// <summary>
        /// There are no comments for group complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public @group group {
            get {
                return this.groupField;
            }
            set {
                if ((object.ReferenceEquals(this.groupField, value) != true)) {
                    this.groupField = value;
                    this.RaisePropertyChanged("group");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for job_history complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.IEnumerable<job_history> job_history {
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
    /// There are no comments for agent_policy_device complex type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="agent_policy_device", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class agent_policy_device : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long AgentIdField;
        
        private string DevicePathField;
        
        private string MediaNameField;
        
        private long PolicyIdField;
        
        private string SessionNameField;
        
        private agent_policies agent_policiesField;
        
        /// <summary>
        /// There are no comments for AgentId complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for DevicePath complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DevicePath {
            get {
                return this.DevicePathField;
            }
            set {
                if ((object.ReferenceEquals(this.DevicePathField, value) != true)) {
                    this.DevicePathField = value;
                    this.RaisePropertyChanged("DevicePath");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for MediaName complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MediaName {
            get {
                return this.MediaNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MediaNameField, value) != true)) {
                    this.MediaNameField = value;
                    this.RaisePropertyChanged("MediaName");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for PolicyId complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for SessionName complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionName {
            get {
                return this.SessionNameField;
            }
            set {
                if ((object.ReferenceEquals(this.SessionNameField, value) != true)) {
                    this.SessionNameField = value;
                    this.RaisePropertyChanged("SessionName");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for agent_policies complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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

    /// <summary>
    /// There are no comments for agent_policy_schedule complex type.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="agent_policy_schedule", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class agent_policy_schedule : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long AgentIdField;
        
        private System.Nullable<byte> DayOfMonthField;
        
        private System.Nullable<byte> DaysOfWeekField;
        
        private System.DateTime FirstRunDateTimeField;
        
        private System.Nullable<int> IntervalDaysField;
        
        private System.Nullable<int> IntervalHoursField;
        
        private System.Nullable<int> IntervalMinutesField;
        
        private System.Nullable<int> IntervalMonthsField;
        
        private System.Nullable<int> IntervalSecondsField;
        
        private System.Nullable<int> IntervalWeeksField;
        
        private int MaximumRuntimeMinutesField;
        
        private long PolicyIdField;
        
        private bool RandomizeField;
        
        private System.Nullable<int> RandomizeRangeField;
        
        private byte ScheduleTypeField;
        
        private agent_policies agent_policiesField;
        
        /// <summary>
        /// There are no comments for AgentId complex type member.
        /// </summary>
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
        
        /// <summary>
        /// There are no comments for DayOfMonth complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> DayOfMonth {
            get {
                return this.DayOfMonthField;
            }
            set {
                if ((this.DayOfMonthField.Equals(value) != true)) {
                    this.DayOfMonthField = value;
                    this.RaisePropertyChanged("DayOfMonth");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for DaysOfWeek complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<byte> DaysOfWeek {
            get {
                return this.DaysOfWeekField;
            }
            set {
                if ((this.DaysOfWeekField.Equals(value) != true)) {
                    this.DaysOfWeekField = value;
                    this.RaisePropertyChanged("DaysOfWeek");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for FirstRunDateTime complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FirstRunDateTime {
            get {
                return this.FirstRunDateTimeField;
            }
            set {
                if ((this.FirstRunDateTimeField.Equals(value) != true)) {
                    this.FirstRunDateTimeField = value;
                    this.RaisePropertyChanged("FirstRunDateTime");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for IntervalDays complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> IntervalDays {
            get {
                return this.IntervalDaysField;
            }
            set {
                if ((this.IntervalDaysField.Equals(value) != true)) {
                    this.IntervalDaysField = value;
                    this.RaisePropertyChanged("IntervalDays");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for IntervalHours complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> IntervalHours {
            get {
                return this.IntervalHoursField;
            }
            set {
                if ((this.IntervalHoursField.Equals(value) != true)) {
                    this.IntervalHoursField = value;
                    this.RaisePropertyChanged("IntervalHours");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for IntervalMinutes complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> IntervalMinutes {
            get {
                return this.IntervalMinutesField;
            }
            set {
                if ((this.IntervalMinutesField.Equals(value) != true)) {
                    this.IntervalMinutesField = value;
                    this.RaisePropertyChanged("IntervalMinutes");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for IntervalMonths complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> IntervalMonths {
            get {
                return this.IntervalMonthsField;
            }
            set {
                if ((this.IntervalMonthsField.Equals(value) != true)) {
                    this.IntervalMonthsField = value;
                    this.RaisePropertyChanged("IntervalMonths");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for IntervalSeconds complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> IntervalSeconds {
            get {
                return this.IntervalSecondsField;
            }
            set {
                if ((this.IntervalSecondsField.Equals(value) != true)) {
                    this.IntervalSecondsField = value;
                    this.RaisePropertyChanged("IntervalSeconds");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for IntervalWeeks complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> IntervalWeeks {
            get {
                return this.IntervalWeeksField;
            }
            set {
                if ((this.IntervalWeeksField.Equals(value) != true)) {
                    this.IntervalWeeksField = value;
                    this.RaisePropertyChanged("IntervalWeeks");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for MaximumRuntimeMinutes complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaximumRuntimeMinutes {
            get {
                return this.MaximumRuntimeMinutesField;
            }
            set {
                if ((this.MaximumRuntimeMinutesField.Equals(value) != true)) {
                    this.MaximumRuntimeMinutesField = value;
                    this.RaisePropertyChanged("MaximumRuntimeMinutes");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for PolicyId complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        /// <summary>
        /// There are no comments for Randomize complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Randomize {
            get {
                return this.RandomizeField;
            }
            set {
                if ((this.RandomizeField.Equals(value) != true)) {
                    this.RandomizeField = value;
                    this.RaisePropertyChanged("Randomize");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for RandomizeRange complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> RandomizeRange {
            get {
                return this.RandomizeRangeField;
            }
            set {
                if ((this.RandomizeRangeField.Equals(value) != true)) {
                    this.RandomizeRangeField = value;
                    this.RaisePropertyChanged("RandomizeRange");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for ScheduleType complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte ScheduleType {
            get {
                return this.ScheduleTypeField;
            }
            set {
                if ((this.ScheduleTypeField.Equals(value) != true)) {
                    this.ScheduleTypeField = value;
                    this.RaisePropertyChanged("ScheduleType");
                }
            }
        }
        
        /// <summary>
        /// There are no comments for agent_policies complex type member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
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
}

#pragma warning restore 1591
