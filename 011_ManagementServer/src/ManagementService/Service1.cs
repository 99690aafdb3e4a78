namespace ManagementServer.ManagementService {
    using System.Runtime.Serialization;
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="role", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class role : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool AccessAllGroupsField;
        
        private bool CreateRestoreJobsField;
        
        private System.DateTime CreationDateField;
        
        private string DescriptionField;
        
        private bool EditAgentsField;
        
        private bool EditAlertsField;
        
        private bool EditBackupJobsField;
        
        private bool EditDashboardField;
        
        private bool EditGroupsField;
        
        private bool EditReportsField;
        
        private bool EditRolesField;
        
        private bool EditSettingsField;
        
        private bool EditUsersField;
        
        private System.DateTime LastModifiedField;
        
        private long RoleIdField;
        
        private string RoleNameField;
        
        private bool StartBackupJobsField;
        
        private bool StopJobsField;
        
        private bool ViewAgentsAndGroupsField;
        
        private bool ViewAlertsField;
        
        private bool ViewBackupJobsField;
        
        private bool ViewBackupLogsField;
        
        private bool ViewDashboardField;
        
        private bool ViewJobHistoryField;
        
        private bool ViewReportsField;
        
        private bool ViewRolesField;
        
        private bool ViewSettingsField;
        
        private bool ViewUsersField;
        
        private System.Collections.Generic.IEnumerable<user> usersField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AccessAllGroups {
            get {
                return this.AccessAllGroupsField;
            }
            set {
                if ((this.AccessAllGroupsField.Equals(value) != true)) {
                    this.AccessAllGroupsField = value;
                    this.RaisePropertyChanged("AccessAllGroups");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CreateRestoreJobs {
            get {
                return this.CreateRestoreJobsField;
            }
            set {
                if ((this.CreateRestoreJobsField.Equals(value) != true)) {
                    this.CreateRestoreJobsField = value;
                    this.RaisePropertyChanged("CreateRestoreJobs");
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditAgents {
            get {
                return this.EditAgentsField;
            }
            set {
                if ((this.EditAgentsField.Equals(value) != true)) {
                    this.EditAgentsField = value;
                    this.RaisePropertyChanged("EditAgents");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditAlerts {
            get {
                return this.EditAlertsField;
            }
            set {
                if ((this.EditAlertsField.Equals(value) != true)) {
                    this.EditAlertsField = value;
                    this.RaisePropertyChanged("EditAlerts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditBackupJobs {
            get {
                return this.EditBackupJobsField;
            }
            set {
                if ((this.EditBackupJobsField.Equals(value) != true)) {
                    this.EditBackupJobsField = value;
                    this.RaisePropertyChanged("EditBackupJobs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditDashboard {
            get {
                return this.EditDashboardField;
            }
            set {
                if ((this.EditDashboardField.Equals(value) != true)) {
                    this.EditDashboardField = value;
                    this.RaisePropertyChanged("EditDashboard");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditGroups {
            get {
                return this.EditGroupsField;
            }
            set {
                if ((this.EditGroupsField.Equals(value) != true)) {
                    this.EditGroupsField = value;
                    this.RaisePropertyChanged("EditGroups");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditReports {
            get {
                return this.EditReportsField;
            }
            set {
                if ((this.EditReportsField.Equals(value) != true)) {
                    this.EditReportsField = value;
                    this.RaisePropertyChanged("EditReports");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditRoles {
            get {
                return this.EditRolesField;
            }
            set {
                if ((this.EditRolesField.Equals(value) != true)) {
                    this.EditRolesField = value;
                    this.RaisePropertyChanged("EditRoles");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditSettings {
            get {
                return this.EditSettingsField;
            }
            set {
                if ((this.EditSettingsField.Equals(value) != true)) {
                    this.EditSettingsField = value;
                    this.RaisePropertyChanged("EditSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditUsers {
            get {
                return this.EditUsersField;
            }
            set {
                if ((this.EditUsersField.Equals(value) != true)) {
                    this.EditUsersField = value;
                    this.RaisePropertyChanged("EditUsers");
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
        public long RoleId {
            get {
                return this.RoleIdField;
            }
            set {
                if ((this.RoleIdField.Equals(value) != true)) {
                    this.RoleIdField = value;
                    this.RaisePropertyChanged("RoleId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RoleName {
            get {
                return this.RoleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.RoleNameField, value) != true)) {
                    this.RoleNameField = value;
                    this.RaisePropertyChanged("RoleName");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartBackupJobs {
            get {
                return this.StartBackupJobsField;
            }
            set {
                if ((this.StartBackupJobsField.Equals(value) != true)) {
                    this.StartBackupJobsField = value;
                    this.RaisePropertyChanged("StartBackupJobs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopJobs {
            get {
                return this.StopJobsField;
            }
            set {
                if ((this.StopJobsField.Equals(value) != true)) {
                    this.StopJobsField = value;
                    this.RaisePropertyChanged("StopJobs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewAgentsAndGroups {
            get {
                return this.ViewAgentsAndGroupsField;
            }
            set {
                if ((this.ViewAgentsAndGroupsField.Equals(value) != true)) {
                    this.ViewAgentsAndGroupsField = value;
                    this.RaisePropertyChanged("ViewAgentsAndGroups");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewAlerts {
            get {
                return this.ViewAlertsField;
            }
            set {
                if ((this.ViewAlertsField.Equals(value) != true)) {
                    this.ViewAlertsField = value;
                    this.RaisePropertyChanged("ViewAlerts");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewBackupJobs {
            get {
                return this.ViewBackupJobsField;
            }
            set {
                if ((this.ViewBackupJobsField.Equals(value) != true)) {
                    this.ViewBackupJobsField = value;
                    this.RaisePropertyChanged("ViewBackupJobs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewBackupLogs {
            get {
                return this.ViewBackupLogsField;
            }
            set {
                if ((this.ViewBackupLogsField.Equals(value) != true)) {
                    this.ViewBackupLogsField = value;
                    this.RaisePropertyChanged("ViewBackupLogs");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewDashboard {
            get {
                return this.ViewDashboardField;
            }
            set {
                if ((this.ViewDashboardField.Equals(value) != true)) {
                    this.ViewDashboardField = value;
                    this.RaisePropertyChanged("ViewDashboard");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewJobHistory {
            get {
                return this.ViewJobHistoryField;
            }
            set {
                if ((this.ViewJobHistoryField.Equals(value) != true)) {
                    this.ViewJobHistoryField = value;
                    this.RaisePropertyChanged("ViewJobHistory");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewReports {
            get {
                return this.ViewReportsField;
            }
            set {
                if ((this.ViewReportsField.Equals(value) != true)) {
                    this.ViewReportsField = value;
                    this.RaisePropertyChanged("ViewReports");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewRoles {
            get {
                return this.ViewRolesField;
            }
            set {
                if ((this.ViewRolesField.Equals(value) != true)) {
                    this.ViewRolesField = value;
                    this.RaisePropertyChanged("ViewRoles");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewSettings {
            get {
                return this.ViewSettingsField;
            }
            set {
                if ((this.ViewSettingsField.Equals(value) != true)) {
                    this.ViewSettingsField = value;
                    this.RaisePropertyChanged("ViewSettings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewUsers {
            get {
                return this.ViewUsersField;
            }
            set {
                if ((this.ViewUsersField.Equals(value) != true)) {
                    this.ViewUsersField = value;
                    this.RaisePropertyChanged("ViewUsers");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="general_configurations", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class general_configurations : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long GeneralConfigurationIdField;
        
        private long ModifiedByField;
        
        private System.DateTime ModifiedDateField;
        
        private byte TimeFormatField;
        
        private long UserIdField;
        
        private user userField;
        
        private user user1Field;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public long GeneralConfigurationId {
            get {
                return this.GeneralConfigurationIdField;
            }
            set {
                if ((this.GeneralConfigurationIdField.Equals(value) != true)) {
                    this.GeneralConfigurationIdField = value;
                    this.RaisePropertyChanged("GeneralConfigurationId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte TimeFormat {
            get {
                return this.TimeFormatField;
            }
            set {
                if ((this.TimeFormatField.Equals(value) != true)) {
                    this.TimeFormatField = value;
                    this.RaisePropertyChanged("TimeFormat");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public user user {
            get {
                return this.userField;
            }
            set {
                if ((object.ReferenceEquals(this.userField, value) != true)) {
                    this.userField = value;
                    this.RaisePropertyChanged("user");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public user user1 {
            get {
                return this.user1Field;
            }
            set {
                if ((object.ReferenceEquals(this.user1Field, value) != true)) {
                    this.user1Field = value;
                    this.RaisePropertyChanged("user1");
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
    [System.Runtime.Serialization.DataContractAttribute(Name="group_policy_device", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class group_policy_device : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string DevicePathField;
        
        private long GroupIdField;
        
        private string MediaNameField;
        
        private long PolicyIdField;
        
        private string SessionNameField;
        
        private group_policies group_policiesField;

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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public group_policies group_policies {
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
    [System.Runtime.Serialization.DataContractAttribute(Name="group_policy_schedule", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    public class group_policy_schedule : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<byte> DayOfMonthField;
        
        private System.Nullable<byte> DaysOfWeekField;
        
        private System.DateTime FirstRunDateTimeField;
        
        private long GroupIdField;
        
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
        
        private group_policies group_policiesField;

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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public group_policies group_policies {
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
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
