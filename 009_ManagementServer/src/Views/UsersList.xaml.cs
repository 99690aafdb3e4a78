/*
 * Code-behind for a grid of users that reloads its data from the management service each time the
 * control is loaded, and lets a user add people to a group or remove them from it. When GroupId is
 * nonzero it shows only that group's users. Otherwise it fetches all users and filters them by
 * RoleId or UsersToExclude. Rows are wrapped in UserViewModel. The add and remove actions change
 * the user's GroupIdList, send the whole user back through UpdateUserAsync, and then call
 * RefreshData again. Every service call creates its own client and a completion handler that
 * unsubscribes itself, and the busy indicator is shown while the call is pending. The public
 * properties should be set before the control loads, because the load handlers read them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.UsersAndRoles;
using Telerik.Windows.Controls;

namespace ManagementServer.Views
{
    public partial class UsersList
    {
        /// <summary>
        /// The add button is enabled only when the current user has both the EditGroups and the
        /// EditUsers permissions.
        /// </summary>
        public UsersList()
        {
            InitializeComponent();

            // Starts as an empty list so the exclusion filter in RefreshData works even when the
            // host never sets it.
            UsersToExclude = new List<long>();

            // Loaded can fire each time the control re-enters the visual tree, and each time it
            // triggers a full reload.
            Loaded += OnUsersListLoaded;

            // ShowActionButtons is applied once, when baseControl raises FirstLoaded, so changing
            // it afterwards does not change what is shown.
            baseControl.FirstLoaded += OnUsersListFirstLoaded;

            // Authorization
            btnAddNewUserToGroup.IsEnabled = AuthenticationService.User.Permissions.Contains("EditGroups") &&
                                             AuthenticationService.User.Permissions.Contains("EditUsers");
        }

        /// <summary>
        /// Used only when GroupId is 0. When it is set, only users with this role are kept and
        /// UsersToExclude is ignored.
        /// </summary>
        public long? RoleId { get; set; }

        /// <summary>
        /// A value of 0 means no group: RefreshData lists all users and adding a user is not
        /// allowed. A nonzero value is the group that add and remove act on.
        /// </summary>
        public long GroupId { get; set; }

        /// <summary>
        /// User ids left out of the all-users list, applied only when GroupId is 0 and RoleId is
        /// null.
        /// </summary>
        public List<long> UsersToExclude
        {
            get;
            set;
        }

        public bool ShowActionButtons { get; set; }

        private void OnUsersListFirstLoaded(object sender, EventArgs e)
        {
            actionButtonsContent.Visibility = ShowActionButtons ? Visibility.Visible : Visibility.Collapsed;
            // The column is looked up by the key "ActionButtons", so that key must match the
            // grid's column definition.
            gvUsers.Columns["ActionButtons"].IsVisible = ShowActionButtons;
        }

        private void OnUsersListLoaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        /// <summary>
        /// Chooses a service call by GroupId. Only the all-users branch filters, so RoleId and
        /// UsersToExclude have no effect once a group is set.
        /// </summary>
        private void RefreshData()
        {
            if (GroupId != 0)
            {
                busyIndicator.IsBusy = true;
                IManagementServiceClient managementServiceClient = new ManagementServiceClientFactory().Create();

                // The handler is first declared as null so the lambda can refer to itself and
                // unsubscribe.
                EventHandler<GetAllUsersForGroupCompletedEventArgs> getAllUsersForGroupCompleted = null;
                getAllUsersForGroupCompleted = (s, e) =>
                    {
                        // Unsubscribing first means the handler runs only once for this client.
                        managementServiceClient.GetAllUsersForGroupCompleted -= getAllUsersForGroupCompleted;
                        // On error the busy indicator is cleared and the grid keeps its previous
                        // items.
                        if (e.Error != null)
                        {
                            busyIndicator.IsBusy = false;

                            WcfExceptions.HandleWcfException(e.Error);
                            return;
                        }
                        IEnumerable<User1> users = e.Result;
                        gvUsers.ItemsSource =
                            users.Select(u => new UserViewModel(u)).
                                ToList();

                        busyIndicator.IsBusy = false;
                    };
                managementServiceClient.GetAllUsersForGroupCompleted += getAllUsersForGroupCompleted;
                managementServiceClient.GetAllUsersForGroupAsync(GroupId);
            }
            else
            {
                busyIndicator.IsBusy = true;
                IManagementServiceClient managementServiceClient = new ManagementServiceClientFactory().Create();

                EventHandler<GetAllUsersCompletedEventArgs> getAllUsersCompleted = null;
                getAllUsersCompleted = (s, e1) =>
                    {
                        managementServiceClient.GetAllUsersCompleted -= getAllUsersCompleted;
                        if (e1.Error != null)
                        {
                            busyIndicator.IsBusy = false;

                            WcfExceptions.HandleWcfException(e1.Error);
                            return;
                        }
                        IEnumerable<User1> users = e1.Result;

                        // This empty collection is always replaced by one of the two filtered
                        // collections below.
                        var res = new System.Collections.ObjectModel.ObservableCollection<User1>();
                        // For example, RoleId 3 keeps only users with RoleId 3, even ones in
                        // UsersToExclude. With RoleId null and UsersToExclude {5, 7}, every user
                        // except ids 5 and 7 is kept.
                        if (RoleId.HasValue)
                            res = new System.Collections.ObjectModel.ObservableCollection<User1>(users.Where(u => u.RoleId == RoleId.Value));
                        else
                            res = new System.Collections.ObjectModel.ObservableCollection<User1>(users.Where(u => !UsersToExclude.Contains(u.UserId)));

                        gvUsers.ItemsSource =
                            res.Select(u => new UserViewModel(u)).
                                ToList();

                        busyIndicator.IsBusy = false;
                    };
                managementServiceClient.GetAllUsersCompleted += getAllUsersCompleted;
                managementServiceClient.GetAllUsersAsync();
            }
        }

        private void OnAddNewUserToGroupButtonClick(object sender, RoutedEventArgs e)
        {
            List<UserViewModel> userViewModels = gvUsers.ItemsSource as List<UserViewModel>;

            // The ids of the rows now shown become the dialog's exclusion list, so the dialog
            // offers only users who are not already listed.
            List<long> usersToExclude = userViewModels.Select(u => u.UserId).ToList();

            SelectUser selectUser = new SelectUser(usersToExclude);

            selectUser.Closed += (s, e1) =>
            {
                // A cancelled or closed dialog returns here before any service call is made.
                if (e1.DialogResult != true)
                    return;

                busyIndicator.IsBusy = true;

                // The chosen user is read from the selected row of the grid nested inside the
                // dialog.
                var user = selectUser.usersList.gvUsers.SelectedItem as UserViewModel;

                IManagementServiceClient managementServiceClient = new ManagementServiceClientFactory().Create();

                if (GroupId != 0)
                {
                    // The group id is added to the view model's list, and that same list is sent
                    // as GroupIdList in the update below.
                    user.GroupIdList.Add(GroupId);

                    EventHandler<AsyncCompletedEventArgs> updateUserCompleted = null;
                    updateUserCompleted = (s2, e2) =>
                    {
                        managementServiceClient.UpdateUserCompleted -= updateUserCompleted;
                        if (e2.Error != null)
                        {
                            busyIndicator.IsBusy = false;

                            WcfExceptions.HandleWcfException(e2.Error);
                            return;
                        }

                        busyIndicator.IsBusy = false;

                        // Refresh data with the current groups users
                        RefreshData();
                    };
                    managementServiceClient.UpdateUserCompleted += updateUserCompleted;
                    // The update sends the entire user record, built field by field from the view
                    // model. Any User1 field not copied here is left at its default.
                    managementServiceClient.UpdateUserAsync(new User1
                    {
                        AlertRangeDays = user.AlertRangeDays,
                        CreationDate = user.CreationDate,
                        Description = user.Description,
                        EmailAddress = user.EmailAddress,
                        Enabled = user.Enabled,
                        FailedPasswordAttemptCount = user.FailedPasswordAttemptCount,
                        GroupIdList = user.GroupIdList,
                        IsLockedOut = user.IsLockedOut,
                        LastActivityDate = user.LastActivityDate,
                        LastLockedOutDate = user.LastLockedOutDate,
                        LastLoginDate = user.LastLoginDate,
                        LastModified = user.LastModified,
                        LastPasswordChangedDate = user.LastPasswordChangedDate,
                        RoleId = user.RoleId,
                        UserId = user.UserId,
                        UserName = user.UserName,
                    });
                }
                else
                {
                    // Add user action is not possible in multiple context
                    busyIndicator.IsBusy = false;
                    // The exception is thrown from inside the dialog's Closed handler, after the
                    // busy indicator has been cleared.
                    throw new NotSupportedException();
                }
            };

            selectUser.ShowDialog();
        }

        private void OnRemoveUserFromGroupButtonClick(object sender, RoutedEventArgs e)
        {
            // The update runs only after the confirm dialog reports DialogResult true.
            RadWindow.Confirm("Are you sure?", (sender1, e1) =>
                {
                    if (e1.DialogResult != true)
                        return;

                    busyIndicator.IsBusy = true;

                    // The sender comes from the outer click handler. It is the row's
                    // HyperlinkButton, and its DataContext is that row's UserViewModel.
                    var button = sender as HyperlinkButton;
                    var user = button.DataContext as UserViewModel;
                    long groupId = GroupId;
                    // List.Remove drops the first matching id. If the id is not in the list, the
                    // list is unchanged and the update is still sent.
                    user.GroupIdList.Remove(groupId);

                    var model = new User1
                    {
                        AlertRangeDays = user.AlertRangeDays,
                        CreationDate = user.CreationDate,
                        Description = user.Description,
                        EmailAddress = user.EmailAddress,
                        Enabled = user.Enabled,
                        FailedPasswordAttemptCount = user.FailedPasswordAttemptCount,
                        GroupIdList = user.GroupIdList,
                        IsLockedOut = user.IsLockedOut,
                        LastActivityDate = user.LastActivityDate,
                        LastLockedOutDate = user.LastLockedOutDate,
                        LastLoginDate = user.LastLoginDate,
                        LastModified = user.LastModified,
                        LastPasswordChangedDate = user.LastPasswordChangedDate,
                        RoleId = user.RoleId,
                        UserId = user.UserId,
                        UserName = user.UserName,
                    };

                    IManagementServiceClient managementServiceClient = new ManagementServiceClientFactory().Create();

                    EventHandler<AsyncCompletedEventArgs> updateUserCompleted = null;
                    // On success the busy indicator is left on here. RefreshData sets it again and
                    // clears it when its load completes.
                    updateUserCompleted = (s2, e2) =>
                    {
                        managementServiceClient.UpdateUserCompleted -= updateUserCompleted;
                        if (e2.Error != null)
                        {
                            busyIndicator.IsBusy = false;

                            WcfExceptions.HandleWcfException(e2.Error);
                            return;
                        }

                        // Refresh data with the current groups users
                        RefreshData();
                    };
                    managementServiceClient.UpdateUserCompleted += updateUserCompleted;
                    managementServiceClient.UpdateUserAsync(model);
                });
        }
    }
}
