/*
 * Wraps one agent record for display and editing, exposing copied editable fields alongside values
 * computed live from the wrapped model. It also offers commands that call the management service
 * asynchronously to refresh devices, add a device, restart the backup service, save, edit and
 * delete. Every service call creates a client, attaches a completion handler that detaches itself
 * on first run, and only then starts the request. GetGeneralDetails joins three such replies
 * before it refreshes connection flags and the group list. Change notices go out both through the
 * base class's notifier and through a PropertyChanged event declared here that hides the base one;
 * OnPropertyChanged keeps the two in step.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Events;
using ManagementServer.Events.Common;
using ManagementServer.Events.ServiceCalls;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.Device;
using ManagementServer.Views;
using Telerik.Windows.Data;
using Telerik.Windows.Examples.WindowManager.Common;

#endregion

namespace ManagementServer.ViewModel.AgentsAndGroups
{
    /// <summary>
    /// Listeners of the hidden PropertyChanged event only hear names passed to OnPropertyChanged
    /// here, plus IsBusy and SelectedGroup forwarded from the base event; names raised straight
    /// through base.OnPropertyChanged reach only base-event listeners.
    /// </summary>
    public class AgentViewModel : AgentGroupViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Command fields stay null until their property getter first runs, so code that raises
        /// CanExecuteChanged must check for null first.
        /// </summary>
        private RelayCommand refreshDevicesCommand;
        private RelayCommand addDeviceCommand;
        private RelayCommand restartBackupServiceCommand;
        private RelayCommand saveCommand;
        private RelayCommand editCommand;
        private RelayCommand deleteCommand;
        /// <summary>
        /// Source of every computed property (Id, Name, GroupId, Connected, status texts, OSInfo);
        /// the copied editable fields below are written back into it only when Save maps this
        /// object onto it.
        /// </summary>
        private IAgentModel model;
        private IManagementServiceClientFactory managementServiceClientFactory;
        private ObservableCollection<GroupViewModel> groups;
        private bool isConnected;
        private bool available;
        private bool isVirtualizationSupported;
        private bool deviceSettingsAreReadOnly;
        private string machineName;
        private Guid agentGuid;
        private string ipAddress;
        private RadObservableCollection<IAgentDeviceViewModel> devices;
        private bool isBusy;
        private bool canView;
        private bool canEdit;
        private string friendlyName;
        private string description;
        private string hierarchySpaceName;
        private bool canAccessParent;
        private long? parentGroupId;
        private string backupClientLicense;
        private string backupClientType;
        private string backupClientVersionNumber;
        private string backupClientLicenseType;

        /// <summary>
        /// Marked obsolete with the error flag, so any direct call in source fails to compile; it
        /// delegates to the main constructor with a new AgentModel.
        /// </summary>
        [Obsolete("Parameter-less constructor is used only for serialization", true)]
        public AgentViewModel()
            : this(new AgentModel(), null)
        {
        }

        public AgentViewModel(IAgentModel model, IManagementServiceClientFactory managementServiceClientFactory)
        {
            // An empty handler is assigned before anything else so OnPropertyChanged can invoke
            // the event without a null check, even for notices raised during construction.
            PropertyChanged = (s, e) => { };
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (managementServiceClientFactory == null)
            {
                throw new ArgumentNullException("managementServiceClientFactory");
            }

            this.Model = model;
            this.ManagementServiceClientFactory = managementServiceClientFactory;
            // Copies matching model values into this object's editable fields (FriendlyName,
            // Description, license fields and the like); later edits stay here until SaveCommand
            // maps them back onto the model.
            AutoMapper.Mapper.Map(model, this);
            this.Children = new RadObservableCollection<IAgentGroupViewModel>();
            // Permissions are read once at construction; a later change to the signed-in user's
            // permissions does not update CanView or CanEdit.
            this.CanView = AuthenticationService.User.Permissions.Contains("ViewAgentsAndGroups");
            // Editing requires view rights plus at least one of EditAgents or EditBackupJobs; for
            // example, a user with ViewAgentsAndGroups and only EditBackupJobs gets CanEdit true.
            this.CanEdit = this.CanView
                           && (AuthenticationService.User.Permissions.Contains("EditAgents")
                               || AuthenticationService.User.Permissions.Contains("EditBackupJobs"));
            this.Groups = new ObservableCollection<GroupViewModel>();
            this.Devices = new RadObservableCollection<IAgentDeviceViewModel>();
            // Adding or removing devices can change whether another XSP device may be added, so
            // collection changes refresh AddDeviceCommand's CanExecute.
            this.Devices.CollectionChanged += this.OnDevicesCollectionChanged;
            // Forwards model changes as notices for the computed properties that read them; see
            // OnModelPropertyChanged.
            this.Model.PropertyChanged += this.OnModelPropertyChanged;
            this.AddAllAttributeValidators();
            // Forwards base-class notices for IsBusy and SelectedGroup to the hidden event
            // declared below.
            base.PropertyChanged += this.OnAgentViewModelPropertyChanged;
        }

        public event Action RequestClose;

        public event AgentGroupViewModel.ParentGroupChangedEventHandler OnGroupChanged;

        public event EventHandler OnDeleted;

        /// <summary>
        /// Hides the base event; OnPropertyChanged raises this one after the base notice, and the
        /// constructor's empty handler keeps it non-null.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        public IAgentModel Model
        {
            get
            {
                return this.model;
            }

            set
            {
                // Reference comparison: assigning the same model instance raises nothing.
                if (this.model == value)
                {
                    return;
                }

                this.model = value;
                // Re-announces every property and command whose value is read from the model,
                // since all of them may differ for the new instance.
                this.OnPropertyChanged("SupportsUpdateBackupClientLicense");
                this.OnPropertyChanged("Id");
                this.OnPropertyChanged("Name");
                this.OnPropertyChanged("GroupId");
                this.OnPropertyChanged("LastNote");
                this.OnPropertyChanged("Connected");
                this.OnPropertyChanged("LastActivityDate");
                this.OnPropertyChanged("LastBackupDate");
                this.OnPropertyChanged("BackupClientXspAccount");
                this.OnPropertyChanged("ViewEditButtonAutomationId");
                this.OnPropertyChanged("ConnectedImageSource");
                this.OnPropertyChanged("ConnectionStatus");
                this.OnPropertyChanged("LastBackupStatus");
                this.OnPropertyChanged("LastBackupJobStatusImageSource");
                this.OnPropertyChanged("OSInfo");
                this.OnPropertyChanged("RefreshDevicesCommand");
                this.OnPropertyChanged("AddDeviceCommand");
                this.OnPropertyChanged("RestartBackupServiceCommand");
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged("Model");
            }
        }

        public IManagementServiceClientFactory ManagementServiceClientFactory
        {
            get
            {
                return this.managementServiceClientFactory;
            }

            set
            {
                if (this.managementServiceClientFactory == value)
                {
                    return;
                }

                // The command properties are re-announced because they create clients from this
                // factory when they run.
                this.managementServiceClientFactory = value;
                this.OnPropertyChanged("RefreshDevicesCommand");
                this.OnPropertyChanged("RestartBackupServiceCommand");
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged("ManagementServiceClientFactory");
            }
        }

        public ObservableCollection<GroupViewModel> Groups
        {
            get
            {
                return this.groups;
            }

            set
            {
                if (this.groups == value)
                {
                    return;
                }

                this.groups = value;
                // SelectedGroup is looked up in this collection, so replacing the collection can
                // change which group is selected.
                this.OnPropertyChanged("SelectedGroup");
                this.OnPropertyChanged("Groups");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Connected")]
        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }

            set
            {
                if (this.isConnected == value)
                {
                    return;
                }

                this.isConnected = value;
                this.OnPropertyChanged("IsConnected");
            }
        }

        public bool Available
        {
            get
            {
                return this.available;
            }

            set
            {
                if (this.available == value)
                {
                    return;
                }

                this.available = value;
                this.OnPropertyChanged("Available");
            }
        }

        public bool IsVirtualizationSupported
        {
            get
            {
                return this.isVirtualizationSupported;
            }

            set
            {
                if (this.isVirtualizationSupported == value)
                {
                    return;
                }

                this.isVirtualizationSupported = value;
                this.OnPropertyChanged("IsVirtualizationSupported");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "DevicesAreReadOnly")]
        public bool DeviceSettingsAreReadOnly
        {
            get
            {
                return this.deviceSettingsAreReadOnly;
            }

            set
            {
                if (this.deviceSettingsAreReadOnly == value)
                {
                    return;
                }

                // AddDeviceCommand is re-announced because CanAddXspDevice and CanAddNetworkDevice
                // both refuse when this flag is set.
                this.deviceSettingsAreReadOnly = value;
                this.OnPropertyChanged("AddDeviceCommand");
                this.OnPropertyChanged("DeviceSettingsAreReadOnly");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "MachineName")]
        public string MachineName
        {
            get
            {
                return this.machineName;
            }

            set
            {
                if (string.Equals(this.machineName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.machineName = value;
                this.OnPropertyChanged("MachineName");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "UniqueId")]
        public Guid AgentGuid
        {
            get
            {
                return this.agentGuid;
            }

            set
            {
                if (this.agentGuid == value)
                {
                    return;
                }

                this.agentGuid = value;
                this.OnPropertyChanged("AgentGuid");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "IPAddress")]
        public string IPAddress
        {
            get
            {
                return this.ipAddress;
            }

            set
            {
                if (string.Equals(this.ipAddress, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.ipAddress = value;
                this.OnPropertyChanged("IPAddress");
            }
        }

        public RadObservableCollection<IAgentDeviceViewModel> Devices
        {
            get
            {
                return this.devices;
            }

            set
            {
                if (this.devices == value)
                {
                    return;
                }

                this.devices = value;
                // AddDeviceCommand is re-announced because CanAddXspDevice scans this collection
                // for an existing XSP device.
                this.OnPropertyChanged("AddDeviceCommand");
                this.OnPropertyChanged("Devices");
            }
        }

        public bool SupportsUpdateBackupClientLicense
        {
            get
            {
                // License updates are offered only when the model says the client supports them
                // and the agent is both connected and has its backup service available;
                // SaveCommand checks this after the agent update completes.
                return this.Model.SupportsUpdateBackupClientLicense && this.Model.IsConnected
                       && this.Model.IsNsServiceAvailable;
            }
        }

        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            set
            {
                if (this.isBusy == value)
                {
                    return;
                }

                this.isBusy = value;
                this.OnPropertyChanged("IsBusy");
            }
        }

        public override bool CanView
        {
            get
            {
                return this.canView;
            }

            set
            {
                if (this.canView == value)
                {
                    return;
                }

                this.canView = value;
                this.OnPropertyChanged("CanView");
            }
        }

        public override bool CanEdit
        {
            get
            {
                return this.canEdit;
            }

            set
            {
                if (this.canEdit == value)
                {
                    return;
                }

                this.canEdit = value;
                this.OnPropertyChanged("CanEdit");
            }
        }

        public override long Id
        {
            get
            {
                // Read-only and taken from the model; OnModelPropertyChanged re-announces Id when
                // the model's AgentId changes.
                return this.Model.AgentId;
            }
        }

        /// <summary>
        /// Validated as required and at most 50 characters; SaveCommand's ValidateAll checks these
        /// rules before anything is sent.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "FriendlyName")]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "AgentFriendlyNameIsRequired")]
        [StringLength(50, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "AgentFriendlyNameIsRestrictedTo50Characters")]
#pragma warning disable 108
        public string FriendlyName
#pragma warning restore 108
        {
            get
            {
                return this.friendlyName;
            }

            set
            {
                if (string.Equals(this.friendlyName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.friendlyName = value;
                this.OnPropertyChanged("FriendlyName");
            }
        }

        public override string Name
        {
            get
            {
                // Reads the model, not the editable FriendlyName field above, so an edit shows in
                // Name only after SaveCommand maps the edits onto the model.
                return this.Model.FriendlyName;
            }
        }

        public override string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                if (string.Equals(this.description, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        public override string HierarchySpaceName
        {
            get
            {
                return this.hierarchySpaceName;
            }

            set
            {
                if (string.Equals(this.hierarchySpaceName, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.hierarchySpaceName = value;
                this.OnPropertyChanged("HierarchySpaceName");
            }
        }

        public override bool CanAccessParent
        {
            get
            {
                return this.canAccessParent;
            }

            set
            {
                if (this.canAccessParent == value)
                {
                    return;
                }

                this.canAccessParent = value;
                this.OnPropertyChanged("CanAccessParent");
            }
        }

        public override long? ParentGroupId
        {
            get
            {
                return this.parentGroupId;
            }

            set
            {
                if (this.parentGroupId == value)
                {
                    return;
                }

                this.parentGroupId = value;
                this.OnPropertyChanged("ParentGroupId");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Group")]
        public GroupViewModel SelectedGroup
        {
            get
            {
                // Finds the group whose GroupId equals the model's GroupId; it returns null when
                // Groups has no match (for example before GetGeneralDetails fills it), and
                // SingleOrDefault throws if two groups share that id.
                return this.Groups.SingleOrDefault(x => x.GroupId == this.GroupId);
            }

            set
            {
                // Compares with the currently resolved group; a null value changes nothing but
                // still raises the notice.
                if (this.SelectedGroup == value)
                {
                    return;
                }

                if (value != null)
                {
                    this.GroupId = value.GroupId;
                }

                this.OnPropertyChanged("SelectedGroup");
            }
        }

        public override long GroupId
        {
            get
            {
                return this.Model.GroupId;
            }
        }

        public override string LastNote
        {
            get
            {
                // The latest note is collapsed to a single line for display in one row.
                return ConvertToSingleLine(this.Model.LatestNote);
            }
        }

        public override bool Connected
        {
            get
            {
                // An agent counts as connected only when it is connected and its backup service is
                // also available; RefreshDevicesCommand is enabled by this value.
                return this.Model.IsConnected && this.Model.IsNsServiceAvailable;
            }
        }

        public override DateTime? LastActivityDate
        {
            get
            {
                return this.Model.LastActivityDate;
            }
        }

        public override DateTime? LastBackupDate
        {
            get
            {
                return this.Model.LastReportedBackupJobDate;
            }
        }

        public override string BackupClientXspAccount
        {
            get
            {
                return this.Model.BackupClientXspAccount;
            }
        }

        public override string ViewEditButtonContent
        {
            get
            {
                // Only EditAgents decides the label; a user with EditBackupJobs alone still sees
                // "View".
                return AuthenticationService.User.Permissions.Contains("EditAgents")
                           ? "Edit"
                           : "View";
            }
        }

        public override string ViewEditButtonAutomationId
        {
            get
            {
                // Combines the label with the agent id; for example "Edit" and AgentId 42 give
                // "EditAgent42".
                return string.Format("{0}Agent{1}", this.ViewEditButtonContent, this.Model.AgentId);
            }
        }

        public override string ConnectedImageSource
        {
            get
            {
                // Checked in order: not connected gives grey, connected but backup service
                // unavailable gives yellow, both true gives green.
                if (!this.Model.IsConnected)
                {
                    return @"../images/bullet_ball_glass_grey.png";
                }

                if (!this.Model.IsNsServiceAvailable)
                {
                    return @"../images/bullet_ball_glass_yellow.png";
                }

                return @"../images/bullet_ball_glass_green.png";
            }
        }

        public override string ConnectionStatus
        {
            get
            {
                // Uses the same order as ConnectedImageSource, so the text and the icon always
                // agree.
                if (!this.Model.IsConnected)
                {
                    return ApplicationStrings.ConnectionStatusNotConnected;
                }

                if (!this.Model.IsNsServiceAvailable)
                {
                    return ApplicationStrings.ConnectionStatusBackupClientUnavailable;
                }

                return ApplicationStrings.ConnectionStatusOnline;
            }
        }

        public override string LastBackupStatus
        {
            get
            {
                // Status codes map as: no value is unavailable, 3 stopped, 1 completed, 4 warning,
                // 0 started; any other code, such as 2, is reported as failed.
                if (!this.Model.LastReportedBackupJobStatus.HasValue)
                {
                    return ApplicationStrings.LastJobStatusUnavailable;
                }

                if (this.Model.LastReportedBackupJobStatus == 3)
                {
                    return ApplicationStrings.LastJobStatusStopped;
                }

                if (this.Model.LastReportedBackupJobStatus == 1)
                {
                    return ApplicationStrings.LastJobStatusCompleted;
                }

                if (this.Model.LastReportedBackupJobStatus == 4)
                {
                    return ApplicationStrings.LastJobStatusWarning;
                }

                if (this.Model.LastReportedBackupJobStatus == 0)
                {
                    return ApplicationStrings.LastJobStatusStarted;
                }

                return ApplicationStrings.LastJobStatusFailed;
            }
        }

        public override string LastBackupJobStatusImageSource
        {
            get
            {
                // Matches LastBackupStatus: no value or 3 is grey, 1 green, 0 blue, 4 yellow, and
                // any other code red.
                if (!this.Model.LastReportedBackupJobStatus.HasValue
                    || (this.Model.LastReportedBackupJobStatus.Value == 3))
                {
                    return @"../images/bullet_ball_glass_grey.png";
                }

                if (this.Model.LastReportedBackupJobStatus.Value == 1)
                {
                    return @"../images/bullet_ball_glass_green.png";
                }

                if (this.Model.LastReportedBackupJobStatus.Value == 0)
                {
                    return @"../images/bullet_ball_glass_blue.png";
                }

                if (this.Model.LastReportedBackupJobStatus.Value == 4)
                {
                    return @"../images/bullet_ball_glass_yellow.png";
                }

                return @"../images/bullet_ball_glass_red.png";
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "OSVersion")]
        public string OSInfo
        {
            get
            {
                // A null OS name means nothing has been reported, so null is returned; an empty
                // name still lets edition, service pack and architecture be shown.
                if (this.Model.OperatingSystemName == null)
                {
                    return null;
                }

                var reportedOS = string.Empty;
                if (!string.IsNullOrEmpty(this.Model.OperatingSystemName))
                {
                    reportedOS += this.Model.OperatingSystemName + " ";
                }

                if (!string.IsNullOrEmpty(this.Model.OperatingSystemEdition))
                {
                    reportedOS += this.Model.OperatingSystemEdition + " ";
                }

                if (!string.IsNullOrEmpty(this.Model.OperatingSystemServicePack))
                {
                    reportedOS += this.Model.OperatingSystemServicePack + " ";
                }

                // Only 32 and 64 add an architecture suffix; any other value adds nothing.
                if (this.Model.OperatingSystemArchitecture == 32)
                {
                    reportedOS += "(x86)";
                }

                if (this.Model.OperatingSystemArchitecture == 64)
                {
                    reportedOS += "(x64)";
                }

                // Each part is followed by a space, so Trim removes the trailing one; for example
                // name "OSName", edition "Edition", empty service pack and architecture 32 give
                // "OSName Edition (x86)".
                return reportedOS.Trim();
            }
        }

        /// <summary>
        /// Limited to 64 characters by validation; the value is sent to the service on save only
        /// when SupportsUpdateBackupClientLicense is true.
        /// </summary>
        [StringLength(64, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "LicenseIsRestrictedTo64Characters")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "License")]
        public string BackupClientLicense
        {
            get
            {
                return this.backupClientLicense;
            }

            set
            {
                if (string.Equals(this.backupClientLicense, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.backupClientLicense = value;
                this.OnPropertyChanged("BackupClientLicense");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ClientType")]
        public string BackupClientType
        {
            get
            {
                return this.backupClientType;
            }

            set
            {
                if (string.Equals(this.backupClientType, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.backupClientType = value;
                this.OnPropertyChanged("BackupClientType");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "ClientVersion")]
        public string BackupClientVersionNumber
        {
            get
            {
                return this.backupClientVersionNumber;
            }

            set
            {
                if (string.Equals(this.backupClientVersionNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.backupClientVersionNumber = value;
                this.OnPropertyChanged("BackupClientVersionNumber");
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "LicenseType")]
        public string BackupClientLicenseType
        {
            get
            {
                return this.backupClientLicenseType;
            }

            set
            {
                if (string.Equals(this.backupClientLicenseType, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.backupClientLicenseType = value;
                this.OnPropertyChanged("BackupClientLicenseType");
            }
        }

        public ICommand RefreshDevicesCommand
        {
            get
            {
                // Runs GetAgentDevices with true so the server refreshes the list from the agent;
                // enabled only while Connected is true.
                return this.refreshDevicesCommand ??
                       (this.refreshDevicesCommand = new RelayCommand(() => this.GetAgentDevices(true), () => this.Connected));
            }
        }

        public ICommand AddDeviceCommand
        {
            get
            {
                return this.addDeviceCommand
                       ?? (this.addDeviceCommand = new RelayCommand(
                            () =>
                                {
                                    // The completion handler is attached before ShowDialog so the
                                    // choice is handled whenever the dialog closes; the command is
                                    // enabled when either an XSP or a network device may be added.
                                    var selectDeviceType = new SelectDeviceType(this);
                                    selectDeviceType.Closed +=
                                        (s, e) =>
                                            {
                                                // Only an explicit false cancels; a dialog closed
                                                // with true or with no result goes on to read the
                                                // selected device type.
                                                if (selectDeviceType.DialogResult == false)
                                                {
                                                    return;
                                                }

                                                var deviceType = selectDeviceType.ViewModel.SelectedDevice.DeviceType;
                                                if (deviceType == null)
                                                {
                                                    return;
                                                }

                                                // Opens the editor that matches the chosen device
                                                // type; each editor receives a view model built
                                                // around this agent.
                                                if (deviceType == typeof(AgentNetworkDevice))
                                                {
                                                    var networkDevice = new NetworkDevice(new AgentNetworkDeviceViewModel(this));
                                                    networkDevice.ShowDialog();

                                                    return;
                                                }

                                                if (deviceType == typeof(AgentXspDevice))
                                                {
                                                    var xspDevice = new XspDevice(new AgentXspDeviceViewModel(this));
                                                    xspDevice.ShowDialog();

                                                    return;
                                                }

                                                // Any device type other than network or XSP throws
                                                // here, inside the dialog's Closed handler.
                                                throw new NotSupportedException("Device type is not supported");
                                            };

                                    selectDeviceType.ShowDialog();
                                },
                            () => this.CanAddXspDevice() || this.CanAddNetworkDevice()));
            }
        }

        public ICommand RestartBackupServiceCommand
        {
            get
            {
                // Enabled by CanRestartBackupService; OnModelPropertyChanged re-evaluates it
                // whenever the model's IsNsServiceAvailable changes.
                return this.restartBackupServiceCommand ??
                       (this.restartBackupServiceCommand = new RelayCommand(this.RestartBackupService, this.CanRestartBackupService));
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand
                       ?? (this.saveCommand = new RelayCommand(
                            () =>
                                {
                                    // Validation errors stop the save before IsBusy is set or
                                    // anything is copied into the model.
                                    this.ValidateAll();
                                    if (this.HasErrors)
                                    {
                                        return;
                                    }

                                    this.IsBusy = true;

                                    // Copies the edited fields onto the model, so the model
                                    // already holds the new values even if the service call later
                                    // fails.
                                    AutoMapper.Mapper.Map(this, this.Model);
                                    var client = this.ManagementServiceClientFactory.Create();

                                    // Declared as null first so the lambda can refer to itself
                                    // when it detaches.
                                    EventHandler<AsyncCompletedEventArgs> updateAgentCompleted = null;
                                    updateAgentCompleted = (s, e) =>
                                        {
                                            // Detaching on the first run keeps the handler from
                                            // firing again if this client raises the event once
                                            // more.
                                            client.UpdateAgentCompleted -= updateAgentCompleted;
                                            if (e.Error != null)
                                            {
                                                this.IsBusy = false;
                                                this.DialogService.ShowWcfError(e.Error);

                                                return;
                                            }

                                            // Without license support the save ends after the
                                            // agent update; otherwise a second call sends the
                                            // license key and the dialog closes only after that
                                            // call succeeds.
                                            if (!this.SupportsUpdateBackupClientLicense)
                                            {
                                                this.IsBusy = false;
                                                this.Close();

                                                return;
                                            }

                                            EventHandler<UpdateBackupClientLicenseKeyCompletedEventArgs>
                                                updateBackupClientLicenseKeyCompleted = null;
                                            updateBackupClientLicenseKeyCompleted =
                                                (sender, eventArgs) =>
                                                    {
                                                        client.UpdateBackupClientLicenseKeyCompleted -=
                                                            updateBackupClientLicenseKeyCompleted;

                                                        if (eventArgs.Error != null)
                                                        {
                                                            this.IsBusy = false;
                                                            this.DialogService.ShowWcfError(eventArgs.Error);

                                                            return;
                                                        }

                                                        // The license call returns application information
                                                        // that is mapped back onto this object, refreshing
                                                        // the client type, version and license fields shown.
                                                        ApplicationInformation applicationInformation = eventArgs.Result;
                                                        AutoMapper.Mapper.Map(applicationInformation, this);

                                                        this.IsBusy = false;
                                                        this.Close();
                                                    };

                                            client.UpdateBackupClientLicenseKeyCompleted += updateBackupClientLicenseKeyCompleted;
                                            client.UpdateBackupClientLicenseKeyAsync(this.Agent.AgentGuid, this.BackupClientLicense);
                                        };

                                    // The handler is attached before the asynchronous call starts
                                    // so the completion cannot be missed.
                                    client.UpdateAgentCompleted += updateAgentCompleted;
                                    client.UpdateAgentAsync(this.Model.ToAgent());
                                },
                            () => true));
            }
        }

        public override ICommand EditCommand
        {
            get
            {
                return this.editCommand
                       ?? (this.editCommand = new RelayCommand(
                            () =>
                                {
                                    // Takes a snapshot of this object before the details window
                                    // opens so that a cancelled edit can restore the earlier
                                    // values.
                                    var editableAgent = new Caretaker<AgentViewModel>(this);
                                    editableAgent.BeginEdit();
                                    // The group id is captured before editing so a group change
                                    // can be detected when the window closes.
                                    var oldGroupId = this.GroupId;

                                    var window = new AgentDetails(this);
                                    window.Closed += (s, e) =>
                                                         { 
                                                             // Only an explicit true keeps the edits; false or no
                                                             // result restores the snapshot.
                                                             if (e.DialogResult == true)
                                                             {
                                                                 editableAgent.EndEdit();
                                                                 // Listeners get the old group id so they can move
                                                                 // the agent out of its previous group; no event is
                                                                 // raised if the group did not change or nobody is
                                                                 // subscribed.
                                                                 if (editableAgent.Target.GroupId != oldGroupId && this.OnGroupChanged != null)
                                                                 {
                                                                     this.OnGroupChanged.Invoke(this, new ParentGroupChangedEventArgs(oldGroupId));
                                                                 }
                                                             }
                                                             else
                                                             {
                                                                 editableAgent.CancelEdit();
                                                             }
                                                         };

                                    window.ShowDialog();
                                },
                            () => this.CanView));
            }
        }

        public override ICommand DeleteCommand
        {
            get
            {
                return this.deleteCommand ??
                       (this.deleteCommand = new RelayCommand(
                           () =>
                           {
                               // Nothing is sent to the service unless the confirmation dialog
                               // returns exactly true.
                               DialogService.ShowConfirm(
                                   ApplicationStrings.DeleteAgentConfirmation,
                                   ApplicationStrings.DeleteAgent,
                                   (s1, e1) =>
                                       {
                                           if (e1.DialogResult != true)
                                           {
                                               return;
                                           }

                                           this.IsBusy = true;

                                           // The client comes from a newly created
                                           // ManagementServiceClientFactory, not from the
                                           // ManagementServiceClientFactory property, so replacing
                                           // the injected factory does not affect deletion.
                                           var client = new ManagementServiceClientFactory().Create();

                                           EventHandler<AsyncCompletedEventArgs> deleteAgentByIdCompleted = null;
                                           deleteAgentByIdCompleted = (s, e) =>
                                               {
                                                   client.DeleteAgentByIdCompleted -= deleteAgentByIdCompleted;
                                                   if (e.Error != null)
                                                   {
                                                       this.IsBusy = false;
                                                       WcfExceptions.HandleWcfException(e.Error);

                                                       return;
                                                   }

                                                   // On success, subscribers are told with null event
                                                   // arguments; IsBusy is not reset on this path.
                                                   if (this.OnDeleted != null)
                                                   {
                                                       this.OnDeleted.Invoke(this, null);
                                                   }
                                               };

                                           client.DeleteAgentByIdCompleted += deleteAgentByIdCompleted;
                                           client.DeleteAgentByIdAsync(this.Id);
                                       });
                           },
                           () => this.CanEdit));
            }
        }

        /// <summary>
        /// Asks the service to restart the agent's backup service, addressed by the model's
        /// AgentGuid; IsBusy is not touched here.
        /// </summary>
        public void RestartBackupService()
        {
            var client = this.ManagementServiceClientFactory.Create();

            EventHandler<RestartBackupServiceCompletedEventArgs> restartBackupServiceCompleted = null;
            restartBackupServiceCompleted = (s, e) =>
            {
                client.RestartBackupServiceCompleted -= restartBackupServiceCompleted;
                if (e.Error != null)
                {
                    this.DialogService.ShowWcfError(e.Error);
                    return;
                }

                // The result is written into the model's availability flag, which through
                // OnModelPropertyChanged refreshes the restart command's CanExecute.
                this.Model.IsNsServiceAvailable = e.Result;
            };

            client.RestartBackupServiceCompleted += restartBackupServiceCompleted;
            client.RestartBackupServiceAsync(this.Model.AgentGuid);
        }

        /// <summary>
        /// At most one XSP device per agent: adding is refused once any XSP device is in Devices,
        /// and it also needs EditBackupJobs, model support and editable device settings.
        /// </summary>
        public bool CanAddXspDevice()
        {
            return !this.Devices.Any(x => x is AgentXspDeviceViewModel)
                   && AuthenticationService.User.Permissions.Contains("EditBackupJobs")
                   && this.Model.SupportsAddXspDevice && !this.DeviceSettingsAreReadOnly;
        }

        /// <summary>
        /// Network devices have no count limit, but they need the same permission, model support
        /// and editable settings.
        /// </summary>
        public bool CanAddNetworkDevice()
        {
            return AuthenticationService.User.Permissions.Contains("EditBackupJobs")
                   && this.Model.SupportsAddNetworkDevice && !this.DeviceSettingsAreReadOnly;
        }

        /// <summary>
        /// Replaces Devices with the service's list for this agent; true asks the server to query
        /// the agent first, false accepts the server's stored list.
        /// </summary>
        public void GetAgentDevices(bool refreshDevicesFromAgent)
        {
            this.IsBusy = true;

            var client = this.ManagementServiceClientFactory.Create();

            EventHandler<GetAgentDevicesCompletedEventArgs> getDeviceListCompleted = null;
            getDeviceListCompleted = (s, e) =>
                {
                    client.GetAgentDevicesCompleted -= getDeviceListCompleted;
                    if (e.Error != null)
                    {
                        this.IsBusy = false;
                        WcfExceptions.HandleWcfException(e.Error);

                        return;
                    }

                    // Clear and AddRange each raise CollectionChanged, which refreshes
                    // AddDeviceCommand's CanExecute through OnDevicesCollectionChanged.
                    this.Devices.Clear();
                    this.Devices.AddRange(AgentDeviceViewModelHelper.MapDevices(this, e.Result));

                    this.IsBusy = false;
                };

            client.GetAgentDevicesCompleted += getDeviceListCompleted;
            client.GetAgentDevicesAsync(this.Model.AgentGuid, refreshDevicesFromAgent);
        }

        /// <summary>
        /// Starts three service calls (the agent by id, all connected agents and all agent groups)
        /// and applies the results only after all three have answered.
        /// </summary>
        public void GetGeneralDetails()
        {
            this.IsBusy = true;

            var client = this.ManagementServiceClientFactory.Create();

            // Take(1) turns each completion event into a sequence of a single value, and removing
            // the handler on completion detaches it from the client.
            var getAgentByIdCompleted =
                Observable.FromEvent<GetAgentByIdCompletedEventArgs>(
                    h => client.GetAgentByIdCompleted += h,
                    h => client.GetAgentByIdCompleted -= h).Take(1).ObserveOnDispatcher();

            var getConnectedAgentsCompleted =
                Observable.FromEvent<GetConnectedAgentsCompletedEventArgs>(
                    h => client.GetConnectedAgentsCompleted += h,
                    h => client.GetConnectedAgentsCompleted -= h).Take(1).ObserveOnDispatcher();

            var getAllGroupsCompleted =
                Observable.FromEvent<GetAllGroupsCompletedEventArgs>(h => client.GetAllGroupsCompleted += h, h => client.GetAllGroupsCompleted -= h)
                          .Take(1)
                          .ObserveOnDispatcher();

            IDisposable whenAllGeneralCompleted = null;
            // ForkJoin emits once, after all three sequences have produced their value, so partial
            // results are never applied; the subscription is declared as null first so its own
            // callback can dispose it.
            whenAllGeneralCompleted =
                ObservableEx
                    .ForkJoin(
                        getAgentByIdCompleted,
                        getConnectedAgentsCompleted,
                        getAllGroupsCompleted,
                        (agentEvent, connectedEvent, groupsEvent) =>
                            Tuple.Create(agentEvent.EventArgs, connectedEvent.EventArgs, groupsEvent.EventArgs))
                    .ObserveOnDispatcher()
                    .Subscribe(
                        results =>
                            {
                                // If HandleErrors reports true for any of the three errors, no
                                // result is applied: the busy flag is cleared and the subscription
                                // disposed.
                                if (WcfExceptions.HandleErrors(new[]
                                    {
                                        results.Item1.Error, results.Item2.Error,
                                        results.Item3.Error
                                    }))
                                {
                                    this.IsBusy = false;
                                    whenAllGeneralCompleted.Dispose();

                                    return;
                                }

                                var agent = results.Item1.Result;
                                var connectedAgents = results.Item2.Result.ToList();
                                // All three flags come from the connected-agents list; for example
                                // an entry with this AgentId and IsNsServiceAvailable false gives
                                // connected true, available false.
                                var isConnected =
                                    connectedAgents.Any(
                                        a => a.AgentId == this.Model.AgentId);
                                var isAvailable =
                                    connectedAgents.Any(
                                        a => a.AgentId == this.Model.AgentId && a.IsNsServiceAvailable);
                                var isVirtualizationSupported =
                                    connectedAgents.Any(
                                        a => a.AgentId == this.Model.AgentId && a.IsVirtualizationSupported);

                                // The flags are set on the fetched agent before it is mapped onto
                                // the model so that mapping does not overwrite them with values
                                // the by-id call did not supply.
                                agent.IsConnected = isConnected;
                                agent.IsNsServiceAvailable = isAvailable;
                                agent.IsVirtualizationSupported = isVirtualizationSupported;
                                AutoMapper.Mapper.Map(agent, this.Model);

                                this.IsConnected = isConnected;
                                this.Available = isAvailable;
                                this.IsVirtualizationSupported = isVirtualizationSupported;

                                // The list is refilled in place, so no Groups setter runs and
                                // SelectedGroup has to be announced by hand below.
                                this.Groups.Clear();
                                foreach (var group in AgentsAndGroupsHierarchy.GetGroupsAsDictionary(
                    AutoMapper.Mapper.Map<IEnumerable<Group1>, IEnumerable<GroupViewModel>>(results.Item3.Result)))
                {
                    this.Groups.Add(group);
                }

                // Tells bindings to look up the selected group again in the refilled list.
                this.OnPropertyChanged(() => this.SelectedGroup);
                                this.IsBusy = false;
                                whenAllGeneralCompleted.Dispose();
                            });

            // All three subscriptions exist before these calls start, so none of the completions
            // can be missed.
            client.GetAgentByIdAsync(this.Model.AgentId);
            client.GetConnectedAgentsAsync();
            client.GetAllGroupsAsync(GroupAccessType.Agent);
        }

        /// <summary>
        /// Raises RequestClose if anything is subscribed; SaveCommand calls this after a save
        /// succeeds.
        /// </summary>
        public virtual void Close()
        {
            if (this.RequestClose != null)
            {
                this.RequestClose();
            }
        }

        /// <summary>
        /// Always allows closing; the method is virtual so subclasses can add checks.
        /// </summary>
        public virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Raises the notice on both the base notifier and the hidden event.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(propertyName, true);
        }

        /// <summary>
        /// Passing false skips the base notifier; OnAgentViewModelPropertyChanged does this because
        /// the base notice has already been raised.
        /// </summary>
        protected void OnPropertyChanged(string propertyName, bool callBaseOnPropertyChanged)
        {
            if (callBaseOnPropertyChanged)
            {
                base.OnPropertyChanged(propertyName);
            }

            // SelectedGroup is derived from Groups and GroupId, so a change to either also
            // announces it through the base notifier.
            if (propertyName == ExpressionHelper.GetPropertyName(() => this.Groups))
            {
                base.OnPropertyChanged(() => this.SelectedGroup);
            }
            else if (propertyName == ExpressionHelper.GetPropertyName(() => this.GroupId))
            {
                base.OnPropertyChanged(() => this.SelectedGroup);
            }

            // Always raised last, after the base notice and any dependent SelectedGroup notice.
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Restarting requires EditAgents, model support, a live connection and a backup service
        /// currently reported as available.
        /// </summary>
        private bool CanRestartBackupService()
        {
            return AuthenticationService.User.Permissions.Contains("EditAgents")
                   && this.Model.SupportsRestartNsService && this.Model.IsConnected && this.Model.IsNsServiceAvailable;
        }

        /// <summary>
        /// Relays base notices for IsBusy and SelectedGroup to the hidden event only, passing false
        /// so the base notice is not raised again.
        /// </summary>
        private void OnAgentViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.IsBusy)
                || e.PropertyName == ExpressionHelper.GetPropertyName(() => this.SelectedGroup))
            {
                this.OnPropertyChanged(e.PropertyName, false);
            }
        }

        /// <summary>
        /// Maps a model change to the computed property that reads it; only the first matching case
        /// acts, and unlisted model properties raise nothing here.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var propertyNames = new List<string>
                {
                    ExpressionHelper.GetPropertyName(() => this.Model.OperatingSystemName),
                    ExpressionHelper.GetPropertyName(() => this.Model.OperatingSystemEdition),
                    ExpressionHelper.GetPropertyName(() => this.Model.OperatingSystemServicePack),
                    ExpressionHelper.GetPropertyName(() => this.Model.OperatingSystemArchitecture)
                };

            // Any of the four OS fields changes the combined OSInfo text, which is announced only
            // through the base notifier.
            if (propertyNames.Contains(e.PropertyName))
            {
                base.OnPropertyChanged(() => this.OSInfo);

                return;
            }

            // The model and this class both call the property GroupId, so the name is passed on as
            // is, and that also announces SelectedGroup.
            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.GroupId))
            {
                this.OnPropertyChanged(e.PropertyName);

                return;
            }

            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.AgentId))
            {
                this.OnPropertyChanged(ExpressionHelper.GetPropertyName(() => this.Id));

                return;
            }

            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.FriendlyName))
            {
                this.OnPropertyChanged(ExpressionHelper.GetPropertyName(() => this.Name));

                return;
            }

            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.LatestNote))
            {
                this.OnPropertyChanged(ExpressionHelper.GetPropertyName(() => this.LastNote));

                return;
            }

            // The restart command's CanExecute depends on this flag; if the command has not been
            // created yet there is nothing to refresh.
            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.IsNsServiceAvailable))
            {
                if (this.restartBackupServiceCommand != null)
                {
                    this.restartBackupServiceCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Any add, remove or reset of Devices can change CanAddXspDevice, so the AddDeviceCommand
        /// is re-queried once it exists.
        /// </summary>
        private void OnDevicesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.addDeviceCommand != null)
            {
                this.addDeviceCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
