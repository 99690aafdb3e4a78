/*
 * UserViewModel wraps a service User record as a bindable, validatable view-model for the
 * users-and-roles page. The constructor keeps the service object, gives Roles an empty collection,
 * copies the record's values onto the view-model's properties through AutoMapper, and then sets
 * AlertRangeDays to 30. Each property setter raises a change notification only when the value
 * really differs, and data-annotation attributes supply the validation rules and resource-based
 * captions used by the editor. Permission strings on AuthenticationService.User decide what the
 * current operator may view or edit and whether the two commands are enabled. DeleteCommand
 * confirms through a dialog, deletes the user through the management service asynchronously and
 * raises OnDeleted on success, while EditCommand opens a UserDetails dialog bound to this same
 * instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using AutoMapper;
using GalaSoft.MvvmLight.Command;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.Helpers;
using ManagementServer.Views;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using Group = ManagementServer.ManagementService.Group;
using Role = ManagementServer.ManagementService.Role;
using User = ManagementServer.ManagementService.User1;


namespace ManagementServer.ViewModel.UsersAndRoles
{
    /// <summary>
    /// Implements both the shared user/role view-model contract and change notification, so the
    /// same instance can sit in the page's list and be edited in the details dialog.
    /// </summary>
    public class UserViewModel : UserRoleViewModel, IUserRoleViewModel, INotifyPropertyChanged
    {
        // ReSharper disable InconsistentNaming
        private RelayCommand _deleteCommand;
        private RelayCommand _editCommand;
        /// <summary>
        /// Service object this view-model was built from; the setters below write only to the
        /// view-model's own fields, never back into it.
        /// </summary>
        private User _model;
        private RadObservableCollection<RoleViewModel> _roles;
        private int _alertRangeDays;
        private DateTime _creationDate;
        private string _description;
        private string _emailAddress;
        private bool _enabled;
        private int _failedPasswordAttemptCount;
        /// <summary>
        /// Ids of the groups the user belongs to, filled only by whatever the mapping copies from
        /// the model.
        /// </summary>
        private RadObservableCollection<long> _groupIdList;
        private bool _isLockedOut;
        private DateTime _lastActivityDate;
        private DateTime? _lastLockedOutDate;
        private DateTime? _lastLoginDate;
        private DateTime? _lastModified;
        private DateTime? _lastPasswordChangedDate;
        private string _password;
        private string _confirmPassword;
        private string _passwordHint;
        private long _roleId;
        private long _userId;
        private string _userName;
        // ReSharper restore InconsistentNaming

        public UserViewModel(User model)
        {
            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            Model = model;
            // Roles starts as an empty collection; a value assigned by the mapping on the next
            // line replaces it.
            Roles = new RadObservableCollection<RoleViewModel>();
            // Maps into this existing instance, so the property setters run and raise their
            // events; AlertRangeDays is set after this, so 30 wins over any mapped value.
            Mapper.Map(model, this);
            // ReSharper restore DoNotCallOverridableMethodsInConstructor

            AlertRangeDays = 30;
        }

        public User Model
        {
            get { return _model; }
            set
            {
                // Assigning the same instance again raises no event.
                if (_model == value) return;
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public RadObservableCollection<RoleViewModel> Roles
        {
            get { return _roles; }
            set
            {
                if (_roles == value) return;
                _roles = value;
                OnPropertyChanged("Roles");
            }
        }

        public bool CanView
        {
            // Read on every access rather than cached, so it reflects the current permission list
            // but raises no change event of its own.
            get { return AuthenticationService.User.Permissions.Contains("ViewUsers"); }
        }

        public bool CanEdit
        {
            get { return AuthenticationService.User.Permissions.Contains("EditUsers"); }
        }

        public bool CanEditRoles
        {
            get { return AuthenticationService.User.Permissions.Contains("EditRoles"); }
        }

        public bool CanEditUsersAndGroups
        {
            // Both conditions must hold: a user with EditUsers but without EditGroups gets false.
            get { return (CanEdit && AuthenticationService.User.Permissions.Contains("EditGroups")); }
        }

        public override string ViewEditButtonContent
        {
            // The account named exactly "admin" always shows "View", even to an operator with
            // EditUsers; for example CanEdit true with UserName "operator" gives "Edit". The
            // UserName setter raises a change for this property so the button caption follows
            // renames.
            get { return CanEdit && UserName != "admin" ? "Edit" : "View"; }
        }

        /// <summary>
        /// The range rejects negative values, so -1 fails while 0 and 30 pass.
        /// </summary>
        [Range(0, Int32.MaxValue, ErrorMessageResourceType = typeof (ApplicationStrings), ErrorMessageResourceName = "UserAlertRangeDaysMustBeBetween0_2147483647")]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UserAlertRangeDaysIsRequired")]
        [Display(Name = "AlertRangeDays", ResourceType = typeof(ApplicationStrings))]
        public int AlertRangeDays
        {
            get { return _alertRangeDays; }
            set
            {
                if (_alertRangeDays == value) return;
                _alertRangeDays = value;
                OnPropertyChanged("AlertRangeDays");
            }
        }

        [Editable(false)]
        public DateTime CreationDate
        {
            get { return _creationDate; }
            set
            {
                // DateTime.Equals compares ticks only, so two values differing only in Kind count
                // as equal and raise no event.
                if (DateTime.Equals(_creationDate, value)) return;
                _creationDate = value;
                OnPropertyChanged("CreationDate");
            }
        }

        [Required(ErrorMessageResourceType = typeof (ApplicationStrings), ErrorMessageResourceName = "DescriptionIsRequired")]
        [StringLength(128, ErrorMessageResourceType = typeof (ApplicationStrings), ErrorMessageResourceName = "UserDescriptionIsRestrictedTo128Characters")]
        public string Description
        {
            get { return _description; }
            set
            {
                // Static String.Equals is null-safe and ordinal; null and null are equal, but
                // moving between null and an empty string still raises an event.
                if (String.Equals(_description, value)) return;
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        [RegularExpression(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*$", ErrorMessageResourceType = typeof (ApplicationStrings), ErrorMessageResourceName = "UserEmailAddressIsInvalid")]
        [Display(Name = "EmailAddress", ResourceType = typeof(ApplicationStrings))]
        [StringLength(128, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UserEmailAddressIsRestrictedTo128Characters")]
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                if (String.Equals(_emailAddress, value)) return;
                _emailAddress = value;
                OnPropertyChanged("EmailAddress");
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        /// <summary>
        /// Editable(false) marks this, like the other dated fields below, as display-only in the
        /// editor.
        /// </summary>
        [Editable(false)]
        public int FailedPasswordAttemptCount
        {
            get { return _failedPasswordAttemptCount; }
            set
            {
                if (_failedPasswordAttemptCount == value) return;
                _failedPasswordAttemptCount = value;
                OnPropertyChanged("FailedPasswordAttemptCount");
            }
        }

        public RadObservableCollection<long> GroupIdList
        {
            get { return _groupIdList; }
            set
            {
                if (_groupIdList == value) return;
                _groupIdList = value;
                OnPropertyChanged("GroupIdList");
            }
        }

        public bool IsLockedOut
        {
            get { return _isLockedOut; }
            set
            {
                if (_isLockedOut == value) return;
                _isLockedOut = value;
                OnPropertyChanged("IsLockedOut");
            }
        }

        [Editable(false)]
        public DateTime LastActivityDate
        {
            get { return _lastActivityDate; }
            set
            {
                if (DateTime.Equals(_lastActivityDate, value)) return;
                _lastActivityDate = value;
                OnPropertyChanged("LastActivityDate");
            }
        }

        [Editable(false)]
        public DateTime? LastLockedOutDate
        {
            get { return _lastLockedOutDate; }
            set
            {
                // Nullable.Equals treats two nulls as equal and a null against any date as
                // different.
                if (Nullable.Equals(_lastLockedOutDate, value)) return;
                _lastLockedOutDate = value;
                OnPropertyChanged("LastLockedOutDate");
            }
        }

        [Editable(false)]
        public DateTime? LastLoginDate
        {
            get { return _lastLoginDate; }
            set
            {
                if (Nullable.Equals(_lastLoginDate, value)) return;
                _lastLoginDate = value;
                OnPropertyChanged("LastLoginDate");
            }
        }

        [Editable(false)]
        public DateTime? LastModified
        {
            get { return _lastModified; }
            set
            {
                if (Nullable.Equals(_lastModified, value)) return;
                _lastModified = value;
                OnPropertyChanged("LastModified");
            }
        }

        [Editable(false)]
        public DateTime? LastPasswordChangedDate
        {
            get { return _lastPasswordChangedDate; }
            set
            {
                if (Nullable.Equals(_lastPasswordChangedDate, value)) return;
                _lastPasswordChangedDate = value;
                OnPropertyChanged("LastPasswordChangedDate");
            }
        }

        /// <summary>
        /// Required plus a 50-character cap; the value is only held here and is not copied back to
        /// the model.
        /// </summary>
        [Required(ErrorMessageResourceType =typeof(ApplicationStrings), ErrorMessageResourceName="UserPasswordIsRequired")]
        [StringLength(50, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UserPasswordIsRestrictedTo50Characters")]
        [Display(Name="Password", ResourceType=typeof(ApplicationStrings))]
        public string Password
        {
            get { return _password; }
            set
            {
                if (String.Equals(_password, value)) return;
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public bool CanEditPassword
        {
            // True only while UserId is 0; the UserId setter raises a change for this so bound
            // controls re-enable or disable as the id changes.
            get { return (UserId == 0); }
        }

        /// <summary>
        /// Besides Required and length, validity depends on the cross-check in
        /// NewPasswordUserViewModelValidator against the password field.
        /// </summary>
        [Display(Name = "ConfirmPassword", ResourceType = typeof(ApplicationStrings))]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "ConfirmPasswordIsRequired")]
        [StringLength(50, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "ConfirmPasswordIsRestrictedTo50Characters")]
        [CustomValidation(typeof(NewPasswordUserViewModelValidator), "CrossValidateConfirmPasswordWithNewPassword")]
        public string ConfirmPassword
        {
            get { return _confirmPassword; }
            set
            {
                if (String.Equals(_confirmPassword, value)) return;
                _confirmPassword = value;
                OnPropertyChanged("ConfirmPassword");
            }
        }
        
        [StringLength(255, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UserPasswordHintIsRestrictedTo255Characters")]
        [Display(Name = "PasswordHint", ResourceType = typeof(ApplicationStrings))]
        public string PasswordHint
        {
            get { return _passwordHint; }
            set
            {
                if (String.Equals(_passwordHint, value)) return;
                _passwordHint = value;
                OnPropertyChanged("PasswordHint");
            }
        }

        [Display(Name="Role", ResourceType = typeof(ApplicationStrings))]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UserRoleIsRequired")]
        [Range(0, Int32.MaxValue, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UserRoleIsRequired")]
        public long RoleId
        {
            get { return _roleId; }
            set
            {
                if (_roleId == value) return;
                _roleId = value;
                OnPropertyChanged("RoleId");
            }
        }

        [Key]
        public long UserId
        {
            get { return _userId; }
            set
            {
                // The dependent CanEditPassword and DeleteCommand notifications are raised along
                // with UserId so their bindings re-read.
                if (_userId == value) return;
                _userId = value;
                OnPropertyChanged("CanEditPassword");
                OnPropertyChanged("DeleteCommand");
                OnPropertyChanged("UserId");
            }
        }

        [StringLength(50, ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UsernameIsRestrictedTo50Characters")]
        [Display(Name = "Username", ResourceType = typeof(ApplicationStrings))]
        [Required(ErrorMessageResourceType = typeof(ApplicationStrings), ErrorMessageResourceName = "UsernameIsRequired")]
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (String.Equals(_userName, value)) return;
                _userName = value;
                // Caption depends on the name, so it is refreshed with it.
                OnPropertyChanged("ViewEditButtonContent");
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// Raised only after a successful service delete, with null event arguments.
        /// </summary>
        public event EventHandler OnDeleted;
        public event PropertyChangedEventHandler PropertyChanged;

        public override ICommand DeleteCommand
        {
            get
            {
                // Created once and cached; the enable check is the CanEdit lambda, so it follows
                // the permission list whenever the command is queried.
                return _deleteCommand ?? (_deleteCommand = new RelayCommand(
                    () => DialogService.ShowConfirm(ApplicationStrings.AreYouSure, ApplicationStrings.DeleteUser, (sender1, e1) =>
                    {
                        // DialogResult is nullable, so closing the dialog without a choice (null)
                        // is treated like cancelling.
                        if (e1.DialogResult != true)
                            return;
                        // Busy is cleared on both the error and success paths of the completion
                        // handler.
                        IsBusy = true;

                        // A fresh client is created for every delete, so handlers never pile up on
                        // a shared instance.
                        var client = new ManagementServiceClientFactory().Create();
                        // Declared as null first so the lambda can refer to itself and
                        // unsubscribe.
                        EventHandler<System.ComponentModel.AsyncCompletedEventArgs> deleteUserCompleted = null;
                        deleteUserCompleted = (s, e) =>
                        {
                            // Unsubscribing first makes the handler run once and leaves no
                            // subscription on the client afterwards.
                            client.DeleteUserCompleted -= deleteUserCompleted;
                            if (e.Error != null)
                            {
                                IsBusy = false;
                                // On failure the error is passed to the WCF exception handler and
                                // OnDeleted is not raised, so listeners keep the user.
                                e.Error.HandleWcfException();
                                return;
                            }
                            // Copying the delegate to a local keeps an unsubscribe between the
                            // null check and the call from causing a null invocation.
                            var handler = OnDeleted;
                            if (handler != null)
                                handler(this, null);
                            IsBusy = false;
                        };
                        client.DeleteUserCompleted += deleteUserCompleted;
                        // UserId is read when the operator confirms, not when the command was
                        // created.
                        client.DeleteUserAsync(UserId);
                    }),
                    () => CanEdit));
            }
        }

        public override ICommand EditCommand
        {
            get
            {
                // Cached like DeleteCommand; it is enabled by CanView, not CanEdit, so read-only
                // operators can still open the dialog.
                return _editCommand ?? (_editCommand = new RelayCommand(
                                           () =>
                                           {
                                               // The dialog receives this instance itself, so edits
                                               // there act directly on these properties and their
                                               // validation.
                                               var userDetails = new UserDetails(this);
                                               userDetails.ShowDialog();
                                           },
                                           () => CanView
                                       ));
            }
        }
    }
}
