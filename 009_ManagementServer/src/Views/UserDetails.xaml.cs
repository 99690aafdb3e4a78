/*
 * Shows one user in a dialog window for viewing and editing. The constructor binds the view model
 * to a data form as a one-item list and opens an edit. OK validates the form, then sends either an
 * update (nonzero UserId) or an add with an encrypted password through a service client, and
 * closes with DialogResult true once the call succeeds. The Groups tab fetches each group in the
 * view model's GroupIdList on a worker thread and hands the results to the grid on the UI thread.
 * The add and delete buttons change GroupIdList and then reload the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ManagementServer.ViewModel.UsersAndRoles;
using System.Threading;
using System.ComponentModel;
using ManagementServer.Helpers;

using ManagementServer.ManagementService;
using AutoMapper;
using Encryption;
using ManagementServer.Assets.Resources;
using ManagementServer.ViewModel.AgentsAndGroups;
using ManagementServer.Helpers.Extensions;
using Telerik.Windows.Controls;

namespace ManagementServer.Views
{
    public partial class UserDetails : RadWindow
    {
        /// <summary>
        /// Set only by the Loaded handler, so tab selection changes raised before the window has
        /// loaded never reach UpdateView.
        /// </summary>
        bool loaded = false;

        public UserDetails(UserViewModel viewModel)
        {
            InitializeComponent();

            this.Loaded += OnUserDetailsLoaded;

            ViewModel = viewModel;

            // A UserId of 0 marks a new user everywhere in this class. An existing user gets the
            // same fixed text in all three password fields, so the form has values there, while
            // the add call that sends Password and PasswordHint as separate arguments runs only
            // for new users.
            if (ViewModel.UserId != 0)
            {
                ViewModel.Password = "password";
                ViewModel.ConfirmPassword = "password";
                ViewModel.PasswordHint = "password";
            }

            // The data form takes a sequence, so the single view model is wrapped in a list. The
            // cancel handler reads it back through CurrentItem.
            dataForm1.ItemsSource = new List<UserViewModel> { ViewModel };

            // Opening the edit here is what lets the cancel handler's CancelEdit undo changes to
            // an existing user.
            dataForm1.BeginEdit();

            // Only enable the Groups tab if the logged-in user has relevant privileges
            groupsTab.IsEnabled = Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("ViewAgentsAndGroups") || Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditGroups");

            // only enable these features if the user has privliges to do so
            OKButton.IsEnabled = Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditUsers") && (ViewModel.UserName != "admin");
            btnAddUserGroup.IsEnabled = Client.Common.Helpers.AuthenticationService.User.Permissions.Contains("EditUsers");
        }

        public UserViewModel ViewModel { get; set; }

        private void OnUserDetailsLoaded(object sender, RoutedEventArgs eventArgs)
        {
            loaded = true;
            // The General tab branch of UpdateView does no work, so this call only sets the view
            // for the first tab.
            UpdateView(ApplicationStrings.GeneralTab);
        }

        #region Control event handlers

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Clears errors left by an earlier attempt so that only current messages show.
            dataForm1.ValidationSummary.Errors.Clear();

            // If it's an existing User (i.e. not a new one), get rid of the edits we made
            if ((dataForm1.CurrentItem as UserViewModel).UserId != 0)
            {
                // For a new user the edit is left open; the dialog simply closes with DialogResult
                // false.
                dataForm1.CancelEdit();
            }

            this.DialogResult = false;
            this.Close();
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs eventArgs)
        {
            dataForm1.ValidationSummary.Errors.Clear();

            // Validate the item and if valid send to the datasource
            if (dataForm1.ValidateItem())
            {
                // The busy indicator stays on until one of the completion handlers below clears
                // it.
                busyIndicator.IsBusy = true;
                var client = new Client.Common.ManagementServiceClientFactory().Create();

                if (ViewModel.UserId != 0)
                {
                    // Existing User, so update
                    EventHandler<AsyncCompletedEventArgs> updateUserCompleted = null;

                    // The handler is declared as null first so the lambda can refer to itself and
                    // unsubscribe. It therefore runs at most once for this client.
                    updateUserCompleted = (s, e) =>
                    {
                        client.UpdateUserCompleted -= updateUserCompleted;

                        // On failure the dialog stays open: the busy indicator is cleared and the
                        // error is reported against the data form, so the user can correct the
                        // input and press OK again.
                        if (e.Error != null)
                        {
                            busyIndicator.IsBusy = false;
                            WcfExceptions.HandleWcfException(dataForm1, e.Error);
                            return;
                        }

                        busyIndicator.IsBusy = false;

                        this.DialogResult = true;
                        this.Close();
                    };

                    client.UpdateUserCompleted += updateUserCompleted;
                    client.UpdateUserAsync(Mapper.Map<UserViewModel, User1>(ViewModel));
                }
                else
                {
                    // New User, so add
                    EventHandler<AddUserCompletedEventArgs> addUserCompleted = null;

                    addUserCompleted = (s, e) =>
                    {
                        client.AddUserCompleted -= addUserCompleted;

                        if (e.Error != null)
                        {
                            busyIndicator.IsBusy = false;
                            WcfExceptions.HandleWcfException(dataForm1, e.Error);
                            return;
                        }

                        // Map the properties back to the viewmodel
                        Mapper.Map(e.Result, ViewModel);
                        busyIndicator.IsBusy = false;

                        this.DialogResult = true;
                        this.Close();
                    };

                    // The password is encrypted here and passed separately from the mapped user
                    // object, together with the hint.
                    var encryptedPass = EncryptionUtility.Encrypt(ViewModel.Password);
                    client.AddUserCompleted += addUserCompleted;
                    client.AddUserAsync(Mapper.Map<UserViewModel, User1>(ViewModel), encryptedPass, ViewModel.PasswordHint);
                }
            }
        }

        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs eventArgs)
        {
            if (loaded)
            {
                // Takes the first newly selected item. Its header text decides which view
                // UpdateView loads.
                TabItem tabItem = eventArgs.AddedItems[0] as TabItem;
                if (tabItem != null)
                {
                    UpdateView(tabItem.Header.ToString());
                }
            }
        }

        #endregion

        #region Private methods

        private void UpdateView(string tabName)
        {
            try
            {
                // Tabs are matched by header text, so headers must equal these resource strings.
                // Any other header throws NotImplementedException, which the catch below shows in
                // an error window.
                if (tabName == ApplicationStrings.GeneralTab)
                {
                }
                else if (tabName == ApplicationStrings.GroupsTab)
                {
                    RefreshGroups();
                }
                else
                {
                    throw new NotImplementedException(tabName);
                }

            }
            catch (System.Exception exception)
            {
                busyIndicator.IsBusy = false;
                ErrorWindow.CreateNew(exception);
            }
        }

        private void RefreshGroups()
        {
            busyIndicator.IsBusy = true;

            var client = new Client.Common.ManagementServiceClientFactory().Create();
            // SynchronousCall blocks, one request per group id in turn, so with three ids there
            // are three calls in sequence. Running them on the thread pool keeps the window
            // responsive.
            ThreadPool.QueueUserWorkItem(x =>
            {
                // The list is filled on the worker thread and passed to the grid only after every
                // call succeeds. If a call fails, the grid keeps its previous contents.
                List<Group1> groups = new List<Group1>();

                try
                {
                    //Get all of the groups selected for this user
                    foreach (var groupId in ViewModel.GroupIdList)
                    {
                        // A failed call here is reported on the UI thread and clears the busy
                        // indicator.
                        var result = client.SynchronousCall<GetGroupByIdCompletedEventArgs>("GetGroupById", groupId);
                        groups.Add(result.Result);
                    }
                }
                catch (System.Exception exception)
                {
                    // UI elements may only be touched on the dispatcher thread, so the failure is
                    // reported there.
                    Dispatcher.BeginInvoke(() =>
                    {
                        busyIndicator.IsBusy = false;
                        ErrorWindow.CreateNew(exception);
                    });
                    return;
                }

                // Dispatch the information back on the UI thread
                Dispatcher.BeginInvoke(() =>
                {
                    // Each returned Group1 is wrapped in a GroupViewModel for the grid rows.
                    gvUserGroups.ItemsSource = groups.Select(g => new GroupViewModel(g)).ToList();
                    busyIndicator.IsBusy = false;
                });
            });
        }

        private void OnDeleteUserGroupButtonClick(object sender, RoutedEventArgs e)
        {
            // Only an explicit true result proceeds; false or null leaves the group list
            // unchanged.
            RadWindow.Confirm("Are you sure?", (sender1, e1) =>
            {
                if (e1.DialogResult != true)
                    return;

                busyIndicator.IsBusy = true;

                var button = sender as HyperlinkButton;

                // The clicked hyperlink sits in a grid row whose DataContext is the
                // GroupViewModel, so its Model gives the group id to remove.
                var docToDelete = (button.DataContext as GroupViewModel).Model;

                ViewModel.GroupIdList.Remove(docToDelete.GroupId);
                RefreshGroups();
            });
        }

        private void OnAddUserGroupButtonClick(object sender, RoutedEventArgs e)
        {
            // ToList hands the dialog a new list built from the current ids rather than the view
            // model's own collection.
            var selectGroup = new SelectGroup(ViewModel.GroupIdList.ToList());
            selectGroup.Closed += (s1, e1) =>
            {
                if (e1.DialogResult != true)
                    return;

                // The selected value is converted through its string form to a long id before it
                // is added and the grid reloads.
                ViewModel.GroupIdList.Add(long.Parse(selectGroup.cbGroups.SelectedValue.ToString()));
                RefreshGroups();
            };

            // The Closed handler above runs when this dialog closes and acts only if the result is
            // true.
            selectGroup.ShowDialog();
        }

        #endregion
    }
}
