/*
 * Holds one user account of the backup server as a client-side entity, keyed by UserId in the
 * Users set. Each property is a plain field whose setter stores the value and then raises
 * PropertyChanged with the property's own name. A listener therefore hears of every assignment,
 * including one that writes the same value again. Foreign-key ids and the objects they point to
 * sit in separate fields, and nothing here keeps the two in step.
 */
using System.ComponentModel;
using Microsoft.OData.Client;

namespace ManagementServer.BackupServerClient.WebApplication.Models
{
    /// <summary>
    /// A backup account on the backup server. Password is only sent; the server keeps and returns HashedPassword.
    /// Setters raise PropertyChanged so a DataServiceCollection can track the changes.
    /// </summary>
    [Key("UserId")]
    [EntitySet("Users")]
    public partial class User : INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields carry no validation: the setters store any value they receive as
        /// given, including null strings, negative numbers and percentages above 100.
        /// </summary>
        private long _userId;
        private string _userName;
        private string _password;
        private string _hashedPassword;
        private string _accountStatus;
        private bool _enabled;
        private long _groupId;
        /// <summary>
        /// Kept apart from _groupId. Assigning Group leaves GroupId unchanged, and the reverse, so
        /// a caller that changes the group has to set both.
        /// </summary>
        private Group _group;
        private string _licenseStatus;
        private bool _masterKeyAccess;
        private short _numComputers;
        private bool _multCompAllowed;
        private bool _multStorageEnabled;
        private string _quotaSetting;
        private int _quotaMegs;
        private short _nearQuotaPercent;
        private string _nearQuotaAction;
        private string _atQuotaAction;
        private short _overQuotaPercent;
        private string _overQuotaAction;
        private short _prevRestoreWindowLen;
        private string _prevRestoreWindowType;
        private long _primaryStorageId;
        /// <summary>
        /// Kept apart from _primaryStorageId in the same way as _group and _groupId. Assigning one
        /// leaves the other as it was.
        /// </summary>
        private Storage _storage;
        private string _userDataDir;
        private long _usedDiskBytes;
        /// <summary>
        /// Nullable, so null means no date is held. The value-type fields above instead default to
        /// 0 or false on a new instance.
        /// </summary>
        private global::System.DateTimeOffset? _lastBackupDate;
        private global::System.DateTimeOffset? _terminationDate;

        /// <summary>
        /// Raised by OnPropertyChanged only after the setter has stored its value, so a handler
        /// that reads the property sees the new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public long UserId
        {
            get { return _userId; }
            // The string passed to OnPropertyChanged must match the property name exactly, because
            // listeners identify the changed property by that name. A misspelled string would
            // report a change to a property that does not exist.
            set { _userId = value; OnPropertyChanged("UserId"); }
        }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value; OnPropertyChanged("UserName"); }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; OnPropertyChanged("Password"); }
        }

        public string HashedPassword
        {
            get { return _hashedPassword; }
            set { _hashedPassword = value; OnPropertyChanged("HashedPassword"); }
        }

        public string AccountStatus
        {
            get { return _accountStatus; }
            set { _accountStatus = value; OnPropertyChanged("AccountStatus"); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; OnPropertyChanged("Enabled"); }
        }

        public long GroupId
        {
            get { return _groupId; }
            set { _groupId = value; OnPropertyChanged("GroupId"); }
        }

        public Group Group
        {
            get { return _group; }
            set { _group = value; OnPropertyChanged("Group"); }
        }

        public string LicenseStatus
        {
            get { return _licenseStatus; }
            set { _licenseStatus = value; OnPropertyChanged("LicenseStatus"); }
        }

        public bool MasterKeyAccess
        {
            get { return _masterKeyAccess; }
            set { _masterKeyAccess = value; OnPropertyChanged("MasterKeyAccess"); }
        }

        public short NumComputers
        {
            get { return _numComputers; }
            set { _numComputers = value; OnPropertyChanged("NumComputers"); }
        }

        public bool MultCompAllowed
        {
            get { return _multCompAllowed; }
            set { _multCompAllowed = value; OnPropertyChanged("MultCompAllowed"); }
        }

        public bool MultStorageEnabled
        {
            get { return _multStorageEnabled; }
            set { _multStorageEnabled = value; OnPropertyChanged("MultStorageEnabled"); }
        }

        public string QuotaSetting
        {
            get { return _quotaSetting; }
            set { _quotaSetting = value; OnPropertyChanged("QuotaSetting"); }
        }

        public int QuotaMegs
        {
            get { return _quotaMegs; }
            set { _quotaMegs = value; OnPropertyChanged("QuotaMegs"); }
        }

        /// <summary>
        /// Any short value is stored. Its relation to OverQuotaPercent is not checked in this
        /// class.
        /// </summary>
        public short NearQuotaPercent
        {
            get { return _nearQuotaPercent; }
            set { _nearQuotaPercent = value; OnPropertyChanged("NearQuotaPercent"); }
        }

        public string NearQuotaAction
        {
            get { return _nearQuotaAction; }
            set { _nearQuotaAction = value; OnPropertyChanged("NearQuotaAction"); }
        }

        public string AtQuotaAction
        {
            get { return _atQuotaAction; }
            set { _atQuotaAction = value; OnPropertyChanged("AtQuotaAction"); }
        }

        public short OverQuotaPercent
        {
            get { return _overQuotaPercent; }
            set { _overQuotaPercent = value; OnPropertyChanged("OverQuotaPercent"); }
        }

        public string OverQuotaAction
        {
            get { return _overQuotaAction; }
            set { _overQuotaAction = value; OnPropertyChanged("OverQuotaAction"); }
        }

        public short PrevRestoreWindowLen
        {
            get { return _prevRestoreWindowLen; }
            set { _prevRestoreWindowLen = value; OnPropertyChanged("PrevRestoreWindowLen"); }
        }

        public string PrevRestoreWindowType
        {
            get { return _prevRestoreWindowType; }
            set { _prevRestoreWindowType = value; OnPropertyChanged("PrevRestoreWindowType"); }
        }

        public long PrimaryStorageId
        {
            get { return _primaryStorageId; }
            set { _primaryStorageId = value; OnPropertyChanged("PrimaryStorageId"); }
        }

        public Storage Storage
        {
            get { return _storage; }
            set { _storage = value; OnPropertyChanged("Storage"); }
        }

        public string UserDataDir
        {
            get { return _userDataDir; }
            set { _userDataDir = value; OnPropertyChanged("UserDataDir"); }
        }

        /// <summary>
        /// A long, so counts beyond the int limit of about 2 GiB fit. For example, 5,368,709,120
        /// bytes (5 GiB) is stored as is.
        /// </summary>
        public long UsedDiskBytes
        {
            get { return _usedDiskBytes; }
            set { _usedDiskBytes = value; OnPropertyChanged("UsedDiskBytes"); }
        }

        public global::System.DateTimeOffset? LastBackupDate
        {
            get { return _lastBackupDate; }
            set { _lastBackupDate = value; OnPropertyChanged("LastBackupDate"); }
        }

        public global::System.DateTimeOffset? TerminationDate
        {
            get { return _terminationDate; }
            set { _terminationDate = value; OnPropertyChanged("TerminationDate"); }
        }

        /// <summary>
        /// Protected virtual, so a derived class can hook every change. The null-conditional call
        /// skips the event when no handler is attached, and handlers run synchronously on the
        /// thread that called the setter.
        /// </summary>
        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
