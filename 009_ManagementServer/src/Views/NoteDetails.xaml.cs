/*
 * Shows one note in a dialog and, when the note is new, saves it for the agent or group that owns
 * the list. The caller passes the owner view model and a NotesViewModel, which becomes the
 * DataContext and sets the mode: NoteId 0 means a new, editable note. On OK, an existing note just
 * closes with DialogResult true. A new note is validated and sent to the management service
 * asynchronously, and the window closes only after the service reports success. Cancel closes with
 * DialogResult false.
 */
using System;
using System.ComponentModel;
using System.Windows;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.Client.Common.Helpers.Extensions;
using ManagementServer.ViewModel;
using ManagementServer.ViewModel.AgentsAndGroups;
using Telerik.Windows.Controls;

namespace ManagementServer.Views
{
    public partial class NoteDetails : RadWindow
    {
        /// <summary>
        /// viewModel identifies the owning agent or group used when saving; note is bound as the
        /// DataContext so the XAML fields show its values.
        /// </summary>
        public NoteDetails(IAgentGroupViewModel viewModel, NotesViewModel note)
        {
            InitializeComponent();

            ViewModel = viewModel;
            DataContext = note;

            // OnNoteDetailsLoaded reads NoteId from the bound note to choose between the view
            // layout and the create layout.
            Loaded += OnNoteDetailsLoaded;
        }

        /// <summary>
        /// Owner of the note; OnOkButtonClick reads IsAgent, IsGroup and the agent or group id from
        /// it.
        /// </summary>
        public IAgentGroupViewModel ViewModel { get; set; }

        /// <summary>
        /// Typed view of DataContext; the cast throws InvalidCastException if DataContext is
        /// replaced with an object that is not a NotesViewModel.
        /// </summary>
        public NotesViewModel NoteViewModel
        {
            get { return (NotesViewModel)DataContext; }
        }

        /// <summary>
        /// Returns false and shows a message on the text box when the note is empty or longer than
        /// 255 characters; for example, 255 characters pass and 256 fail. Whitespace-only text is
        /// not empty here, so it passes.
        /// </summary>
        public bool Validate()
        {
            var isValid = true;

            // Clears the message from an earlier attempt so that a now-valid note shows no stale
            // error.
            tbNoteDetails.ClearValidationError();

            if (string.IsNullOrEmpty(tbNoteDetails.Text))
            {
                tbNoteDetails.SetValidation("Note is required");
                tbNoteDetails.RaiseValidationError();
                tbNoteDetails.Focus();
                isValid = false;
            }
            else if (tbNoteDetails.Text.Length > 255)
            {
                tbNoteDetails.SetValidation("Note is restricted to 255 characters");
                tbNoteDetails.RaiseValidationError();
                tbNoteDetails.Focus();
                isValid = false;
            }

            return isValid;
        }

        private void OnNoteDetailsLoaded(object sender, RoutedEventArgs eventArgs)
        {
            // A new note has no user name or creation date yet
            if (NoteViewModel.NoteId == 0)
            {
                spUserName.Visibility = Visibility.Collapsed;
                spCreationDate.Visibility = Visibility.Collapsed;
                tbNoteDetails.IsReadOnly = false;
            }
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            // Existing notes are only viewed here, so OK closes with DialogResult true without
            // validating or calling the service.
            if (NoteViewModel.NoteId != 0)
            {
                DialogResult = true;
                Close();
                return;
            }

            if (Validate())
            {
                // Stays set until the service call completes or one of the early returns below
                // clears it.
                busyIndicator.IsBusy = true;

                // A new client is created for each save, and the completion handlers below are
                // attached to this instance only.
                var managementServiceClientFactory = new ManagementServiceClientFactory();
                var managementServiceClient = managementServiceClientFactory.Create();

                if (ViewModel.IsAgent)
                {
                    // With no saved agent there is nothing to attach the note to; the busy
                    // indicator set above is cleared in this case.
                    if (ViewModel.Agent.AgentId == 0)
                    {
                        busyIndicator.IsBusy = false;
                        return;
                    }

                    // Declared as null first so the lambda can refer to itself and unsubscribe,
                    // which makes the handler run once for this client.
                    EventHandler<AsyncCompletedEventArgs> createAgentNoteCompleted = null;

                    createAgentNoteCompleted = (s1, e1) =>
                    {
                            managementServiceClient.CreateAgentNoteCompleted -= createAgentNoteCompleted;

                            if (e1.Error != null)
                            {
                                busyIndicator.IsBusy = false;

                                // On failure the window stays open with the entered text, so the
                                // user can press OK again.
                                Helpers.WcfExceptions.HandleWcfException(e1.Error);

                                return;
                            }

                            busyIndicator.IsBusy = false;

                            // DialogResult true tells the opener's Closed handler that a note was
                            // saved.
                            DialogResult = true;
                            Close();
                    };

                    var note = new ManagementService.AgentNote
                    {
                        AgentId = ViewModel.Agent.AgentId,
                        UserName = AuthenticationService.User.Name,
                        Note = tbNoteDetails.Text
                    };

                    managementServiceClient.CreateAgentNoteCompleted += createAgentNoteCompleted;
                    managementServiceClient.CreateAgentNoteAsync(note);
                }
                else if (ViewModel.IsGroup)
                {
                    // Same rule as for agents: a group with GroupId 0 gets no note and the busy
                    // indicator is cleared.
                    if (ViewModel.Group.GroupId == 0)
                    {
                        busyIndicator.IsBusy = false;
                        return;
                    }

                    EventHandler<AsyncCompletedEventArgs> createGroupNoteCompleted = null;

                    // Mirrors the agent handler: it unsubscribes, reports errors and keeps the
                    // window open, or closes with DialogResult true.
                    createGroupNoteCompleted = (s1, e1) =>
                    {
                        managementServiceClient.CreateGroupNoteCompleted -= createGroupNoteCompleted;

                        if (e1.Error != null)
                        {
                            busyIndicator.IsBusy = false;

                            Helpers.WcfExceptions.HandleWcfException(e1.Error);

                            return;
                        }

                        busyIndicator.IsBusy = false;

                        DialogResult = true;
                        Close();
                    };

                    var note = new ManagementService.GroupNote
                    {
                        GroupId = ViewModel.Group.GroupId,
                        UserName = AuthenticationService.User.Name,
                        Note = tbNoteDetails.Text
                    };

                    managementServiceClient.CreateGroupNoteCompleted += createGroupNoteCompleted;
                    managementServiceClient.CreateGroupNoteAsync(note);
                }
            }
        }

        /// <summary>
        /// Closes without saving; DialogResult false makes the opener skip its refresh.
        /// </summary>
        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
