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

        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
