/*
 * Client model of a group entity keyed by GroupId in the Groups set. It holds the group's name,
 * status, quota threshold settings, an optional licence id and totals the server computes. Every
 * setter writes its field and then raises PropertyChanged with the matching property name, which
 * lets a DataServiceCollection mark the entity as changed. Nothing here validates or converts the
 * values. The nullable LicenseId and UsedBytes can be null, while the non-nullable counters
 * default to zero.
 */
using System.ComponentModel;
using Microsoft.OData.Client;

namespace ManagementServer.BackupServerClient.WebApplication.Models
{
    /// <summary>
    /// A group of users on the backup server, with the quota settings its users can take over. NumberOfUsers, NumberOfComputers and UsedBytes are computed by the server.
    /// Setters raise PropertyChanged so a DataServiceCollection can track the changes.
    /// </summary>
    [Key("GroupId")]
    [EntitySet("Groups")]
    public partial class Group : INotifyPropertyChanged
    {
        private long _groupId;
        private string _name;
        private string _description;
        private string _status;
        private string _quotaSetting;
        private int _quotaMegs;
        /// <summary>
        /// The percent thresholds are shorts with no range check here, so any value from -32768 to
        /// 32767 is stored as given.
        /// </summary>
        private short _nearQuotaPercent;
        private string _nearQuotaAction;
        private string _atQuotaAction;
        private short _overQuotaPercent;
        private string _overQuotaAction;
        private string _redundantFileListPath;
        /// <summary>
        /// Null means the group has no licence id set.
        /// </summary>
        private long? _licenseId;
        private int _numberOfUsers;
        private long _numberOfComputers;
        private long? _usedBytes;

        public event PropertyChangedEventHandler PropertyChanged;

        public long GroupId
        {
            get { return _groupId; }
            // Setting the key also raises PropertyChanged, so a tracker reports a key change like
            // any other change.
            set { _groupId = value; OnPropertyChanged("GroupId"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; OnPropertyChanged("Description"); }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("Status"); }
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

        public string RedundantFileListPath
        {
            get { return _redundantFileListPath; }
            set { _redundantFileListPath = value; OnPropertyChanged("RedundantFileListPath"); }
        }

        public long? LicenseId
        {
            get { return _licenseId; }
            set { _licenseId = value; OnPropertyChanged("LicenseId"); }
        }

        public int NumberOfUsers
        {
            get { return _numberOfUsers; }
            set { _numberOfUsers = value; OnPropertyChanged("NumberOfUsers"); }
        }

        public long NumberOfComputers
        {
            get { return _numberOfComputers; }
            set { _numberOfComputers = value; OnPropertyChanged("NumberOfComputers"); }
        }

        /// <summary>
        /// Nullable, unlike the two counters, so a missing value stays distinct from zero bytes.
        /// </summary>
        public long? UsedBytes
        {
            get { return _usedBytes; }
            set { _usedBytes = value; OnPropertyChanged("UsedBytes"); }
        }

        /// <summary>
        /// Virtual, so a derived class can observe or extend every property notification in one
        /// place.
        /// </summary>
        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
