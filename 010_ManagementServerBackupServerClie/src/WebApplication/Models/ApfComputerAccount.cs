/*
 * Client model of a computer account entity, keyed by ComputerAccId in the ApfComputerAccounts
 * set. Each setter stores its field and then raises PropertyChanged with the property's name. A
 * listening tracker therefore sees every assignment, even one that writes the same value again.
 * UserId holds the owning user's key, and User is the navigation property to that user.
 */
using System.ComponentModel;
using Microsoft.OData.Client;

namespace ManagementServer.BackupServerClient.WebApplication.Models
{
    /// <summary>
    /// A computer that backs up into a user's account.
    /// Setters raise PropertyChanged so a DataServiceCollection can track the changes.
    /// </summary>
    [Key("ComputerAccId")]
    [EntitySet("ApfComputerAccounts")]
    public partial class ApfComputerAccount : INotifyPropertyChanged
    {
        private long _computerAccId;
        private long _userId;
        private User _user;
        private string _computerName;
        private string _friendlyName;
        private global::System.DateTimeOffset _created;
        private global::System.DateTimeOffset _modified;

        public event PropertyChangedEventHandler PropertyChanged;

        public long ComputerAccId
        {
            get { return _computerAccId; }
            // The string passed must match the property name exactly, because listeners use it to
            // tell which property changed.
            set { _computerAccId = value; OnPropertyChanged("ComputerAccId"); }
        }

        public long UserId
        {
            get { return _userId; }
            set { _userId = value; OnPropertyChanged("UserId"); }
        }

        public User User
        {
            get { return _user; }
            set { _user = value; OnPropertyChanged("User"); }
        }

        public string ComputerName
        {
            get { return _computerName; }
            set { _computerName = value; OnPropertyChanged("ComputerName"); }
        }

        public string FriendlyName
        {
            get { return _friendlyName; }
            set { _friendlyName = value; OnPropertyChanged("FriendlyName"); }
        }

        public global::System.DateTimeOffset Created
        {
            get { return _created; }
            set { _created = value; OnPropertyChanged("Created"); }
        }

        public global::System.DateTimeOffset Modified
        {
            get { return _modified; }
            set { _modified = value; OnPropertyChanged("Modified"); }
        }

        /// <summary>
        /// With no subscribers, ?. skips the call, so setters work before any tracker attaches.
        /// </summary>
        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
