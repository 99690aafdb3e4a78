/*
 * Backs a dialog that adds a new hypervisor host for one agent, or edits or deletes an existing
 * one. The constructor fills the two host types, copies an existing host's fields into the
 * bindable properties and registers validation rules. SaveCommand later adds the credential rules
 * and validates. It then builds a VMware or Hyper-V object with an encrypted password and sends it
 * to the management service as an add or an update. DeleteCommand asks for confirmation before
 * calling the delete operation. Each service call ends in a completion handler that clears IsBusy,
 * reports errors through DialogService and, on success, raises RequestClose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Helpers.Extensions;
using ManagementServer.ManagementService;
using GalaSoft.MvvmLight.Command;
using ManagementServer.Helpers;
using System.ComponentModel.DataAnnotations;
using Encryption;
using Telerik.Windows.Controls;

namespace ManagementServer.ViewModel.Virtualization
{
    /// <summary>
    /// View model for the host dialog. Its state lives in the private fields below. Most setters
    /// raise change notifications, often also for SaveCommand or DeleteCommand, so bindings to
    /// those command properties are refreshed after a change.
    /// </summary>
    public class ManageHypervisorHostViewModel : BindingModelBase<ManageHypervisorHostViewModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// Maps each host type to its display string. FillHostTypes fills it once from the
        /// constructor. The constructor matches an existing host's Type text against the values,
        /// not the keys.
        /// </summary>
        private readonly Dictionary<HostType, string> hostTypes = new Dictionary<HostType, string>();
        private KeyValuePair<HostType, string> selectedHostType;
        private RelayCommand<ManageHypervisorHostViewModel> closeCommand;
        private RelayCommand<ManageHypervisorHostViewModel> saveCommand;
        private RelayCommand<ManageHypervisorHostViewModel> deleteCommand;
        private string hostButtonContent;
        private bool isSaveButtonEnabled;
        private bool usingAltCredentialsChecked;
        private bool isNew;
        private IManagementServiceClientFactory managementServiceClientFactory;
        private bool isHostTypeEnabled;
        private bool isBusy;
        private HyperVisor hyperVisor;
        private string title;
        private string userName;
        private string password;
        private string address;
        private string aliasName;
        private bool credentialCheckEnabled;
        private bool userCredentialsRequired;
        private IDialogService dialogService;
        private Guid agentId;
        /// <summary>
        /// Set on the first run of SaveCommand so the username and password rules are registered
        /// only once per view model.
        /// </summary>
        private bool credentialValidationAdded;

        /// <summary>
        /// isNew selects between add and edit. For an edit, hyperVisor must be the stored host
        /// whose Type, UserName, Password, Address and Name seed the form. DialogService is not set
        /// here and must be assigned before Save or Delete runs.
        /// </summary>
        public ManageHypervisorHostViewModel(Guid agentId, IManagementServiceClientFactory managementServiceClientFactory, HyperVisor hyperVisor, bool isNew)
        {
            IsNew = isNew;
            AgentId = agentId;
            HyperVisor = hyperVisor;
            ManagementServiceClientFactory = managementServiceClientFactory;
            // Must run before the existing host's type is looked up below, since that lookup
            // searches this dictionary.
            FillHostTypes();

            Title = IsNew ? ApplicationStrings.AddVirtualMachine : ApplicationStrings.ManageHypervisorMachine;
            IsHostTypeEnabled = true;

            if (!IsNew)
            {
                // Trim removes padding around the stored type text so it can equal a display
                // string in hostTypes exactly.
                string hypervisorType = hyperVisor.Type.Trim();

                // Single throws unless exactly one display string equals the trimmed type, so an
                // unrecognised type stops construction. Setting the property also sets
                // CredentialCheckEnabled and UserCredentialsRequired for that type.
                SelectedHostType =
                    hostTypes.Single(
                        x => x.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) == hypervisorType);

                // A stored Hyper-V host whose username and password are both longer than one
                // character is treated as using alternate credentials. For example, a Hyper-V host
                // with a saved account gets the box ticked, which turns UserCredentialsRequired
                // back on after the host type setter cleared it.
                if (selectedHostType.Key == HostType.Hyperv
                    && hyperVisor.UserName.Length > 1
                        && hyperVisor.Password.Length > 1)
                {
                    CredentialCheckEnabled = true;
                    // Ticking the box empties UserName and Password, which is why the stored
                    // values are copied only after this step; in the reverse order the loaded
                    // credentials would be wiped.
                    UsingAltCredentialsChecked = true;
                    PropertyChanged.Raise(() => CredentialCheckEnabled);
                    PropertyChanged.Raise(() => UsingAltCredentialsChecked);
                }

                UserName = hyperVisor.UserName;
                Password = hyperVisor.Password;
                Address = hyperVisor.Address;
                AliasName = hyperVisor.Name;
                // An existing host's type is fixed; only the add form lets the user pick it.
                IsHostTypeEnabled = false;
            }

            // The rule applies when the alias is null or empty and shows the alias message. The
            // address rule below works the same way.
            AddValidationFor(() => AliasName).When(x => string.IsNullOrEmpty(x.AliasName))
                .Show(ApplicationStrings.AliasNameIsRequired);

            AddValidationFor(() => Address)
                .When(x => string.IsNullOrEmpty(x.Address))
                .Show(ApplicationStrings.HostAddressIsRequired);

            // The host type rule is registered only for new hosts, since an existing host's type
            // comes from storage and its selector is disabled.
            if (IsNew)
            {
                AddValidationFor(() => SelectedHostType)
                .When(x => string.IsNullOrEmpty(x.SelectedHostType.Value))
                .Show(ApplicationStrings.HostTypeIsRequired); 
            }
        }

        /// <summary>
        /// Raised directly by the Raise calls in the constructor and in the host type and
        /// credential setters, in addition to the OnPropertyChanged calls.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised by Close to ask the hosting view to shut the dialog; it may have no subscribers.
        /// </summary>
        public event Action RequestClose;

        /// <summary>
        /// Drives the button text and whether delete is allowed, so a change notifies those
        /// dependents and both commands as well.
        /// </summary>
        public bool IsNew
        {
            get { return isNew; }
            set
            {
                if (isNew == value) return;
                isNew = value;
                this.OnPropertyChanged("HostButtonContent");
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged("IsDeleteButtonEnabled");
                this.OnPropertyChanged("DeleteCommand");
                this.OnPropertyChanged(() => IsNew);
            }
        }

        /// <summary>
        /// Creates a new client for each save or delete call, so it must be set before either
        /// command runs.
        /// </summary>
        public IManagementServiceClientFactory ManagementServiceClientFactory
        {
            get { return managementServiceClientFactory; }
            set
            {
                if (ReferenceEquals(managementServiceClientFactory, value)) return;
                managementServiceClientFactory = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged("DeleteCommand");
                this.OnPropertyChanged(() => ManagementServiceClientFactory);
            }
        }

        /// <summary>
        /// Bound to the host type selector. It is true after construction and switched off for an
        /// existing host.
        /// </summary>
        public bool IsHostTypeEnabled
        {
            get { return isHostTypeEnabled; }
            set
            {
                if (isHostTypeEnabled == value)
                {
                    return;
                }
                isHostTypeEnabled = value;
                this.OnPropertyChanged(() => IsHostTypeEnabled);
            }
        }

        /// <summary>
        /// Gets or sets the flag whenever the form is busy.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // Set to true before a service call and back to false in its completion handler,
                // on both success and error.
                if (isBusy == value) return;
                isBusy = value;
                this.OnPropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Gets or sets selected hyperVisor.
        /// </summary>
        public HyperVisor HyperVisor
        {
            get { return hyperVisor; }
            set
            {
                // Compared by reference, so assigning a different object with equal contents still
                // raises notifications.
                if (ReferenceEquals(hyperVisor, value)) return;
                hyperVisor = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged("DeleteCommand");
                this.OnPropertyChanged(() => HyperVisor);
            }
        }

        /// <summary>
        /// Exposes the live dictionary as the selector's items, holding exactly the two entries
        /// added in FillHostTypes.
        /// </summary>
        public Dictionary<HostType, string> HostTypes
        {
            get
            {
                return hostTypes;
            }
        }

        /// <summary>
        /// Set once in the constructor: the add text for a new host, the manage text otherwise.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                if (String.Equals(title, value))
                {
                    return;
                }
                title = value;
                this.OnPropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// The rule that SaveCommand registers requires a name only when credentials are needed. An
        /// empty name therefore passes for a Hyper-V host without alternate credentials.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Username")]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "Username")]
        public string UserName
        {
            get { return userName; }
            set
            {
                if (String.Equals(userName, value))
                {
                    return;
                }

                userName = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged(() => UserName);
            }
        }

        /// <summary>
        /// Held as plain text while the form is open; SaveCommand encrypts it only when building
        /// the object sent to the service.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "Password")]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "PasswordIsRequired")]
        public string Password
        {
            get { return password; }
            set
            {
                if (String.Equals(password, value))
                {
                    return;
                }

                password = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged(() => Password);
            }
        }

        [Display(ResourceType = typeof(ApplicationStrings), Name = "Address")]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "HostAddressIsRequired")]
        public string Address
        {
            get { return address; }
            set
            {
                if (String.Equals(address, value))
                {
                    return;
                }

                address = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged(() => Address);
            }
        }

        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "AliasNameIsRequired")]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "AliasName")]
        public string AliasName
        {
            get { return aliasName; }
            set
            {
                if (String.Equals(aliasName, value))
                {
                    return;
                }
                aliasName = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged(() => AliasName);
            }
        }

        /// <summary>
        /// Unlike the other setters, this one has no equality check. Assigning the same pair again
        /// still raises notifications and resets both credential flags.
        /// </summary>
        [Display(ResourceType = typeof(ApplicationStrings), Name = "HostType")]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "HostTypeIsRequired")]
        public KeyValuePair<HostType, string> SelectedHostType
        {
            get
            {
                return selectedHostType;
            }
            set
            {
                selectedHostType = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged(() => SelectedHostType);

                // Hyper-V enables the alternate-credentials box and does not require credentials
                // by default. Any other type, which here can only be VMware, disables the box and
                // requires credentials. For example, picking VMware gives CredentialCheckEnabled
                // false and UserCredentialsRequired true.
                if (selectedHostType.Key == HostType.Hyperv)
                {
                    CredentialCheckEnabled = true;
                    UserCredentialsRequired = false;
                }
                else
                {
                    CredentialCheckEnabled = false;
                    UserCredentialsRequired = true;
                }
                PropertyChanged.Raise(() => CredentialCheckEnabled);
                PropertyChanged.Raise(() => UserCredentialsRequired);
            }
        }

        /// <summary>
        /// Ticking or unticking the box sets UserCredentialsRequired to match and empties both
        /// credential fields, so switching modes never keeps an old username or password.
        /// </summary>
        public bool UsingAltCredentialsChecked
        {
            get
            {
                return usingAltCredentialsChecked;
            }
            set
            {
                if (usingAltCredentialsChecked == value) return;

                usingAltCredentialsChecked = value;
                this.OnPropertyChanged(() => UsingAltCredentialsChecked);

                UserCredentialsRequired = value;
                UserName = string.Empty;
                Password = string.Empty;
                PropertyChanged.Raise(() => UserName);
                PropertyChanged.Raise(() => Password);
                PropertyChanged.Raise(() => UserCredentialsRequired);

            }
        }

        /// <summary>
        /// Set true only for Hyper-V, by the host type setter and by the constructor for a stored
        /// Hyper-V host with credentials.
        /// </summary>
        public bool CredentialCheckEnabled
        {
            get
            {
                return credentialCheckEnabled;
            }
            set
            {
                if (credentialCheckEnabled == value) return;

                credentialCheckEnabled = value;
                this.OnPropertyChanged(() => CredentialCheckEnabled);
            }
        }

        /// <summary>
        /// Set by both the host type setter and the alternate-credentials setter, so its value
        /// reflects whichever ran last. The credential rules in SaveCommand also check for VMware
        /// directly.
        /// </summary>
        public bool UserCredentialsRequired
        {
            get
            {
                return userCredentialsRequired;
            }
            set
            {
                if (userCredentialsRequired == value) return;

                userCredentialsRequired = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged(() => UserCredentialsRequired);

            }
        }

        /// <summary>
        /// The getter recomputes the text from IsNew on every read, so a value stored through the
        /// setter is replaced the next time the property is read. IsNew's setter raises this
        /// property's change.
        /// </summary>
        public string HostButtonContent
        {
            get
            {
                hostButtonContent = IsNew ? ApplicationStrings.Add : ApplicationStrings.Update;
                return hostButtonContent;
            }
            set
            {
                if (String.Equals(hostButtonContent, value))
                {
                    return;
                }
                hostButtonContent = value;
                this.OnPropertyChanged(() => HostButtonContent);
            }
        }

        /// <summary>
        /// Shows service errors, result messages and the delete confirmation. Nothing in this class
        /// assigns it, so the owner must set it.
        /// </summary>
        public IDialogService DialogService
        {
            get { return dialogService; }
            set
            {
                if (ReferenceEquals(dialogService, value)) return;
                dialogService = value;
                this.OnPropertyChanged("DeleteCommand");
                this.OnPropertyChanged(() => DialogService);
            }
        }

        /// <summary>
        /// Identifies the agent whose host is changed and is passed to each add, update and delete
        /// call.
        /// </summary>
        public Guid AgentId
        {
            get { return agentId; }
            set
            {
                if (agentId == value) return;
                agentId = value;
                this.OnPropertyChanged("SaveCommand");
                this.OnPropertyChanged("DeleteCommand");
                this.OnPropertyChanged(() => AgentId);
            }
        }

        /// <summary>
        /// Created once on first read and always executable; it ignores its parameter and raises
        /// RequestClose.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return closeCommand ?? (closeCommand = new RelayCommand<ManageHypervisorHostViewModel>(
                    viewModel => Close(),
                    viewModel => true));
            }
        }

        /// <summary>
        /// Always executable. Validation inside the command decides whether the save goes ahead,
        /// and IsNew decides whether it adds or updates.
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                return saveCommand ?? (saveCommand = new RelayCommand<ManageHypervisorHostViewModel>(
                    viewModel =>
                    {
                        // Credential rules are added once, at the first save, and check on each
                        // validation whether they apply, because that depends on the host type and
                        // the alternate-credentials box, and both can change after construction.
                        // VMware always requires credentials; Hyper-V
                        // requires them only while alternate credentials are in use.
                        if (!credentialValidationAdded)
                        {
                            credentialValidationAdded = true;

                            AddValidationFor(() => UserName)
                            .When(x => (x.UserCredentialsRequired || x.SelectedHostType.Key == HostType.VMware)
                                && string.IsNullOrEmpty(x.UserName))
                            .Show(ApplicationStrings.UsernameIsRequired);

                            AddValidationFor(() => Password)
                            .When(x => (x.UserCredentialsRequired || x.SelectedHostType.Key == HostType.VMware)
                                && string.IsNullOrEmpty(x.Password))
                            .Show(ApplicationStrings.PasswordIsRequired);
                        }

                        // Runs every registered rule, including the credential rules just added,
                        // so HasErrors reflects the current form.
                        ValidateAll();

                        if (HasErrors)
                        {
                            return;
                        }

                        IsBusy = true;
                        // Encrypted once before the branch so both host kinds carry the same
                        // encrypted text; the Password property itself stays plain.
                        string encryptedPassword = EncryptionUtility.Encrypt(Password);
                        Hypervisor hypervisor;
                        // Copied into a local and passed to the add call.
                        Guid id = AgentId;
                        
                        // VMware hypervisor
                        if (SelectedHostType.Key == HostType.VMware)
                        {
                            // HypervisorId comes from the HyperVisor given to the constructor, for
                            // a new host as well as an existing one, so the add call carries
                            // whatever id that object holds.
                            hypervisor = new VMwareHypervisor
                            {
                                Name = AliasName,
                                UserName = UserName,
                                Password = encryptedPassword,
                                Address = Address,
                                HypervisorId = this.HyperVisor.HypervisorId
                            };
                        }
                        else
                        {
                            // HyperV hypervisor
                            hypervisor = new HyperVHypervisor
                            {
                                Name = AliasName,
                                UserName = UserName,
                                Password = encryptedPassword,
                                Address = Address,
                                HypervisorId = this.HyperVisor.HypervisorId
                            };
                        }

                        // A new client for each save. Its completion handlers are attached just
                        // below and detach themselves.
                        IManagementServiceClient client = ManagementServiceClientFactory.Create();

                        if (IsNew)
                        {
                            // Declared as null first so the lambda can refer to itself and
                            // unsubscribe on its first call. Without this, a later completion on
                            // the same client would run the handler again.
                            EventHandler<AddHypervisorCompletedEventArgs> addHypervisorCompleted = null;
                            addHypervisorCompleted = (s, e) =>
                            {
                                client.AddHypervisorCompleted -= addHypervisorCompleted;
                                // On error the WCF error is shown and the dialog stays open with
                                // the entered values. On success a message is shown and then the
                                // dialog closes.
                                if (e.Error != null)
                                {
                                    IsBusy = false;
                                    DialogService.ShowWcfError(e.Error);
                                    return;
                                }
                                IsBusy = false;
                                DialogService.ShowMessageBox(
                                    ApplicationStrings.AddAlert, ApplicationStrings.ManageHypervisorMachine);
                                CloseDialog();
                            };
                            client.AddHypervisorCompleted += addHypervisorCompleted;
                            client.AddHypervisorAsync(id, hypervisor, true);
                        }

                        // Runs instead of the add branch whenever IsNew is false. Its handler
                        // follows the same pattern, using the plain completion event.
                        if (!IsNew)
                        {
                            EventHandler<AsyncCompletedEventArgs> updateHypervisorCompleted = null;
                            updateHypervisorCompleted = (s, e) =>
                            {
                                client.UpdateHypervisorCompleted -= updateHypervisorCompleted;
                                if (e.Error != null)
                                {
                                    IsBusy = false;
                                    DialogService.ShowWcfError(e.Error);
                                    return;
                                }
                                IsBusy = false;
                                DialogService.ShowMessageBox(
                                    ApplicationStrings.UpdateAlert, ApplicationStrings.ManageHypervisorMachine);
                                CloseDialog();
                            };
                            client.UpdateHypervisorCompleted += updateHypervisorCompleted;
                            client.UpdateHypervisorAsync(AgentId, hypervisor);
                        }
                    },
                    viewModel => true));
            }
        }

        /// <summary>
        /// Executable only when IsDeleteButtonEnabled is true, so never for a new host. The actual
        /// delete waits for the user's answer in the confirmation callback.
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return deleteCommand ?? (deleteCommand = new RelayCommand<ManageHypervisorHostViewModel>(
                                                             viewModel =>
                                                             {
                                                                 // Confirm that user wants to delete the host
                                                                 DialogService.ShowConfirm(
                                                                     ApplicationStrings.
                                                                         DeleteHostConfirmation,
                                                                     ApplicationStrings.DeleteHost,
                                                                     (sender, eventArgs) =>
                                                                     {
                                                                         // Anything but an explicit yes, including a null
                                                                         // result, cancels without calling the service.
                                                                         if (eventArgs.DialogResult != true)
                                                                         {
                                                                             return;
                                                                         }

                                                                         IsBusy = true;
                                                                         IManagementServiceClient client =
                                                                             ManagementServiceClientFactory.Create();
                                                                         EventHandler
                                                                             <AsyncCompletedEventArgs>
                                                                             deleteHypervisorCompleted =
                                                                             null;
                                                                         deleteHypervisorCompleted =
                                                                             (s, e) =>
                                                                             {
                                                                                 client.DeleteHypervisorCompleted
                                                                                     -= deleteHypervisorCompleted;
                                                                                 if (e.Error != null)
                                                                                 {
                                                                                     IsBusy = false;
                                                                                     DialogService.ShowWcfError(
                                                                                         e.Error);
                                                                                     return;
                                                                                 }
                                                                                 // On success the dialog closes before IsBusy is
                                                                                 // cleared. On error it stays open after the WCF
                                                                                 // error is shown.
                                                                                 CloseDialog();
                                                                                 IsBusy = false;
                                                                             };
                                                                         client.DeleteHypervisorCompleted +=
                                                                             deleteHypervisorCompleted;
                                                                         // The host is identified by the agent and by the
                                                                         // HypervisorId of the object given to the
                                                                         // constructor.
                                                                         client.DeleteHypervisorAsync(
                                                                             AgentId,
                                                                             HyperVisor.HypervisorId);
                                                                     });
                                                             },
                                                                 viewModel => IsDeleteButtonEnabled));
            }
        }

        /// <summary>
        /// Requires save rights and an existing host. For example, a user with the EditBackupJobs
        /// permission editing a stored host gets true; the same user adding a host gets false.
        /// </summary>
        public bool IsDeleteButtonEnabled
        {
            get
            {
                return IsSaveButtonEnabled && !IsNew;
            }
        }

        public bool IsSaveButtonEnabled
        {
            get
            {
                // True whenever the current user holds the EditBackupJobs permission, whatever the
                // stored flag says; otherwise the flag set through the setter decides.
                return AuthenticationService.User.Permissions.Contains(
                    "EditBackupJobs") || isSaveButtonEnabled;
            }
            set
            {
                if (isSaveButtonEnabled == value) return;

                isSaveButtonEnabled = value;
                this.OnPropertyChanged("IsDeleteButtonEnabled");
                this.OnPropertyChanged("DeleteCommand");
                this.OnPropertyChanged(() => IsSaveButtonEnabled);
            }
        }

        /// <summary>
        /// Can be overridden. The null check avoids invoking the event when no view has subscribed.
        /// </summary>
        public virtual void Close()
        {
            if (RequestClose != null)
            {
                RequestClose();
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this must run only once per instance, as
        /// the constructor does.
        /// </summary>
        public void FillHostTypes()
        {
            hostTypes.Add(HostType.VMware, ApplicationStrings.VMware);
            hostTypes.Add(HostType.Hyperv, ApplicationStrings.Hyperv);
        }

        /// <summary>
        /// Used by the completion handlers to close after a successful add, update or delete; it
        /// only calls Close.
        /// </summary>
        private void CloseDialog()
        {
            Close();
        }
    }
}
