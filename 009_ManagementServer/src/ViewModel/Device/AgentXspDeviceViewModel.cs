/*
 * Backs the editing form for one agent's xSP device: it holds the device's connection, credential,
 * encryption-key, throttling and temporary-folder settings, validates them, and offers a command
 * that asks the server to empty the device's temporary folder. Each setter ignores ordinal-equal
 * values and sends real changes through OnPropertyChanged(string), which notifies the base class,
 * re-raises or revalidates dependent properties, and then raises this class's own PropertyChanged
 * event. Conditional rules registered in the constructor tie credentials to WindowsAuthentication
 * and keys to SpecifySecretKey, so those flags must re-notify their dependents. Changes reported
 * by the base class come back in through a handler that forwards selected ones without calling the
 * base again.
 */
using System;
using System.Linq;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;
using ManagementServer.ViewModel.AgentsAndGroups;
using ManagementServer.ManagementService;
using System.ComponentModel;

using Telerik.Windows.Controls;

using ManagementServer.Common;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Client.Common.Helpers.Extensions;

namespace ManagementServer.ViewModel.Device
{
    public class AgentXspDeviceViewModel : EditableAgentDeviceViewModel<AgentXspDeviceViewModel>
    {
        /// <summary>
        /// Placeholder shown as the temporary directory until the user picks a real path; the
        /// BackupDir rule exempts exactly this text from the Windows-path check.
        /// </summary>
        private const string DefaultBackupDir = "[DefaultTemporaryDirectory]";

        /// <summary>
        /// With the error flag set to true, any compiled call to this constructor fails to build,
        /// while reflection-based serializers can still invoke it; it chains to the real
        /// constructor with a fresh AgentViewModel.
        /// </summary>
        [Obsolete("Parameter-less constructor is used only for serialization", true)]
        public AgentXspDeviceViewModel() : this(new AgentViewModel()) { }

        public AgentXspDeviceViewModel(AgentViewModel viewModel)
            : base("xSP", viewModel)
        {
            // An empty handler is attached up front so the unconditional PropertyChanged(this,
            // ...) call at the end of OnPropertyChanged never hits a null event, even before any
            // view subscribes.
            PropertyChanged = delegate(object sender, PropertyChangedEventArgs eventArgs) { };

            // Defaults are assigned through the setters, so each one also raises change
            // notifications; all three sit inside their Range attributes (1-65535, 1-100,
            // 1-2097151).
            ServerPort = 308;
            ThrottleValue = 100;
            BandwidthValue = 97;
            BackupDir = DefaultBackupDir;

            // Username is required only without Windows authentication: with WindowsAuthentication
            // true an empty name passes, with it false an empty name shows UsernameIsRequired.
            AddValidationFor(() => UserName).When(x =>
                !x.WindowsAuthentication && string.IsNullOrEmpty(x.UserName))
                .Show(Assets.Resources.ApplicationStrings.UsernameIsRequired);

            AddValidationFor(() => Password).When(x =>
                !x.WindowsAuthentication && string.IsNullOrEmpty(x.Password))
                .Show(Assets.Resources.ApplicationStrings.PasswordIsRequired);

            // The mismatch check runs only when Password is non-empty, so Password "" with
            // ConfirmPassword "x" raises no error, while "abc" against "abd" does; comparison is
            // ordinal, so case differences count.
            AddValidationFor(() => ConfirmPassword).When(x =>
                !x.WindowsAuthentication && (!string.IsNullOrEmpty(x.Password) && string.CompareOrdinal(x.Password, x.ConfirmPassword) != 0))
                .Show(Assets.Resources.ApplicationStrings.PasswordConfirmationDoesNotMatchThePassword);

            // Same pattern as the password pair, keyed on SpecifySecretKey instead of
            // WindowsAuthentication: the key and its confirmation are checked only when a key is
            // to be specified.
            AddValidationFor(() => SecretKey).When(x =>
                x.SpecifySecretKey && string.IsNullOrEmpty(x.SecretKey))
                .Show(Assets.Resources.ApplicationStrings.EncryptionKeyIsRequired);

            AddValidationFor(() => ConfirmSecretKey).When(x =>
                x.SpecifySecretKey && (!string.IsNullOrEmpty(x.SecretKey) && string.CompareOrdinal(x.SecretKey, x.ConfirmSecretKey) != 0))
                .Show(Assets.Resources.ApplicationStrings.EncryptionKeyConfirmationDoesNotMatchTheSecretKey);

            // The placeholder default is allowed as-is; any other text must pass
            // IsValidWindowsPath(true) to clear the TemporaryDirectoryIsInvalid error.
            AddValidationFor(() => BackupDir).When(x => x.BackupDir != DefaultBackupDir && !x.BackupDir.IsValidWindowsPath(true))
                .Show(Assets.Resources.ApplicationStrings.TemporaryDirectoryIsInvalid);

            // Subscribes to the base class's event, not this class's own PropertyChanged, so
            // changes the base raises on its own (busy, deleted, status) reach
            // OnAgentXspDeviceViewModelPropertyChanged.
            base.PropertyChanged += OnAgentXspDeviceViewModelPropertyChanged;
        }

        #region Non-serialized properties

        /// <summary>
        /// Created lazily by EmptyTemporaryDirectoryCommand and then reused, so every binding gets
        /// the same command instance.
        /// </summary>
        private RelayCommand emptyTemporaryDirectoryCommand;

        /// <summary>
        /// Declared in this class and raised last in OnPropertyChanged(string, bool), after the
        /// base notification and any dependent updates have run.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Serialized properties

        private string iPAddress;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "ServerAddress")]
        [StringLength(64, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "ServerAddressIsRestrictedTo64Characters")]
        [Required(ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "ServerAddressIsRequired")]
        public string IPAddress
        {
            get { return iPAddress; }
            set
            {
                // Ordinal comparison means only an exact text change notifies; assigning the same
                // string does nothing, which keeps the dependent re-notifications in
                // OnPropertyChanged from running needlessly.
                if (string.Equals(iPAddress, value, StringComparison.Ordinal))
                    return;

                iPAddress = value;
                OnPropertyChanged("IPAddress");
            }
        }

        private long serverPort;

        /// <summary>
        /// Defaults to 308 in the constructor; values outside 1-65535 produce the
        /// ServerPortMustBeBetween1_65535 error.
        /// </summary>
        [Range(1, 65535, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "ServerPortMustBeBetween1_65535")]
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "ServerPort")]
        public long ServerPort
        {
            get { return serverPort; }
            set
            {
                if (serverPort == value)
                    return;

                serverPort = value;
                OnPropertyChanged("ServerPort");
            }
        }

        private bool windowsAuthentication;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "WindowsAuthentication")]
        public bool WindowsAuthentication
        {
            get { return windowsAuthentication; }
            set
            {
                if (windowsAuthentication == value)
                    return;

                windowsAuthentication = value;
                // Flipping this flag changes whether the UserName, Password and ConfirmPassword
                // rules apply, which is why OnPropertyChanged re-raises all three for it.
                OnPropertyChanged("WindowsAuthentication");
            }
        }

        private string userName;

        [StringLength(64, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "UsernameIsRestrictedTo64Characters")]
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "Username")]
        public string UserName
        {
            get { return userName; }
            set
            {
                if (string.Equals(userName, value, StringComparison.Ordinal))
                    return;

                userName = value;
                OnPropertyChanged("UserName");
            }
        }

        private string password;

        [StringLength(64, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "PasswordIsRestrictedTo64Characters")]
        public string Password
        {
            get { return password; }
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal))
                    return;

                password = value;
                // Triggers a ConfirmPassword re-notification in OnPropertyChanged, because the
                // confirmation rule compares against this value.
                OnPropertyChanged("Password");
            }
        }

        private string confirmPassword;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "ConfirmPassword")]
        public string ConfirmPassword
        {
            get { return confirmPassword; }
            set
            {
                if (string.Equals(confirmPassword, value, StringComparison.Ordinal))
                    return;

                confirmPassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }

        private bool specifySecretKey;

        /// <summary>
        /// Gates the SecretKey and ConfirmSecretKey rules; changing it re-raises both so their
        /// errors appear or clear at once.
        /// </summary>
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "UsePasswordForEncryptionKey")]
        public bool SpecifySecretKey
        {
            get { return specifySecretKey; }
            set
            {
                if (specifySecretKey == value)
                    return;

                specifySecretKey = value;
                OnPropertyChanged("SpecifySecretKey");
            }
        }

        private bool forceSetSecretKey = false;

        public bool ForceSetSecretKey
        {
            get { return forceSetSecretKey; }
            set
            {
                if (forceSetSecretKey == value)
                    return;

                forceSetSecretKey = value;
                OnPropertyChanged("ForceSetSecretKey");
            }
        }

        private bool forceUsePasswordForKey = false;

        public bool ForceUsePasswordForKey
        {
            get { return forceUsePasswordForKey; }
            set
            {
                if (forceUsePasswordForKey == value)
                    return;

                forceUsePasswordForKey = value;
                OnPropertyChanged("ForceUsePasswordForKey");
            }
        }

        private string secretKey;

        [StringLength(64, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "EncryptionKeyIsRestrictedTo64Characters")]
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "EncryptionKey")]
        public string SecretKey
        {
            get { return secretKey; }
            set
            {
                if (string.Equals(secretKey, value, StringComparison.Ordinal))
                    return;

                secretKey = value;
                // Besides the base notification, OnPropertyChanged explicitly validates SecretKey
                // and re-raises ConfirmSecretKey, since the confirmation depends on it.
                OnPropertyChanged("SecretKey");
            }
        }

        private string confirmSecretKey;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "ConfirmEncryptionKey")]
        public string ConfirmSecretKey
        {
            get { return confirmSecretKey; }
            set
            {
                if (string.Equals(confirmSecretKey, value, StringComparison.Ordinal))
                    return;

                confirmSecretKey = value;
                OnPropertyChanged("ConfirmSecretKey");
            }
        }

        private string secretKeyHint;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "EncryptionKeyHint")]
        [StringLength(64, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "EncryptionKeyHintIsRestrictedTo64Characters")]
        public string SecretKeyHint
        {
            get { return secretKeyHint; }
            set
            {
                if (string.Equals(secretKeyHint, value, StringComparison.Ordinal))
                    return;

                secretKeyHint = value;
                OnPropertyChanged("SecretKeyHint");
            }
        }

        private bool sendDeletedFiles;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "SendDeletedFiles")]
        public bool SendDeletedFiles
        {
            get { return sendDeletedFiles; }
            set
            {
                if (sendDeletedFiles == value)
                    return;

                sendDeletedFiles = value;
                OnPropertyChanged("SendDeletedFiles");
            }
        }

        private bool bandwidthLimited;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "LimitNetworkBandwidth")]
        public bool BandwidthLimited
        {
            get { return bandwidthLimited; }
            set
            {
                if (bandwidthLimited == value)
                    return;

                bandwidthLimited = value;
                OnPropertyChanged("BandwidthLimited");
            }
        }

        private long bandwidthValue;

        /// <summary>
        /// Constructor default is 97; the accepted range is 1 to 2097151.
        /// </summary>
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "MaximumNetworkBandwidth")]
        [Range(1, 2097151, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "MaximumNetworkBandwidthMustBeBetween1_2097151")]
        public long BandwidthValue
        {
            get { return bandwidthValue; }
            set
            {
                if (bandwidthValue == value)
                    return;

                bandwidthValue = value;
                OnPropertyChanged("BandwidthValue");
            }
        }

        private long throttleValue;

        /// <summary>
        /// Constructor default is 100, the top of the allowed 1-100 range.
        /// </summary>
        [Range(1, 100, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "CpuUtilizationMustBeBetween1_100")]
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "CPUUtilization")]
        public long ThrottleValue
        {
            get { return throttleValue; }
            set
            {
                if (throttleValue == value)
                    return;

                throttleValue = value;
                OnPropertyChanged("ThrottleValue");
            }
        }

        private string backupDir;

        /// <summary>
        /// Must be non-empty and at most 256 characters; the constructor's extra rule then requires
        /// either the placeholder or a valid Windows path.
        /// </summary>
        [StringLength(256, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "TemporaryDirectoryIsRestrictedTo256Characters")]
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "TemporaryDirectory")]
        [Required(ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "TemporaryDirectoryIsRequired")]
        public string BackupDir
        {
            get { return backupDir; }
            set
            {
                if (string.Equals(backupDir, value, StringComparison.Ordinal))
                    return;

                backupDir = value;
                OnPropertyChanged("BackupDir");
            }
        }

        private bool secretBlockBackup;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "BlockIfMasterKeyIsOn")]
        public bool SecretBlockBackup
        {
            get { return secretBlockBackup; }
            set
            {
                if (secretBlockBackup == value)
                    return;

                secretBlockBackup = value;
                OnPropertyChanged("SecretBlockBackup");
            }
        }

        private long encryptionType;

        /// <summary>
        /// Only values 0 through 30 pass validation; the meaning of each number is not defined
        /// here.
        /// </summary>
        [Range(0, 30, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "EncryptionTypeMustBeBetween0_30")]
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "EncryptionType")]
        public long EncryptionType
        {
            get { return encryptionType; }
            set
            {
                if (encryptionType == value)
                    return;

                encryptionType = value;
                OnPropertyChanged("EncryptionType");
            }
        }

        private bool forceDESEncryption;

        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "ForceDESEncryption")]
        public bool ForceDESEncryption
        {
            get { return forceDESEncryption; }
            set
            {
                if (forceDESEncryption == value)
                    return;

                forceDESEncryption = value;
                OnPropertyChanged("ForceDESEncryption");
            }
        }

        private string rootPath;

        /// <summary>
        /// Marked non-editable, so forms built from these attributes show it read-only, though the
        /// setter still accepts changes from code.
        /// </summary>
        [Display(ResourceType = typeof(Assets.Resources.ApplicationStrings), Name = "ConfigurationPath", Description = "TheFileSystemPathWhereTheDeviceConfigurationFilesExBackupClientIniAreSaved")]
        [Editable(false)]
        [StringLength(256, ErrorMessageResourceType = typeof(Assets.Resources.ApplicationStrings), ErrorMessageResourceName = "ConfigurationPathIsRestrictedTo256Characters")]
        public string RootPath
        {
            get { return rootPath; }
            set
            {
                if (string.Equals(rootPath, value, StringComparison.Ordinal))
                    return;

                rootPath = value;
                OnPropertyChanged("RootPath");
            }
        }

        #endregion

        #region Non-serialized read-only properties

        public bool CanEmptyTempDirectory
        {
            // True only when the current user has the EditAgents permission, the agent's device
            // settings are not read-only, the device is not deleted, has an AgentDeviceId, its
            // agent is connected, and its status is not Failure; any one failing disables the
            // command.
            get { return ManagementServer.Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditAgents") && !Agent.Model.DeviceSettingsAreReadOnly && !IsDeleted && AgentDeviceId.HasValue && Agent.AgentViewModel.Connected && (DeviceStatusType != DeviceStatusType.Failure); }
        }

        #endregion

        #region Non-serialized read-only properties exposed as Commands

        public ICommand EmptyTemporaryDirectoryCommand
        {
            get
            {
                // The command's CanExecute re-reads CanEmptyTempDirectory on each query.
                return emptyTemporaryDirectoryCommand ?? (emptyTemporaryDirectoryCommand = new RelayCommand(() =>
                {
                    // Busy is set before the confirmation dialog opens, so the cancel branch below
                    // must clear it again.
                    IsBusy = true;
                    var title = Assets.Resources.ApplicationStrings.EmptyTemporaryDirectory;
                    DialogService.ShowConfirm(Assets.Resources.ApplicationStrings.AreYouSureYouWantToDeleteTheTemporaryBackupFilesFolders_ThisWillRemoveAllTheStoredFilesUsedForTheFastBitBackupProcess, title , (s, e) =>
                    {
                        if (e.DialogResult != true)
                        {
                            IsBusy = false;
                            return;
                        }

                        // A new service client is created for each confirmed request, so the
                        // completion handler below belongs to this one call only.
                        var client = Agent.ManagementServiceClientFactory.Create();

                        IsBusy = true;

                        // Declared as null first so the delegate body can refer to itself and
                        // detach.
                        EventHandler<EmptyAgentXspDeviceTemporaryFolderCompletedEventArgs> emptyTempFolderCompleted = null;

                        emptyTempFolderCompleted = delegate(object sender, EmptyAgentXspDeviceTemporaryFolderCompletedEventArgs e1)
                        {
                            // Unsubscribes on the first completion so the handler runs once and
                            // the client no longer references this view model.
                            client.EmptyAgentXspDeviceTemporaryFolderCompleted -= emptyTempFolderCompleted;

                            // On a transport or service error the result is not read; busy is
                            // cleared and the exception handed to the shared WCF handler.
                            if (e1.Error != null)
                            {
                                IsBusy = false;
                                Helpers.WcfExceptions.HandleWcfException(e1.Error);
                                return;
                            }
                            // The server's message is shown either way; success uses a plain
                            // message box, failure a warning, both titled with the command name.
                            if (e1.Result.Success)
                            {
                                DialogService.ShowMessageBox(e1.Result.Message, title);
                            }
                            else
                            {
                                DialogService.ShowWarning(e1.Result.Message, title);
                            }
                            IsBusy = false;
                        };

                        // Builds the model from the current property values if none exists yet,
                        // since the request sends Model; the as-cast yields null if the model is
                        // not an AgentXspDevice.
                        if (Model == null)
                            UpdateModel();

                        // The handler is attached before the async call starts so a fast
                        // completion cannot be missed.
                        client.EmptyAgentXspDeviceTemporaryFolderCompleted += emptyTempFolderCompleted;
                        client.EmptyAgentXspDeviceTemporaryFolderAsync(Agent.Model.AgentGuid, Model as AgentXspDevice);
                    });
                }, () => CanEmptyTempDirectory));
            }
        }

        #endregion

        /// <summary>
        /// Entry point used by every setter; always notifies the base class before the dependent
        /// updates.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName, true);
        }

        /// <summary>
        /// When callBaseOnPropertyChanged is false only the dependent updates and this class's
        /// event run; the base-event handler passes false because the base has already reported
        /// that change.
        /// </summary>
        protected void OnPropertyChanged(string propertyName, bool callBaseOnPropertyChanged)
        {
            if (callBaseOnPropertyChanged)
                base.OnPropertyChanged(propertyName);

            // The rules for UserName, Password and ConfirmPassword depend on this flag, so all
            // three are re-raised when it changes.
            if (propertyName == Helpers.ExpressionHelper.GetPropertyName(() => WindowsAuthentication))
                OnPropertyChanged(() => UserName, () => Password, () => ConfirmPassword);
            else if (propertyName == Helpers.ExpressionHelper.GetPropertyName(() => Password))
                OnPropertyChanged(() => ConfirmPassword);
            else if (propertyName == Helpers.ExpressionHelper.GetPropertyName(() => ConfirmPassword))
                ValidateProperty(() => ConfirmPassword);

            else if (propertyName == Helpers.ExpressionHelper.GetPropertyName(() => SpecifySecretKey))
                OnPropertyChanged(() => SecretKey, () => ConfirmSecretKey);
            else if (propertyName == Helpers.ExpressionHelper.GetPropertyName(() => SecretKey))
            {
                // The key is validated directly and then ConfirmSecretKey is re-raised, so a new
                // key both checks itself and rechecks its confirmation.
                ValidateProperty(() => SecretKey);
                OnPropertyChanged(() => ConfirmSecretKey);
            }
            else if (propertyName == Helpers.ExpressionHelper.GetPropertyName(() => ConfirmSecretKey))
                ValidateProperty(() => ConfirmSecretKey);

            else if (propertyName == Helpers.ExpressionHelper.GetPropertyName(() => IsDeleted))
            {
                // Deletion changes what can be done with the device, so the three capability
                // properties are re-raised and the undelete command re-queries CanExecute.
                OnPropertyChanged(() => CanDelete, () => CanView, () => CanEdit);

                if (UndeleteRelayCommand != null)
                    UndeleteRelayCommand.RaiseCanExecuteChanged();
            }

            // Each re-raise above recurses through this method; for example, a
            // WindowsAuthentication change re-raises UserName, Password and ConfirmPassword, and
            // the Password pass re-raises ConfirmPassword once more before the outer event fires
            // here.
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Forwards only three base notifications: a DeviceStatusUpdated change refreshes CanEdit
        /// through the full path, while IsBusy and IsDeleted go through without re-calling the
        /// base, so the IsDeleted branch in OnPropertyChanged still runs.
        /// </summary>
        private void OnAgentXspDeviceViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Helpers.ExpressionHelper.GetPropertyName(() => DeviceStatusUpdated))
                OnPropertyChanged(() => CanEdit);
            else if (e.PropertyName == Helpers.ExpressionHelper.GetPropertyName(() => IsBusy) || e.PropertyName == Helpers.ExpressionHelper.GetPropertyName(() => IsDeleted))
            {
                OnPropertyChanged(e.PropertyName, false);
            }
        }

        /// <summary>
        /// Turns each property lambda into its name and sends it through OnPropertyChanged(string),
        /// so dependents of the named properties are updated too.
        /// </summary>
        private void OnPropertyChanged(params System.Linq.Expressions.Expression<Func<object>>[] propertyExpressions)
        {
            foreach (var propertyExpression in propertyExpressions)
                OnPropertyChanged(Helpers.ExpressionHelper.GetPropertyName(propertyExpression));
        }
    }
}
