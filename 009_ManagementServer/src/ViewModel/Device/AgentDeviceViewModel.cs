/*
 * Abstract generic base view model for one device of an agent. It holds bindable state: identity,
 * name, timestamps, status text, storage figures and permission flags, and raises change
 * notifications through BindingModelBase. Each setter returns early when the new value equals the
 * stored one, so a notification fires only on a real change. CloseCommand and UndeleteCommand are
 * built lazily on first read. Executing CloseCommand calls Close, which raises RequestClose, and
 * UndeleteCommand can run only while IsDeleted is true.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Windows.Input;
using ManagementServer.Assets.Resources;
using ManagementServer.Helpers;
using ManagementServer.ViewModel.AgentsAndGroups;
using GalaSoft.MvvmLight.Command;
 
namespace ManagementServer.ViewModel.Device
{
    [KnownType(typeof(AgentXspDeviceViewModel))]
    public abstract partial class AgentDeviceViewModel<T> : BindingModelBase<T>, IAgentDeviceViewModel
        where T : BindingModelBase<T>
    {
        /// <summary>
        /// Stays null until CloseCommand is first read, and that one instance is reused afterwards.
        /// </summary>
        private RelayCommand _closeCommand;
        private bool _isBusy;
        private AgentViewModel _agent;

        /// <summary>
        /// Raised by Close with no arguments; if nothing has subscribed, Close does nothing.
        /// </summary>
        public event Action RequestClose;

        /// <summary>
        /// Passing true to Obsolete makes any compiled call to this constructor an error, so only
        /// reflection-based creation such as a serializer can use it, and DeviceType and Agent stay
        /// unset.
        /// </summary>
        [Obsolete("Parameter-less constructor is used only for serialization", true)]
        public AgentDeviceViewModel()
        {
        }

        /// <summary>
        /// Both values go through their setters, so each raises a notification unless it equals the
        /// default; a null deviceType, for example, raises nothing because string.Equals(null,
        /// null) is true.
        /// </summary>
        public AgentDeviceViewModel(string deviceType, AgentViewModel agent)
        {
            DeviceType = deviceType;
            Agent = agent;
        }


        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value) return;
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public AgentViewModel Agent
        {
            get { return _agent; }
            set
            {
                // Setting the same AgentViewModel instance again is ignored and raises no
                // notification.
                if (_agent == value) return;
                _agent = value;
                OnPropertyChanged("Agent");
            }
        }

        private long? _agentDeviceId;
        public long? AgentDeviceId
        {
            get { return _agentDeviceId; }
            set
            {
                // Nullable comparison treats null and 0 as different, so a change from null to 0
                // still notifies.
                if (value == _agentDeviceId) return;
                _agentDeviceId = value;
                OnPropertyChanged("AgentDeviceId");
            }
        }

        private bool _canView;
        public bool CanView
        {
            get { return _canView; }
            set
            {
                if (_canView == value) return;
                _canView = value;
                OnPropertyChanged("CanView");
            }
        }

        private bool _canDelete;
        public bool CanDelete
        {
            get { return _canDelete; }
            set
            {
                if (_canDelete == value) return;
                _canDelete = value;
                OnPropertyChanged("CanDelete");
            }
        }

        private string _deviceType;
        public string DeviceType
        {
            get { return _deviceType; }
            set
            {
                // string.Equals here is ordinal and case-sensitive, so "Disk" to "disk" notifies,
                // while null to null does not.
                if (string.Equals(_deviceType, value)) return;
                _deviceType = value;
                OnPropertyChanged("DeviceType");
            }
        }

        private string _name;

        /// <summary>
        /// Required rejects null, empty and whitespace-only names, and StringLength caps the name
        /// at 99 characters, with messages taken from ApplicationStrings; the setter itself checks
        /// neither rule and stores any value.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "DeviceNameIsRequired")]
        [StringLength(99, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "DeviceNameIsRestrictedTo99Characters")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "DeviceName")]
        public string Name
        {
            get { return _name; }
            set
            {
                if (string.Equals(_name, value)) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        private DateTime _created;

        /// <summary>
        /// Editable(false) only marks the property as read-only for metadata consumers; the public
        /// setter still accepts and notifies changes.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "CreatedDate")]
        [Editable(false)]
        public DateTime Created
        {
            get { return _created; }
            set
            {
                // DateTime equality compares ticks and ignores Kind, so a UTC and a Local value
                // with equal ticks count as unchanged and raise no notification.
                if (DateTime.Equals(_created, value)) return;
                _created = value;
                OnPropertyChanged("Created");
            }
        }

        /// <summary>
        /// The backing field name differs from the property, but the notification uses the property
        /// name "LastModified" so bindings match.
        /// </summary>
        private DateTime _modified;

        [Editable(false)]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "ModifiedDate")]
        public DateTime LastModified
        {
            get { return _modified; }
            set
            {
                if (DateTime.Equals(_modified, value)) return;
                _modified = value;
                OnPropertyChanged("LastModified");
            }
        }

        private bool _isDeleted;

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Deleted")]
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (_isDeleted == value) return;
                _isDeleted = value;
                OnPropertyChanged("IsDeleted");
            }
        }

        private string _deviceStatus;

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Status")]
        [Editable(false)]
        public string DeviceStatus
        {
            get { return _deviceStatus; }
            set
            {
                if (string.Equals(_deviceStatus, value)) return;
                _deviceStatus = value;
                OnPropertyChanged("DeviceStatus");
            }
        }

        private string _deviceStatusType;

        [Display(ResourceType = typeof(ApplicationStrings), Name = "StatusType")]
        [Editable(false)]
        public string DeviceStatusType
        {
            get { return _deviceStatusType; }
            set
            {
                if (string.Equals(_deviceStatusType, value)) return;
                _deviceStatusType = value;
                OnPropertyChanged("DeviceStatusType");
            }
        }

        private DateTime? _deviceStatusUpdated;

        [Display(ResourceType = typeof(ApplicationStrings), Name = "StatusUpdated")]
        [Editable(false)]
        public DateTime? DeviceStatusUpdated
        {
            get { return _deviceStatusUpdated; }
            set
            {
                // Nullable.Equals counts two nulls as equal and a null against a value as
                // different, so clearing the timestamp raises a notification.
                if (Nullable.Equals(_deviceStatusUpdated, value)) return;
                _deviceStatusUpdated = value;
                OnPropertyChanged("DeviceStatusUpdated");
            }
        }

        private string _fileSystem;

        /// <summary>
        /// The 32-character limit is metadata for validators; the setter does not enforce it.
        /// </summary>
        [Editable(false)]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "FileSystem")]
        [StringLength(32, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "FileSystemIsRestrictedTo32Characters")]
        public string FileSystem
        {
            get { return _fileSystem; }
            set
            {
                if (string.Equals(_fileSystem, value)) return;
                _fileSystem = value;
                OnPropertyChanged("FileSystem");
            }
        }

        /// <summary>
        /// A change between null and a number notifies, as does any change of the number itself.
        /// </summary>
        private long? _size;

        [Editable(false)]
        public long? Size
        {
            get { return _size; }
            set
            {
                if (Nullable.Equals(_size, value)) return;
                _size = value;
                OnPropertyChanged("Size");
            }
        }

        private long? _freeSpace;

        [Editable(false)]
        public long? FreeSpace
        {
            get { return _freeSpace; }
            set
            {
                if (Nullable.Equals(_freeSpace, value)) return;
                _freeSpace = value;
                OnPropertyChanged("FreeSpace");
            }
        }

        private bool _canEdit;
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                if (_canEdit == value) return;
                _canEdit = value;
                OnPropertyChanged("CanEdit");
            }
        }

        private string _viewEditButtonContent;
        public string ViewEditButtonContent
        {
            get { return _viewEditButtonContent; }
            set
            {
                if (string.Equals(_viewEditButtonContent, value)) return;
                _viewEditButtonContent = value;
                OnPropertyChanged("ViewEditButtonContent");
            }
        }

        private IDialogService _dialogService;

        /// <summary>
        /// IgnoreDataMember keeps the service out of serialized data, so after deserialization this
        /// is null until it is assigned again.
        /// </summary>
        [IgnoreDataMember]
        public IDialogService DialogService
        {
            get { return _dialogService; }
            set
            {
                if (_dialogService == value) return;
                _dialogService = value;
                OnPropertyChanged("DialogService");
            }
        }

        public ICommand CloseCommand
        {
            // CanClose is called each time the command's availability is queried, so an override
            // can disable closing.
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(() => Close(), () => CanClose())); }
        }

        /// <summary>
        /// Created on the first read of UndeleteCommand; until then UndeleteRelayCommand returns
        /// null.
        /// </summary>
        private RelayCommand _undeleteRelayCommand;
        public ICommand UndeleteCommand
        {
            // The lazy assignment goes through the private setter, and the CanExecute lambda reads
            // IsDeleted at query time, not at creation.
            get { return UndeleteRelayCommand ?? (UndeleteRelayCommand = new RelayCommand(() => Undelete(), () => IsDeleted)); }
        }

        protected RelayCommand UndeleteRelayCommand
        {
            get { return _undeleteRelayCommand; }
            private set
            {
                if (_undeleteRelayCommand == value) return;
                _undeleteRelayCommand = value;
                // Both names are raised so bindings to either the public ICommand or the protected
                // RelayCommand refresh.
                OnPropertyChanged("UndeleteCommand");
                OnPropertyChanged("UndeleteRelayCommand");
            }
        }

        /// <summary>
        /// Copying the event to a local before the null check means an unsubscribe between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        public virtual void Close()
        {
            var handler = RequestClose;
            if (handler != null)
                handler();
        }

        /// <summary>
        /// Always true here, so CloseCommand is enabled unless a derived class overrides this.
        /// </summary>
        public virtual bool CanClose()
        {
            return true;
        }
    }
}
