/*
 * Shows one role in a data form inside a dialog window and saves it through the management
 * service. The constructor binds the passed view model's Model as the form's only item, hands its
 * RoleId to the users control and enables the users tab and OK button from the current user's
 * permissions. Switching back to the general tab after the window has loaded reloads the role from
 * the service. OK validates the name and description text boxes, then adds the role when RoleId is
 * 0 or updates it otherwise. The window closes with DialogResult true only after the service call
 * succeeds; service errors are reported against the data form and keep the window open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Assets.Resources;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.Helpers;
using ManagementServer.ManagementService;
using ManagementServer.ViewModel.UsersAndRoles;
using Omu.ValueInjecter.Silverlight;
using Telerik.Windows.Controls;

namespace ManagementServer.Views
{
    public partial class RoleDetails : RadWindow
    {
        /// <summary>
        /// Set by the Loaded handler. Tab SelectionChanged events raised before that are ignored,
        /// so UpdateView runs only for tab switches once the window has loaded.
        /// </summary>
        private bool loaded;

        public RoleDetails(RoleViewModel viewModel)
        {
            if (viewModel == null)
                throw new System.ArgumentNullException("viewModel");

            InitializeComponent();
            Loaded += OnRoleDetailsLoaded;

            ViewModel = viewModel;

            // The data form edits a one-item list holding the same Model object the caller passed
            // in, so edits made in the form land on that object.
            dataForm1.ItemsSource = 
                new List<Role1>
                    {
                        ViewModel.Model
                    };

            // Hands the role id to the users control on the other tab; this is skipped when there
            // is no model.
            if (ViewModel.Model != null)
                users.RoleId = ViewModel.Model.RoleId;

            // Viewing the users tab needs either the ViewUsers or the EditUsers permission.
            usersTab.IsEnabled = AuthenticationService.User.Permissions.Contains("ViewUsers") ||
                                 AuthenticationService.User.Permissions.Contains("EditUsers");

            // Saving needs EditRoles, and a role named exactly Administrator cannot be saved from
            // this window whatever the permissions. The comparison is ordinal and case-sensitive.
            OKButton.IsEnabled = AuthenticationService.User.Permissions.Contains("EditRoles") 
                && ViewModel.Model.RoleName != "Administrator";
        }

        RoleViewModel ViewModel
        {
            get;
            set;
        }

        private void OnRoleDetailsLoaded(object sender, RoutedEventArgs eventArgs)
        {
            loaded = true;
        }

        /// <summary>
        /// Reloads the content of the tab named by tabName, which is compared against the header
        /// strings in ApplicationStrings.
        /// </summary>
        private void UpdateView(string tabName)
        {
            try
            {
                // A RoleId of 0 marks a role not yet saved, so there is nothing on the server to
                // reload.
                if (this.ViewModel.Model.RoleId == 0)
                    return;

                if (tabName == ApplicationStrings.GeneralTab)
                {
                    busyIndicator.IsBusy = true;
                    IManagementServiceClient managementServiceClient = new ManagementServiceClientFactory().Create();

                    // Declared as null first so the lambda can refer to itself and unsubscribe on
                    // completion, leaving the new client with no handler attached.
                    EventHandler<GetRoleCompletedEventArgs> getRoleCompleted = null;
                    getRoleCompleted = (s, e) =>
                        {
                            managementServiceClient.GetRoleCompleted -= getRoleCompleted;
                            if (e.Error != null)
                            {
                                busyIndicator.IsBusy = false;
                                WcfExceptions.HandleWcfException(dataForm1, e.Error);
                                return;
                            }

                            // The service result replaces the Model object rather than being
                            // copied into it, so the form is rebound to a new one-item list
                            // holding the new object.
                            this.ViewModel.Model = e.Result;

                            dataForm1.ItemsSource =
                                new List<Role1>
                                    {
                                        this.ViewModel.Model
                                    };

                            busyIndicator.IsBusy = false;
                        };
                    managementServiceClient.GetRoleCompleted += getRoleCompleted;
                    managementServiceClient.GetRoleAsync(this.ViewModel.Model.RoleId);
                }
                else if (tabName == ApplicationStrings.UsersTab)
                {
                }
                else
                    throw new System.NotImplementedException(tabName);
            }
            catch (System.Exception ex)
            {
                // Only exceptions raised while starting the request end up here, including the
                // NotImplementedException for an unknown tab name. Failures of the request itself
                // arrive in the completion handler's e.Error.
                busyIndicator.IsBusy = false;
                ErrorWindow.CreateNew(ex);
            }
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Sends nothing unless Validate passes. Example: a RoleId of 0 calls AddRoleAsync, while a
        /// RoleId of 12 attaches the update handler and falls through to UpdateRoleAsync after the
        /// if/else.
        /// </summary>
        private void OnOkButtonClick(object sender, RoutedEventArgs eventArgs)
        {
            if (Validate())
            {
                busyIndicator.IsBusy = true;
                IManagementServiceClient managementServiceClient = new ManagementServiceClientFactory().Create();

                if (this.ViewModel.Model.RoleId == 0) // Add action
                {
                    EventHandler<AddRoleCompletedEventArgs> addRoleCompleted = null;
                    addRoleCompleted = (s2, e2) =>
                        {
                            managementServiceClient.AddRoleCompleted -= addRoleCompleted;
                            if (e2.Error != null)
                            {
                                busyIndicator.IsBusy = false;
                                WcfExceptions.HandleWcfException(dataForm1, e2.Error);
                                return;
                            }
                            // InjectFrom copies the matching properties of the server's role onto
                            // the existing Model instance, so anything holding that instance sees
                            // the saved values, including its RoleId.
                            this.ViewModel.Model.InjectFrom(e2.Result);

                            busyIndicator.IsBusy = false;

                            DialogResult = true;
                            Close();
                        };
                    managementServiceClient.AddRoleCompleted += addRoleCompleted;
                    managementServiceClient.AddRoleAsync(this.ViewModel.Model);
                    // Returning here keeps the add path from also reaching the UpdateRoleAsync
                    // call below.
                    return;
                }
                else // Edit Action
                {
                    EventHandler<AsyncCompletedEventArgs> updateRoleCompleted = null;
                    updateRoleCompleted = (s, e) =>
                        {
                            managementServiceClient.UpdateRoleCompleted -= updateRoleCompleted;
                            if (e.Error != null)
                            {
                                busyIndicator.IsBusy = false;
                                WcfExceptions.HandleWcfException(dataForm1, e.Error);
                                return;
                            }

                            busyIndicator.IsBusy = false;

                            DialogResult = true;
                            Close();
                        };
                    managementServiceClient.UpdateRoleCompleted += updateRoleCompleted;
                }
                // Reached only on the edit path, after the update handler has been attached, so
                // the completion event is not missed.
                managementServiceClient.UpdateRoleAsync(this.ViewModel.Model);
            }
        }

        /// <summary>
        /// Checks the name and description text boxes found by name inside the data form, clearing
        /// old errors first so a corrected field loses its message. Both fields are checked so that
        /// all errors show at once, and focus goes to the first invalid field. Example: an empty
        /// name and a 200-character description both get errors, focus stays on the name box and
        /// false is returned.
        /// </summary>
        private bool Validate()
        {
            bool result = true;
            TextBox roleName = dataForm1.FindNameInContent("RoleName") as TextBox;
            TextBox description = dataForm1.FindNameInContent("Description") as TextBox;

            roleName.ClearValidationError();
            description.ClearValidationError();

            if (string.IsNullOrEmpty(roleName.Text))
            {
                roleName.SetValidation("Role Name is required");
                roleName.RaiseValidationError();
                roleName.Focus();
                result = false;
            }
            else
                if (roleName.Text.Length > 128)
                {
                    roleName.SetValidation("Role Name is restricted to 128 characters");
                    roleName.RaiseValidationError();
                    roleName.Focus();
                    result = false;
                }

            if (string.IsNullOrEmpty(description.Text))
            {
                description.SetValidation("Role Description is required");
                description.RaiseValidationError();
                if (result)
                    description.Focus();
                result = false;
            }
            else
                if (description.Text.Length > 128)
                {
                    description.SetValidation("Role Description is restricted to 128 characters");
                    description.RaiseValidationError();
                    if (result)
                        description.Focus();
                    result = false;
                }

            return result;
        }

        /// <summary>
        /// Passes the header text of the newly selected tab item to UpdateView as the tab name.
        /// </summary>
        private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loaded)
            {
                var tabItem = e.AddedItems[0] as TabItem;
                if (tabItem != null)
                {
                    UpdateView(tabItem.Header.ToString());
                }
            }
        }
    }
}
