/*
 * Drives the "Source" page of the backup wizard, where the user picks a saved custom selection,
 * manual item selection, or a previously saved job file. The custom selections for the current
 * CustomSelectionType are fetched from the management service by BindCustomSelections. That call
 * runs again on every type change, on first load, and after a confirmed add, edit or delete. The
 * grid's selected row and the CustomSelection property are kept in step through the row radio
 * buttons and the RowLoaded handler. Validate reads these controls on the UI thread and reports
 * its result through OnValidateCompleted.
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
using ManagementServer.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Button = System.Windows.Controls.Button;
using Key = System.Windows.Input.Key;

namespace ManagementServer.Views.Wizards.Backup
{
    public partial class BackupSource : WizardPage
    {
        /// <summary>
        /// The agentConnected flag gates manual selection, and the Add button is enabled only when
        /// the signed-in user's permissions include "EditBackupJobs".
        /// </summary>
        public BackupSource(bool agentConnected)
        {
            InitializeComponent();
            Header = "Source";
            AgentConnected = agentConnected;
            BaseControl.FirstLoaded += OnBackupSourceFirstLoaded;
            // Assigning through the property, not the field, starts the first service request
            // while the page is still being built.
            CustomSelectionType = 0;

            LetMeSelectItemsManuallyRadioButton.IsEnabled = AgentConnected;
            AddCustomSelectionButton.IsEnabled = AuthenticationService.User.Permissions.Contains("EditBackupJobs");
        }

        public long? PolicyId { get; set; }
        public bool AgentConnected { get; set; }
        public Guid AgentGuid { get; set; }
        public string MachineName { get; set; }
        public custom_selection CustomSelection { get; set; }
        public bool IsVirtualizationEnabled { get; set; }

        /// <summary>
        /// Identifies which custom selection list is shown; it is passed to the service and to the
        /// add and edit dialogs.
        /// </summary>
        private int customSelectionType;
        public int CustomSelectionType
        {
            get { return customSelectionType; }
            // Every assignment reloads the grid, even when the value is unchanged.
            set
            {
                customSelectionType = value;
                BindCustomSelections();
            }
        }

        /// <summary>
        /// A page with no PolicyId defaults to the custom selection option. Focus is queued on the
        /// dispatcher so it is applied after the current layout pass, and the list is bound again.
        /// </summary>
        public void OnBackupSourceFirstLoaded(object sender, EventArgs e)
        {
            if (!PolicyId.HasValue)
            {
                CustomSelectionRadioButton.IsChecked = true;
            }
            Dispatcher.BeginInvoke(() => CustomSelectionRadioButton.Focus());

            BindCustomSelections();
        }

        /// <summary>
        /// The checks read WPF controls, so the work is queued on the UI thread, and the result
        /// goes back through OnValidateCompleted, not through the DoWork arguments. Both checks can
        /// fail together, giving two messages; e.Argument is passed through unchanged in the
        /// result.
        /// </summary>
        protected override void Validate(object sender, DoWorkEventArgs e)
        {
            Dispatcher.BeginInvoke(() =>
            {
                var isValid = true;
                var errorMessages = new List<string>();

                // Choosing custom selection without a selected grid row fails, even when the list
                // has entries.
                if (CustomSelectionRadioButton.IsChecked.HasValue && CustomSelectionRadioButton.IsChecked.Value && CustomSelectionsGridView.SelectedItem == null)
                {
                    errorMessages.Add("A Custom Selection is required");
                    isValid = false;
                }

                if (LetMeSelectItemsManuallyRadioButton.IsChecked == false && CustomSelectionRadioButton.IsChecked == false && UsePreviouslySavedJobRadioButton.IsChecked == false)
                {
                    errorMessages.Add("Backup source is required");
                    isValid = false;
                }

                var result = new WizardPageValidationResult { IsValid = isValid, ErrorMessages = errorMessages, EventArgs = e.Argument };
                var completedEventArgs = new RunWorkerCompletedEventArgs(result, null, false);
                OnValidateCompleted(sender, completedEventArgs);
            });
        }

        /// <summary>
        /// Each call makes its own proxy and handler. The handler removes itself on completion, so
        /// it runs once for this request. On error the busy indicator is cleared and the fault goes
        /// to the shared WCF handler.
        /// </summary>
        private void BindCustomSelections()
        {
            BusyIndicator.IsBusy = true;
            var proxy = new ManagementServiceClientFactory().Create();
            EventHandler<GetCustomSelectionsCompletedEventArgs> getCustomSelectionsCompleted = null;
            getCustomSelectionsCompleted = (s, e) =>
            {
                proxy.GetCustomSelectionsCompleted -= getCustomSelectionsCompleted;

                if (e.Error != null)
                {
                    BusyIndicator.IsBusy = false;
                    WcfExceptions.HandleWcfException(e.Error);
                    return;
                }

                var customSelectionsList = e.Result.ToList();
                // When nothing is chosen yet, the first returned selection becomes
                // CustomSelection, so a non-empty list always leaves this property set.
                if (customSelectionsList.Any() && CustomSelection == null)
                {
                    CustomSelection = customSelectionsList.ElementAt(0);
                }

                // The chosen row is captured before ItemsSource is replaced, because the new view
                // models are new objects and the old selection would be lost.
                var checkedItemViewModel = CustomSelectionsGridView.SelectedItem as CustomSelectionViewModel;

                CustomSelectionsGridView.ItemsSource = customSelectionsList.Select(c => new CustomSelectionViewModel
                {
                    CustomSelection = c,

                }).ToList();

                // The earlier choice is restored by matching CustomSelectionId, not by reference;
                // if that id is no longer returned, no row is checked here.
                if (checkedItemViewModel != null)
                {
                    foreach (CustomSelectionViewModel viewModel in CustomSelectionsGridView.Items)
                    {
                        if (viewModel.CustomSelection.CustomSelectionId == checkedItemViewModel.CustomSelection.CustomSelectionId)
                        {
                            viewModel.IsChecked = true;
                        }
                    }
                }

                BusyIndicator.IsBusy = false;
            };
            proxy.GetCustomSelectionsCompleted += getCustomSelectionsCompleted;
            proxy.GetCustomSelectionsAsync(CustomSelectionType);
        }

        private void OnCustomSelectionRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            CustomSelectionContentControl.IsEnabled = true;
        }

        private void OnUsePreviouslySavedJobRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            UsePreviouslySavedJobContentControl.IsEnabled = true;
        }

        /// <summary>
        /// The new dialog gets the current type so the created selection belongs to the list on
        /// screen; the grid reloads only when the dialog closes with DialogResult true.
        /// </summary>
        private void OnAddCustomSelectionButtonClick(object sender, RoutedEventArgs e)
        {
            var addcustomSelection = new BackupSourceCustomSelection
            {
                CustomSelectionType = CustomSelectionType
            };

            addcustomSelection.Closed += (s, e2) =>
            {
                if (e2.DialogResult != true)
                {
                    return;
                }

                BindCustomSelections();
            };

            addcustomSelection.ShowDialog();
        }

        /// <summary>
        /// The clicked hyperlink's DataContext supplies the row; any other sender or data context
        /// is ignored.
        /// </summary>
        private void OnViewCustomSelectionButtonClick(object sender, RoutedEventArgs e)
        {
            var btn = sender as HyperlinkButton;
            if (btn == null)
            {
                return;
            }

            var viewModel = btn.DataContext as CustomSelectionViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Passing CustomSelectionId and pre-filling the text boxes opens the dialog on the
            // existing selection rather than a new one.
            var editCustomSelection = new BackupSourceCustomSelection
            {
                CustomSelectionId = viewModel.CustomSelection.CustomSelectionId,
                CustomSelectionType = CustomSelectionType,
                tbName = { Text = viewModel.CustomSelection.CustomSelectionName },
                tbDescription = { Text = viewModel.CustomSelection.Description },
                tbIncludeMask = { Text = viewModel.CustomSelection.IncludeMask },
                tbExcludeMask = { Text = viewModel.CustomSelection.ExcludeMask }
            };
            editCustomSelection.Closed += (s, e2) =>
            {
                if (e2.DialogResult != true)
                {
                    return;
                }

                BindCustomSelections();
            };

            editCustomSelection.ShowDialog();
        }

        /// <summary>
        /// The work happens inside the confirmation callback, and only after the user confirms.
        /// </summary>
        private void OnDeleteCustomSelectionButtonClick(object sender, RoutedEventArgs e)
        {
            RadWindow.Confirm("Are you sure?", (sender1, e1) =>
            {
                if (e1.DialogResult != true)
                {
                    return;
                }

                BusyIndicator.IsBusy = true;

                // This uses the outer sender, the clicked hyperlink, not the confirmation window's
                // sender1.
                var btn = sender as HyperlinkButton;
                if (btn == null)
                {
                    return;
                }

                long? customSelectionId = null;
                // The button's Tag is expected to hold the numeric id as text; an empty Tag ends
                // the delete without a service call.
                if (!string.IsNullOrEmpty(btn.Tag.ToString()))
                {
                    customSelectionId = long.Parse(btn.Tag.ToString());
                }
                
                if (!customSelectionId.HasValue)
                {
                    return;
                }

                var proxy = new ManagementServiceClientFactory().Create();
                EventHandler<AsyncCompletedEventArgs> deleteCustomSelectionCompleted = null;
                deleteCustomSelectionCompleted = (s, e2) =>
                {
                    proxy.DeleteCustomSelectionCompleted -= deleteCustomSelectionCompleted;

                    if (e2.Error != null)
                    {
                        BusyIndicator.IsBusy = false;
                        WcfExceptions.HandleWcfException(e2.Error);
                        return;
                    }

                    // After a successful delete the list is fetched again, so the removed row
                    // disappears.
                    BindCustomSelections();
                    BusyIndicator.IsBusy = false;
                };
                proxy.DeleteCustomSelectionCompleted += deleteCustomSelectionCompleted;
                proxy.DeleteCustomSelectionAsync(customSelectionId.Value);
            });
        }

        /// <summary>
        /// Up and Down act the same way: with two options, either key moves focus to the other
        /// radio button and checks it. Keys are ignored unless one of these two buttons has focus,
        /// so the previously saved job option is not part of this cycle.
        /// </summary>
        private void OnBackupWizardPageKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                RadioButton radioButton;
                if (CustomSelectionRadioButton.IsFocused)
                {
                    radioButton = LetMeSelectItemsManuallyRadioButton;
                }
                else if (LetMeSelectItemsManuallyRadioButton.IsFocused)
                {
                    radioButton = CustomSelectionRadioButton;
                }
                else
                {
                    return;
                }

                radioButton.Focus();
                radioButton.IsChecked = true;
            }
            else if (e.Key == Key.Down)
            {
                RadioButton radioButton;
                if (CustomSelectionRadioButton.IsFocused)
                {
                    radioButton = LetMeSelectItemsManuallyRadioButton;
                }
                else if (LetMeSelectItemsManuallyRadioButton.IsFocused)
                {
                    radioButton = CustomSelectionRadioButton;
                }
                else
                {
                    return;
                }

                radioButton.Focus();
                radioButton.IsChecked = true;
            }
        }

        private void OnCustomSelectionRadioButtonUnchecked(object sender, RoutedEventArgs e)
        {
            CustomSelectionContentControl.IsEnabled = false;
        }

        private void OnUsePreviouslySavedJobRadioButtonUnchecked(object sender, RoutedEventArgs e)
        {
            UsePreviouslySavedJobContentControl.IsEnabled = false;
        }

        private void OnSelectBackupJobButtonClick(object sender, RoutedEventArgs e)
        {
            // The dialog opens for the agent in AgentGuid, starting from the path already in the
            // text box.
            var openFile = new OpenFile(AgentGuid, BackupJobTextBox.Text);

            // The text box is overwritten only when the dialog was confirmed.
            openFile.Closed += (s, e2) =>
            {
                if (openFile.DialogResult == true)
                    BackupJobTextBox.Text = openFile.FileNameTextBox.Text;
            };

            openFile.ShowDialog();
        }

        /// <summary>
        /// Handles a radio button inside a grid row: its view model becomes both the grid's
        /// SelectedItem, which Validate checks, and the CustomSelection property.
        /// </summary>
        private void OnCustomSelectionChecked(object sender, RoutedEventArgs e)
        {
            var radioButton = sender as RadioButton;
            if (radioButton == null)
            {
                return;
            }

            CustomSelectionsGridView.SelectedItem = radioButton.DataContext;
            var checkedViewModel = radioButton.DataContext as CustomSelectionViewModel;
            if (checkedViewModel != null)
            {
                CustomSelection = checkedViewModel.CustomSelection;
            }
        }

        /// <summary>
        /// Runs as each grid row is created, so the row matching CustomSelection appears checked
        /// even when no radio button was clicked.
        /// </summary>
        private void OnCustomSelectionsGridViewRowLoaded(object sender, RowLoadedEventArgs e)
        {
            var dataContext = e.Row.DataContext as CustomSelectionViewModel;
            if (dataContext == null)
            {
                return;
            }

            // BindCustomSelections sets CustomSelection to the first result before filling the
            // grid, so after a fresh bind with rows present it is not null here.
            if (dataContext.CustomSelection.CustomSelectionId == CustomSelection.CustomSelectionId)
            {
                dataContext.IsChecked = true;
            }
        }
    }
}
