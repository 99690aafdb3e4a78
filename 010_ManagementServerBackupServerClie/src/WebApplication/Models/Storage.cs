using System.ComponentModel;
using Microsoft.OData.Client;

namespace ManagementServer.BackupServerClient.WebApplication.Models
{
    /// <summary>
    /// A storage location of the backup server where users' data is kept.
    /// Setters raise PropertyChanged so a DataServiceCollection can track the changes.
    /// </summary>
    [Key("StorageId")]
    [EntitySet("Storages")]
    public partial class Storage : INotifyPropertyChanged
    {
        private long _storageId;
        private string _name;
        private string _path;
        private bool _enabled;
        private int _rank;

        public event PropertyChangedEventHandler PropertyChanged;

        public long StorageId
        {
            get { return _storageId; }
            set { _storageId = value; OnPropertyChanged("StorageId"); }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; OnPropertyChanged("Path"); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; OnPropertyChanged("Enabled"); }
        }

        /// <summary>
        /// The order in which the server uses its storages, lowest first.
        /// </summary>
        public int Rank
        {
            get { return _rank; }
            set { _rank = value; OnPropertyChanged("Rank"); }
        }

        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
