using System.Collections.ObjectModel;
using System.ComponentModel;
using Microsoft.OData.Client;

namespace ManagementServer.BackupServerClient.WebApplication.Models
{
    /// <summary>
    /// One key of a section of the backup server's ini file, with the values it is given there.
    /// Setters raise PropertyChanged so a DataServiceCollection can track the changes.
    /// </summary>
    [Key("Section", "Key")]
    [EntitySet("IniFile")]
    public partial class IniFileEntry : INotifyPropertyChanged
    {
        private string _section;
        private string _key;
        private ObservableCollection<string> _values = new ObservableCollection<string>();

        public event PropertyChangedEventHandler PropertyChanged;

        public string Section
        {
            get { return _section; }
            set { _section = value; OnPropertyChanged("Section"); }
        }

        public string Key
        {
            get { return _key; }
            set { _key = value; OnPropertyChanged("Key"); }
        }

        public ObservableCollection<string> Values
        {
            get { return _values; }
            set { _values = value; OnPropertyChanged("Values"); }
        }

        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
