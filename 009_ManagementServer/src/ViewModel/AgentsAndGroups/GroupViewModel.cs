/*
 * Wraps a Group1 service model for display and editing, with child entries and a list of candidate
 * parent groups. Identity fields are read straight through to the model, while display state such
 * as connection and backup status lives in fields of its own. Permission flags are worked out once
 * in the constructor from the signed-in user's permission list, and they gate the edit and delete
 * commands. Changes raised by the model are turned into notifications for the matching properties
 * here, so bindings stay current. Editing snapshots this instance, shows a dialog, then rolls back
 * or commits; deleting confirms, calls the management service asynchronously and reports through
 * OnDeleted.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using GalaSoft.MvvmLight.Command;

using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.Views;

using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace ManagementServer.ViewModel.AgentsAndGroups
{
    /// <summary>
    /// View model for one group, combining read-through model properties, locally stored status
    /// fields and permission-gated commands.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Encapsulates a group tye that is highly enganged with other agents")]
    public class GroupViewModel : AgentGroupViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Created lazily on the first read of EditCommand, so every later read returns the same
        /// command instance.
        /// </summary>
        private RelayCommand editCommand;
        /// <summary>
        /// Created lazily on the first read of DeleteCommand, in the same way as the edit command.
        /// </summary>
        private RelayCommand deleteCommand;
        private Group1 model;
        /// <summary>
        /// Candidate parent groups that SelectedParentGroup searches; it must stay non-null or that
        /// getter throws.
        /// </summary>
        private RadObservableCollection<GroupViewModel> groups;
        private bool isBusy;
        private bool canEditUsers;
        private bool canEditGroups;
        private bool canEditUsersAndGroups;
        private bool canView;
        private bool canEdit;
        private string hierarchySpaceName;
        private DateTime? lastActivityDate;
        private DateTime? lastBackupDate;
        private bool connected;
        private string connectedImageSource;
        private string connectionStatus;
        private string lastBackupJobStatusImageSource;
        private string lastBackupStatus;
        private string backupClientXspAccount;

        /// <summary>
        /// Builds a blank model that is marked as accessible and as having an accessible parent, so
        /// CanView depends only on the user's ViewAgentsAndGroups permission.
        /// </summary>
        public GroupViewModel()
            : this(new Group1 { CanAccess = true, CanAccessParent = true })
        {
        }

        /// <summary>
        /// Starting with an empty handler lets OnPropertyChanged(string) invoke the event without a
        /// null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = (s, e) => { };

        /// <summary>
        /// Order matters: the model is set before any permission flag, because CanView reads
        /// Model.CanAccess.
        /// </summary>
        public GroupViewModel(Group1 model)
        {
            // A null model is rejected here because every read-through property dereferences it.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            this.Model = model;
            this.Connected = true;
            this.IsExpanded = true;
            this.Children = new RadObservableCollection<IAgentGroupViewModel>();
            // Permissions are read once, so a later change to the user's rights is not reflected
            // until a new instance is built.
            this.CanView = this.Model.CanAccess && Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("ViewAgentsAndGroups");
            // Edit rights need view rights plus either EditGroups or EditBackupJobs.
            this.CanEdit = this.CanView
                && (Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditGroups") || Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditBackupJobs"));
            // Groups is created after the permission flags but before any binding can read
            // SelectedParentGroup, which needs a non-null list.
            this.Groups = new RadObservableCollection<GroupViewModel>();
            this.CanEditUsers = Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditUsers");
            this.CanEditGroups = Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditGroups");
            // Example: with EditUsers but not EditGroups, this flag is false.
            this.CanEditUsersAndGroups = this.CanEditUsers && this.CanEditGroups;
            // The subscription is made on the model passed in here; OnModelPropertyChanged
            // forwards that model's changes.
            this.Model.PropertyChanged += this.OnModelPropertyChanged;
        }

        public event EventHandler OnDeleted;

        public event ParentGroupChangedEventHandler OnParentGroupChanged;

        public Group1 Model
        {
            get
            {
                return this.model;
            }

            // Swapping the model changes every read-through property at once, so all properties
            // derived from it are announced together.
            set
            {
                if (this.model == value)
                {
                    return;
                }

                this.model = value;
                this.OnPropertyChanged(
                    p => Id,
                    p => Name,
                    p => Description,
                    p => GroupId,
                    p => ParentGroupId,
                    p => CanAccessParent,
                    p => LastNote,
                    p => ViewEditButtonAutomationId,
                    p => Model);
            }
        }

        public RadObservableCollection<GroupViewModel> Groups
        {
            get
            {
                return this.groups;
            }

            // A new list can change which entry matches ParentGroupId, so SelectedParentGroup is
            // announced along with Groups.
            set
            {
                if (this.groups == value)
                {
                    return;
                }

                this.groups = value;
                this.OnPropertyChanged(
                    p => SelectedParentGroup,
                    p => Groups);
            }
        }

        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            // Like the other setters here, an unchanged value returns early so no redundant
            // notification is raised.
            set
            {
                if (this.isBusy == value)
                {
                    return;
                }

                this.isBusy = value;
                this.OnPropertyChanged(p => IsBusy);
            }
        }

        public bool CanEditUsers
        {
            get
            {
                return this.canEditUsers;
            }

            set
            {
                if (this.canEditUsers == value)
                {
                    return;
                }

                this.canEditUsers = value;
                this.OnPropertyChanged(p => CanEditUsers);
            }
        }

        public bool CanEditGroups
        {
            get
            {
                return this.canEditGroups;
            }

            set
            {
                if (this.canEditGroups == value)
                {
                    return;
                }

                this.canEditGroups = value;
                this.OnPropertyChanged(p => CanEditGroups);
            }
        }

        public bool CanEditUsersAndGroups
        {
            get
            {
                return this.canEditUsersAndGroups;
            }

            set
            {
                if (this.canEditUsersAndGroups == value)
                {
                    return;
                }

                this.canEditUsersAndGroups = value;
                this.OnPropertyChanged(p => CanEditUsersAndGroups);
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
                this.OnPropertyChanged(p => CanView);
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
                this.OnPropertyChanged(p => CanEdit);
            }
        }

        public override long Id
        {
            get { return this.Model.GroupId; }
        }

        public override string Name
        {
            get { return this.Model.GroupName; }
        }

        public override string Description
        {
            get { return this.Model.Description; }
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
                this.OnPropertyChanged(p => HierarchySpaceName);
            }
        }

        public override long GroupId
        {
            get { return this.Model.GroupId; }
        }

        public override DateTime? LastActivityDate
        {
            get
            {
                return this.lastActivityDate;
            }

            // Object.Equals compares the boxed nullable values, so two nulls count as equal and
            // raise nothing.
            set
            {
                if (Equals(this.lastActivityDate, value))
                {
                    return;
                }

                this.lastActivityDate = value;
                this.OnPropertyChanged(p => LastActivityDate);
            }
        }

        public override DateTime? LastBackupDate
        {
            get
            {
                return this.lastBackupDate;
            }

            set
            {
                if (Equals(this.lastBackupDate, value))
                {
                    return;
                }

                this.lastBackupDate = value;
                this.OnPropertyChanged(p => LastBackupDate);
            }
        }

        public override long? ParentGroupId
        {
            get { return this.Model.ParentGroupId; }
        }

        public override bool CanAccessParent
        {
            get { return this.Model.CanAccessParent; }
        }

        public GroupViewModel SelectedParentGroup
        {
            get
            {
                // Matches on the model's parent id; a null ParentGroupId matches nothing and gives
                // null. Example: Groups with ids 1 and 5 and ParentGroupId 5 returns group 5. Two
                // entries sharing an id make SingleOrDefault throw.
                return this.Groups.SingleOrDefault(x => x.GroupId == this.ParentGroupId);
            }

            set
            {
                // Compares against the currently matched entry, so reselecting the same parent
                // does nothing.
                if (this.SelectedParentGroup == value)
                {
                    return;
                }

                // Assigning null leaves the model's parent id as it was, yet the notification
                // below is still raised.
                if (value != null)
                {
                    this.Model.ParentGroupId = value.GroupId;
                }

                this.OnPropertyChanged(p => SelectedParentGroup);
            }
        }

        public override string LastNote
        {
            // Recomputed on every read; OnModelPropertyChanged announces LastNote when the model's
            // LatestNote changes.
            get { return ConvertToSingleLine(this.Model.LatestNote); }
        }

        public override bool Connected
        {
            get
            {
                return this.connected;
            }

            set
            {
                if (this.connected == value)
                {
                    return;
                }

                this.connected = value;
                this.OnPropertyChanged(p => Connected);
            }
        }

        public override string ConnectedImageSource
        {
            get
            {
                return this.connectedImageSource;
            }

            set
            {
                if (string.Equals(this.connectedImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.connectedImageSource = value;
                this.OnPropertyChanged(p => ConnectedImageSource);
            }
        }

        public override string ConnectionStatus
        {
            get
            {
                return this.connectionStatus;
            }

            set
            {
                if (string.Equals(this.connectionStatus, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.connectionStatus = value;
                this.OnPropertyChanged(p => ConnectionStatus);
            }
        }

        public override string LastBackupJobStatusImageSource
        {
            get
            {
                return this.lastBackupJobStatusImageSource;
            }

            set
            {
                if (string.Equals(this.lastBackupJobStatusImageSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.lastBackupJobStatusImageSource = value;
                this.OnPropertyChanged(p => LastBackupJobStatusImageSource);
            }
        }

        public override string LastBackupStatus
        {
            get
            {
                return this.lastBackupStatus;
            }

            set
            {
                if (string.Equals(this.lastBackupStatus, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.lastBackupStatus = value;
                this.OnPropertyChanged(p => LastBackupStatus);
            }
        }

        public override string BackupClientXspAccount
        {
            get
            {
                return this.backupClientXspAccount;
            }

            set
            {
                if (string.Equals(this.backupClientXspAccount, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.backupClientXspAccount = value;
                this.OnPropertyChanged(p => BackupClientXspAccount);
            }
        }

        public override string ViewEditButtonContent
        {
            get
            {
                // Depends only on the EditGroups permission, not on CanEdit or CanView, so the
                // label can differ from what the edit command allows.
                return !Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditGroups") ? "View" : "Edit";
            }
        }

        public override string ViewEditButtonAutomationId
        {
            // Example: content "Edit" and GroupId 42 give "EditAgent42".
            get { return string.Format("{0}Agent{1}", this.ViewEditButtonContent, this.Model.GroupId); }
        }

        public override System.Windows.Input.ICommand EditCommand
        {
            get
            {
                return this.editCommand ?? (this.editCommand = new RelayCommand(
                    () =>
                    {
                        // The caretaker snapshots this instance before the dialog opens so that a
                        // cancel can restore the earlier values.
                        var editableGroup = new Caretaker<GroupViewModel>(this);
                        editableGroup.BeginEdit();

                        // Captured before the dialog so the parent id can be compared once the
                        // edit is committed.
                        var oldParentGroupId = this.ParentGroupId;
                        var groupDetails = new GroupDetails(this);
                        groupDetails.Closed += (s, e) =>
                            {
                                // A null result (closed without a choice) is treated like Cancel
                                // and rolls the snapshot back.
                                if (!e.DialogResult.HasValue || !e.DialogResult.Value)
                                {
                                    editableGroup.CancelEdit();
                                    return;
                                }

                                editableGroup.EndEdit();

                                // Subscribers get the previous parent id so they can move this
                                // group out of its old location. An edit that keeps the same
                                // parent raises nothing.
                                if (editableGroup.Target.ParentGroupId != oldParentGroupId && this.OnParentGroupChanged != null)
                                {
                                    this.OnParentGroupChanged(this, new ParentGroupChangedEventArgs(oldParentGroupId));
                                }
                            };
                        // Shown only after the Closed handler is attached, so the result is always
                        // handled.
                        groupDetails.ShowDialog();
                    },
                    () => this.CanView));
            }
        }

        /// <summary>
        /// Gated on both CanEdit and CanEditGroups, so the EditBackupJobs permission alone does not
        /// allow deletion.
        /// </summary>
        public override System.Windows.Input.ICommand DeleteCommand
        {
            get
            {
                return this.deleteCommand ?? (this.deleteCommand = new RelayCommand(
                    () => DialogService.ShowConfirm(
                        Assets.Resources.ApplicationStrings.AreYouSure,
                        Assets.Resources.ApplicationStrings.DeleteGroup,
                        (sender1, e1) =>
                            {
                                // Only an explicit true proceeds; false and null both abort
                                // without calling the service.
                                if (e1.DialogResult != true)
                                {
                                    return;
                                }

                                // A new service client is created for each delete and is used only
                                // for this call.
                                var client = new Client.Common.ManagementServiceClientFactory().Create();
                                this.IsBusy = true;
                                // Declared as null first so the lambda can refer to itself and
                                // unsubscribe once it fires.
                                EventHandler<System.ComponentModel.AsyncCompletedEventArgs> deleteGroupCompleted = null;
                                deleteGroupCompleted = (s, e) =>
                                {
                                    // Detaching first keeps this handler from running again if the
                                    // same client raises the event later.
                                    client.DeleteGroupCompleted -= deleteGroupCompleted;
                                    if (e.Error != null)
                                    {
                                        // Clears the busy flag only on the error path; success
                                        // leaves IsBusy as set and hands control to the OnDeleted
                                        // subscribers.
                                        this.IsBusy = false;
                                        WcfExceptions.HandleWcfException(e.Error);
                                        return;
                                    }

                                    if (this.OnDeleted != null)
                                    {
                                        // Raised with null event args; subscribers should use the
                                        // sender to identify the deleted group.
                                        this.OnDeleted(this, null);
                                    }
                                };
                                client.DeleteGroupCompleted += deleteGroupCompleted;
                                // The call returns at once, and the result arrives through
                                // DeleteGroupCompleted.
                                client.DeleteGroupAsync(this.Id);
                            }),
                    () => this.CanEdit && this.CanEditGroups));
            }
        }

        /// <summary>
        /// Raises the event with a property name; the model-change forwarding below relies on it.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // These three model properties share their names with properties of this class, so the
            // same name is forwarded unchanged.
            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.GroupId) ||
                e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.Description) ||
                e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.ParentGroupId))
            {
                this.OnPropertyChanged(e.PropertyName);
            }

            // Renamed properties are mapped separately. Example: "GroupId" raises both "GroupId"
            // and "Id", while "GroupName" raises only "Name".
            if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.GroupId))
            {
                this.OnPropertyChanged(ExpressionHelper.GetPropertyName(() => this.Id));
            }
            else if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.GroupName))
            {
                this.OnPropertyChanged(ExpressionHelper.GetPropertyName(() => this.Name));
            }
            else if (e.PropertyName == ExpressionHelper.GetPropertyName(() => this.Model.LatestNote))
            {
                this.OnPropertyChanged(ExpressionHelper.GetPropertyName(() => this.LastNote));
            }
        }
    }
}
