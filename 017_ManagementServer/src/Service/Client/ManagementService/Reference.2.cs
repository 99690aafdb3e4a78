/*
 * Defines the data-contract classes that the client side of the management service uses to carry
 * job log entries, job log types, groups, roles and users over WCF. Each class keeps private
 * backing fields behind DataMember properties, so DataContractSerializer reads and writes the
 * properties. The wire names come from DataContractAttribute, not from the class names, which is
 * why Group1, Role1 and User1 travel as Group, Role and User. Each property setter stores a value
 * only when it differs from the current one, then calls that class's RaisePropertyChanged, which
 * passes the property name to any PropertyChanged subscribers. ExtensionData keeps incoming
 * members the serializer could not map, so they can be written back on the next send. job_log and
 * job_log_types hold object references to each other, while User1 holds RoleId and GroupIdList
 * only as numbers.
 */
namespace ManagementServer.Service.Client.ManagementService {

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="job_log", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    [global::System.SerializableAttribute()]
    public partial class job_log : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Holds XML members the serializer read but could not map to any DataMember, so they
        /// survive a read, modify and send round trip. NonSerialized keeps it out of the
        /// [Serializable] formatter path, which sees only the fields below.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// OptionalField matters only for formatter-based serialization through [Serializable]: a
        /// stream that lacks this field deserializes with 0 instead of throwing.
        /// DataContractSerializer ignores the attribute and works from the DataMember properties
        /// instead.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long JobIdField;
        
        /// <summary>
        /// Neither the getter nor the setter copies the array. A caller that edits the array it got
        /// from JobLog changes this object's data, and no PropertyChanged is raised.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] JobLogField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int JobTypeIdField;
        
        /// <summary>
        /// Null when nothing was assigned or when the element was absent on deserialization,
        /// because DataMember leaves IsRequired false and a missing member keeps its default.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private ManagementServer.Service.Client.ManagementService.job_history job_historyField;
        
        /// <summary>
        /// job_log_types.job_log can list this same instance, and neither contract sets
        /// IsReference. With default serializer settings, a graph in which a log and its type each
        /// point at the other is rejected as a cycle, so at most one direction can be filled in an
        /// object that is about to be serialized.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private ManagementServer.Service.Client.ManagementService.job_log_types job_log_typesField;
        
        /// <summary>
        /// Required by IExtensibleDataObject. Browsable(false) hides it from property grids. Unlike
        /// the DataMember properties, its setter raises no PropertyChanged, so replacing it is
        /// never reported to subscribers.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// No DataMember here sets Order, so DataContractSerializer writes the members in ordinal
        /// name order: JobId, JobLog, JobTypeId, job_history, job_log_types, with uppercase sorting
        /// before lowercase. Renaming a property changes both its element name and possibly its
        /// position. Elements that arrive out of that order are not mapped on read.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long JobId {
            get {
                return this.JobIdField;
            }
            set {
                // long.Equals compares by value. Setting 5 over 0 notifies, and setting 5 again
                // right after is silent.
                if ((this.JobIdField.Equals(value) != true)) {
                    this.JobIdField = value;
                    this.RaisePropertyChanged("JobId");
                }
            }
        }
        
        /// <summary>
        /// DataContractSerializer writes a byte[] as one base64 text element rather than one
        /// element per byte. A null array goes out as a nil element.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] JobLog {
            get {
                return this.JobLogField;
            }
            set {
                // This is an identity check, not a content check. A new array holding the same
                // bytes still notifies, while editing the current array in place and assigning it
                // back does not.
                if ((object.ReferenceEquals(this.JobLogField, value) != true)) {
                    this.JobLogField = value;
                    this.RaisePropertyChanged("JobLog");
                }
            }
        }
        
        /// <summary>
        /// Stored separately from job_log_types.JobTypeId. Neither setter updates the other, so
        /// after a change on one side the two can hold different numbers.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int JobTypeId {
            get {
                return this.JobTypeIdField;
            }
            set {
                if ((this.JobTypeIdField.Equals(value) != true)) {
                    this.JobTypeIdField = value;
                    this.RaisePropertyChanged("JobTypeId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.Service.Client.ManagementService.job_history job_history {
            get {
                return this.job_historyField;
            }
            set {
                // Any different instance notifies, even one with equal contents. Assigning null
                // over null is silent because ReferenceEquals(null, null) is true.
                if ((object.ReferenceEquals(this.job_historyField, value) != true)) {
                    this.job_historyField = value;
                    this.RaisePropertyChanged("job_history");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.Service.Client.ManagementService.job_log_types job_log_types {
            get {
                return this.job_log_typesField;
            }
            set {
                // Replacing the type object does not remove this log from the old type's job_log
                // array or add it to the new one. Callers who keep both sides must update the
                // array themselves.
                if ((object.ReferenceEquals(this.job_log_typesField, value) != true)) {
                    this.job_log_typesField = value;
                    this.RaisePropertyChanged("job_log_types");
                }
            }
        }
        
        /// <summary>
        /// Every DataMember setter in this class raises this after writing the field, so a handler
        /// that reads the property back sees the new value.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// The single notification path for this class's setters. Because it is protected, a
        /// derived class can also report changes, including ones under names this class does not
        /// define.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName) {
            // The delegate is copied first. If another thread removes the last handler between the
            // null check and the call, the local copy still holds the old invocation list, so the
            // call cannot hit a null delegate.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Handlers run synchronously on the setter's thread. If a handler throws, the
                // exception leaves the setter, but the field has already been changed.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="job_log_types", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Database.Model")]
    [global::System.SerializableAttribute()]
    public partial class job_log_types : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Defaults to 0 when absent, as with the other value-type fields. An id sent as 0 cannot
        /// be told apart from a missing one.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int JobTypeIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string JobTypeNameField;
        
        /// <summary>
        /// Logs of this type, held by reference. Filling this array while each listed log's
        /// job_log_types points back here forms the cycle that default serializer settings reject.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private ManagementServer.Service.Client.ManagementService.job_log[] job_logField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Wire order for this contract is JobTypeId, JobTypeName, job_log, which is the ordinal
        /// sort of the member names with lowercase last.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int JobTypeId {
            get {
                return this.JobTypeIdField;
            }
            set {
                // A change here is not pushed into the JobTypeId of the logs in job_log. Each log
                // keeps its own number.
                if ((this.JobTypeIdField.Equals(value) != true)) {
                    this.JobTypeIdField = value;
                    this.RaisePropertyChanged("JobTypeId");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string JobTypeName {
            get {
                return this.JobTypeNameField;
            }
            set {
                // Strings are compared by reference here. Assigning an equal string built
                // separately, such as the result of a concatenation, still raises PropertyChanged,
                // and only reassigning the same instance is silent.
                if ((object.ReferenceEquals(this.JobTypeNameField, value) != true)) {
                    this.JobTypeNameField = value;
                    this.RaisePropertyChanged("JobTypeName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ManagementServer.Service.Client.ManagementService.job_log[] job_log {
            get {
                return this.job_logField;
            }
            set {
                // An empty array and null are different values here. Replacing null with new
                // job_log[0] notifies, and the empty array serializes as an empty element rather
                // than a nil one.
                if ((object.ReferenceEquals(this.job_logField, value) != true)) {
                    this.job_logField = value;
                    this.RaisePropertyChanged("job_log");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // A null check on the copied delegate means that setting a property with no
            // subscribers simply updates the field and returns.
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Group", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [global::System.SerializableAttribute()]
    public partial class Group1 : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Group1 maps to the contract name Group in the BLL namespace. The C# class name can
        /// change without affecting the wire format, but the DataContract Name and Namespace must
        /// match the sender for elements to be mapped.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Sent as a plain value. Nothing in this class derives CanAccess or CanAccessParent from
        /// ParentGroupId or from each other, so each flag holds whatever the sender put there.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CanAccessField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CanAccessParentField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        /// <summary>
        /// Left at 0 when the element is missing, because IsRequired stays false. A real id of 0
        /// looks the same as a missing one.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long GroupIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GroupNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LatestNoteField;
        
        /// <summary>
        /// Nullable, so the sender can omit a value. Null is written as a nil element and read back
        /// as null rather than 0.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<long> ParentGroupIdField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanAccess {
            get {
                return this.CanAccessField;
            }
            set {
                // bool.Equals means assigning true over true is silent, and only a real flip from
                // false to true or back notifies.
                if ((this.CanAccessField.Equals(value) != true)) {
                    this.CanAccessField = value;
                    this.RaisePropertyChanged("CanAccess");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanAccessParent {
            get {
                return this.CanAccessParentField;
            }
            set {
                if ((this.CanAccessParentField.Equals(value) != true)) {
                    this.CanAccessParentField = value;
                    this.RaisePropertyChanged("CanAccessParent");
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
        
        /// <summary>
        /// Wire order for Group is CanAccess, CanAccessParent, Description, GroupId, GroupName,
        /// LatestNote, ParentGroupId, the ordinal sort of the member names.
        /// </summary>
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
        public string LatestNote {
            get {
                return this.LatestNoteField;
            }
            set {
                // Like Description and GroupName, this is compared by reference, so an equal but
                // separately created string still raises PropertyChanged.
                if ((object.ReferenceEquals(this.LatestNoteField, value) != true)) {
                    this.LatestNoteField = value;
                    this.RaisePropertyChanged("LatestNote");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> ParentGroupId {
            get {
                return this.ParentGroupIdField;
            }
            set {
                // Nullable<long>.Equals treats two nulls as equal and null versus any value as
                // different. Setting null over null is silent, while setting 7 over null or null
                // over 7 notifies.
                if ((this.ParentGroupIdField.Equals(value) != true)) {
                    this.ParentGroupIdField = value;
                    this.RaisePropertyChanged("ParentGroupId");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Subscribers get this instance as the sender and the property name as a string that
            // matches the property spelling exactly, so a rename must also update the literal in
            // that setter.
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="Role", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [global::System.SerializableAttribute()]
    public partial class Role1 : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Role1 maps to the contract name Role. Apart from RoleId, RoleName, Description,
        /// CreationDate and LastModified, every member is a bool flag. Nothing here ties flags
        /// together, so a role with EditUsers true and ViewUsers false is accepted as it is.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AccessAllGroupsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CreateRestoreJobsField;
        
        /// <summary>
        /// A non-nullable DateTime. When the element is missing, the value stays DateTime.MinValue
        /// rather than becoming null.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime CreationDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditAgentsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditAlertsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditBackupJobsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditCloudStorageAccountsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditDashboardField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditGroupsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditReportsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditRolesField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditSettingsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditStorageServersField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EditUsersField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastModifiedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long RoleIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoleNameField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StartBackupJobsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StopJobsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewAgentsAndGroupsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewAlertsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewBackupJobsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewBackupLogsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewCloudStorageAccountsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewDashboardField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewJobHistoryField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewReportsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewRolesField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewSettingsField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewStorageServersField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ViewUsersField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// A plain flag. This class never checks it against Group1.CanAccess or any group list, and
        /// it only carries the value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreationDate {
            get {
                return this.CreationDateField;
            }
            set {
                // DateTime.Equals compares ticks and ignores Kind. Replacing a Local value with a
                // Utc value of the same ticks raises no PropertyChanged, even though the two can
                // name different instants.
                if ((this.CreationDateField.Equals(value) != true)) {
                    this.CreationDateField = value;
                    this.RaisePropertyChanged("CreationDate");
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
        
        /// <summary>
        /// With no Order set, the flags serialize in ordinal name order. The Edit members go out
        /// between Description and LastModified, and the View members come last after StopJobs.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditCloudStorageAccounts {
            get {
                return this.EditCloudStorageAccountsField;
            }
            set {
                if ((this.EditCloudStorageAccountsField.Equals(value) != true)) {
                    this.EditCloudStorageAccountsField = value;
                    this.RaisePropertyChanged("EditCloudStorageAccounts");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditStorageServers {
            get {
                return this.EditStorageServersField;
            }
            set {
                if ((this.EditStorageServersField.Equals(value) != true)) {
                    this.EditStorageServersField = value;
                    this.RaisePropertyChanged("EditStorageServers");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                // Nothing else in this class writes this field. Changing EditRoles or any other
                // member leaves LastModified as it was unless the caller sets it.
                if ((this.LastModifiedField.Equals(value) != true)) {
                    this.LastModifiedField = value;
                    this.RaisePropertyChanged("LastModified");
                }
            }
        }
        
        /// <summary>
        /// RoleId is a plain long. User1.RoleId has the same type but is not an object link, so
        /// matching a user to a role means comparing the two numbers.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string RoleName {
            get {
                return this.RoleNameField;
            }
            set {
                // A new string instance with the same text still notifies, because the check is
                // ReferenceEquals and not string equality.
                if ((object.ReferenceEquals(this.RoleNameField, value) != true)) {
                    this.RoleNameField = value;
                    this.RaisePropertyChanged("RoleName");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartBackupJobs {
            get {
                return this.StartBackupJobsField;
            }
            set {
                // StartBackupJobs and StopJobs are independent flags. Setting one does not change
                // the other.
                if ((this.StartBackupJobsField.Equals(value) != true)) {
                    this.StartBackupJobsField = value;
                    this.RaisePropertyChanged("StartBackupJobs");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewCloudStorageAccounts {
            get {
                return this.ViewCloudStorageAccountsField;
            }
            set {
                if ((this.ViewCloudStorageAccountsField.Equals(value) != true)) {
                    this.ViewCloudStorageAccountsField = value;
                    this.RaisePropertyChanged("ViewCloudStorageAccounts");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewStorageServers {
            get {
                return this.ViewStorageServersField;
            }
            set {
                if ((this.ViewStorageServersField.Equals(value) != true)) {
                    this.ViewStorageServersField = value;
                    this.RaisePropertyChanged("ViewStorageServers");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ViewUsers {
            get {
                return this.ViewUsersField;
            }
            set {
                // This is the last flag in both declaration order and wire order, since
                // "ViewUsers" sorts after every other member name of Role.
                if ((this.ViewUsersField.Equals(value) != true)) {
                    this.ViewUsersField = value;
                    this.RaisePropertyChanged("ViewUsers");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // Notification follows the same rule as every setter above: it fires only when the
            // stored value actually changes, one event per changed property.
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="User", Namespace="http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    [global::System.SerializableAttribute()]
    public partial class User1 : object, global::System.Runtime.Serialization.IExtensibleDataObject, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// User1 maps to the contract name User. Its account state, such as lockout flags, counters
        /// and timestamps, is carried as plain values, and no setter here changes one member in
        /// response to another.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Any int is accepted, including zero or negative values. Setters in this class check only
        /// for equality with the current value and never check ranges.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int AlertRangeDaysField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime CreationDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailAddressField;
        
        /// <summary>
        /// Independent of IsLockedOut. A user can be sent with Enabled true and IsLockedOut true,
        /// and this class keeps both values as given.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool EnabledField;
        
        /// <summary>
        /// This class never increments or resets the counter. It changes only when a caller assigns
        /// it or when a value is deserialized.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FailedPasswordAttemptCountField;
        
        /// <summary>
        /// Ids held as a raw array with no de-duplication. For example, { 3, 3 } is stored and sent
        /// with both entries.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long[] GroupIdListField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsLockedOutField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastActivityDateField;
        
        /// <summary>
        /// These four timestamps are nullable, so a missing value stays null. CreationDate and
        /// LastActivityDate are not nullable and fall back to DateTime.MinValue instead.
        /// </summary>
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<System.DateTime> LastLockedOutDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<System.DateTime> LastLoginDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<System.DateTime> LastModifiedField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private global::System.Nullable<System.DateTime> LastPasswordChangedDateField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long RoleIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private long UserIdField;
        
        [global::System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AlertRangeDays {
            get {
                return this.AlertRangeDaysField;
            }
            set {
                // int.Equals compares by value. Assigning 30 over 30 is silent, and 31 over 30
                // notifies.
                if ((this.AlertRangeDaysField.Equals(value) != true)) {
                    this.AlertRangeDaysField = value;
                    this.RaisePropertyChanged("AlertRangeDays");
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
        public string EmailAddress {
            get {
                return this.EmailAddressField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailAddressField, value) != true)) {
                    this.EmailAddressField = value;
                    this.RaisePropertyChanged("EmailAddress");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Enabled {
            get {
                return this.EnabledField;
            }
            set {
                if ((this.EnabledField.Equals(value) != true)) {
                    this.EnabledField = value;
                    this.RaisePropertyChanged("Enabled");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int FailedPasswordAttemptCount {
            get {
                return this.FailedPasswordAttemptCountField;
            }
            set {
                if ((this.FailedPasswordAttemptCountField.Equals(value) != true)) {
                    this.FailedPasswordAttemptCountField = value;
                    this.RaisePropertyChanged("FailedPasswordAttemptCount");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long[] GroupIdList {
            get {
                return this.GroupIdListField;
            }
            set {
                // Identity comparison again. Writing a new id into the current array does not
                // notify, but assigning a fresh array with identical ids does.
                if ((object.ReferenceEquals(this.GroupIdListField, value) != true)) {
                    this.GroupIdListField = value;
                    this.RaisePropertyChanged("GroupIdList");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsLockedOut {
            get {
                return this.IsLockedOutField;
            }
            set {
                // IsLockedOut and LastLockedOutDate are set separately. Setting this flag does not
                // stamp or clear the date.
                if ((this.IsLockedOutField.Equals(value) != true)) {
                    this.IsLockedOutField = value;
                    this.RaisePropertyChanged("IsLockedOut");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastActivityDate {
            get {
                return this.LastActivityDateField;
            }
            set {
                // Non-nullable. If the sender omits it, the value reads back as DateTime.MinValue,
                // so a minimum date here cannot be told apart from an absent one.
                if ((this.LastActivityDateField.Equals(value) != true)) {
                    this.LastActivityDateField = value;
                    this.RaisePropertyChanged("LastActivityDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<System.DateTime> LastLockedOutDate {
            get {
                return this.LastLockedOutDateField;
            }
            set {
                // Nullable<DateTime>.Equals compares the wrapped DateTime by ticks when both have
                // values. Two values with the same ticks but different Kind count as equal and do
                // not notify.
                if ((this.LastLockedOutDateField.Equals(value) != true)) {
                    this.LastLockedOutDateField = value;
                    this.RaisePropertyChanged("LastLockedOutDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<System.DateTime> LastLoginDate {
            get {
                return this.LastLoginDateField;
            }
            set {
                if ((this.LastLoginDateField.Equals(value) != true)) {
                    this.LastLoginDateField = value;
                    this.RaisePropertyChanged("LastLoginDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<System.DateTime> LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                // Unlike Role1.LastModified, which is a plain DateTime, this one is nullable. An
                // unset value therefore serializes as a nil element rather than as the minimum
                // date.
                if ((this.LastModifiedField.Equals(value) != true)) {
                    this.LastModifiedField = value;
                    this.RaisePropertyChanged("LastModified");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<System.DateTime> LastPasswordChangedDate {
            get {
                return this.LastPasswordChangedDateField;
            }
            set {
                if ((this.LastPasswordChangedDateField.Equals(value) != true)) {
                    this.LastPasswordChangedDateField = value;
                    this.RaisePropertyChanged("LastPasswordChangedDate");
                }
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long RoleId {
            get {
                return this.RoleIdField;
            }
            set {
                // Holds only a number, and User1 never checks it against any Role1 instance.
                if ((this.RoleIdField.Equals(value) != true)) {
                    this.RoleIdField = value;
                    this.RaisePropertyChanged("RoleId");
                }
            }
        }
        
        /// <summary>
        /// Wire order for User ends with RoleId, UserId, UserName, because "UserId" sorts before
        /// "UserName" ordinally ('I' before 'N').
        /// </summary>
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
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                // Compared by reference, like every string member in these classes. Two separately
                // built strings with the same text still raise a notification.
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            // If the copied delegate is null, no event object is created, so setters on instances
            // without subscribers do no extra allocation.
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
