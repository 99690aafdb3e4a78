/*
 * Lists the notes of the agent or group in the DataContext and lets the user view, add and delete
 * them. RefreshData asks the management service for all notes of the current agent or group. It
 * replaces the grid's ItemsSource with NotesViewModel rows whose view and delete flags come from
 * the signed-in user's permissions. Double-clicks, hyperlink buttons and a context menu that is
 * rebuilt on each opening all route to ViewNote, AddNote and DeleteNote. Adding and deleting call
 * RefreshData again after success, so the grid is reloaded rather than edited in place. An agent
 * or group with id 0 gets no service calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ManagementServer.Client.Common;
using ManagementServer.Client.Common.Helpers;
using ManagementServer.ViewModel;
using ManagementServer.ViewModel.AgentsAndGroups;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Input;

namespace ManagementServer.Views
{
    public partial class NotesList : UserControl
    {
        public NotesList()
        {
            InitializeComponent();

            Loaded += NotesList_Loaded;
        }

        /// <summary>
        /// Every member below that talks to the service reads the owner from here, so DataContext
        /// must be an IAgentGroupViewModel by the time the control loads.
        /// </summary>
        public IAgentGroupViewModel ViewModel
        {
            get { return (IAgentGroupViewModel)DataContext; }
        }

        /// <summary>
        /// The row under the pointer when the context menu opened, or null when no row was clicked.
        /// </summary>
        private GridViewRow NotesClickedGridViewRow
        {
            get { return cmNotes.GetClickedElement<GridViewRow>(); }
        }

        /// <summary>
        /// Runs asynchronously: it returns as soon as the request is sent, and the grid and busy
        /// indicator are updated in the completion handler.
        /// </summary>
        private void RefreshData()
        {
            // In the designer there is no service to call, so nothing is loaded.
            if (DesignerProperties.IsInDesignTool) return;

            busyIndicator.IsBusy = true;

            var managementServiceClientFactory = new ManagementServiceClientFactory();
            var managementServiceClient = managementServiceClientFactory.Create();

            if (ViewModel.IsAgent)
            {
                // An unsaved agent has no notes to fetch; the busy indicator set above is cleared
                // here.
                if (ViewModel.Agent.AgentId == 0) { busyIndicator.IsBusy = false; return; }

                // Assigned null first so the lambda can unsubscribe itself; each RefreshData call
                // uses a fresh client, so the handler fires once.
                EventHandler<ManagementService.GetAllAgentNotesCompletedEventArgs> getAllAgentNotesCompleted = null;

                getAllAgentNotesCompleted = (s, e) =>
                {
                    managementServiceClient.GetAllAgentNotesCompleted -= getAllAgentNotesCompleted;

                    if (e.Error != null)
                    {
                        // On error the grid keeps the rows it showed before.
                        Helpers.WcfExceptions.HandleWcfException(e.Error);
                        busyIndicator.IsBusy = false;
                        return;
                    }

                    IEnumerable<ManagementService.AgentNote> notes = e.Result;

                    // ToList builds the rows once, so the grid gets fixed NotesViewModel objects
                    // and the query does not run again on each enumeration. Viewing needs the
                    // ViewAgentsAndGroups permission, while deleting an agent note needs
                    // EditAgents.
                    dgNotes.ItemsSource =
                        notes.Select(n => new NotesViewModel
                        {
                            NoteId = n.AgentNoteId,
                            AgentId = ViewModel.Agent.AgentId,
                            CreationDate = n.CreationDate,
                            UserName = n.UserName,
                            Note = n.Note,
                            CanViewNote = (AuthenticationService.User.Permissions.Contains("ViewAgentsAndGroups")),
                            CanDeleteNote = (AuthenticationService.User.Permissions.Contains("EditAgents"))
                        }).ToList();

                    busyIndicator.IsBusy = false;
                };

                managementServiceClient.GetAllAgentNotesCompleted += getAllAgentNotesCompleted;
                managementServiceClient.GetAllAgentNotesAsync(ViewModel.Agent.AgentId, true);
            }
            else if (ViewModel.IsGroup)
            {
                if (ViewModel.Group.GroupId == 0) { busyIndicator.IsBusy = false; return; }

                // The group branch mirrors the agent branch but maps GroupNoteId and GroupId, and
                // requires EditGroups rather than EditAgents for delete.
                EventHandler<ManagementService.GetAllGroupNotesCompletedEventArgs> getAllGroupNotesCompleted = null;

                getAllGroupNotesCompleted = (s, e) =>
                {
                    managementServiceClient.GetAllGroupNotesCompleted -= getAllGroupNotesCompleted;
                    if (e.Error != null)
                    {
                        Helpers.WcfExceptions.HandleWcfException(e.Error);
                        busyIndicator.IsBusy = false;
                        return;
                    }

                    IEnumerable<ManagementService.GroupNote> notes = e.Result;

                    dgNotes.ItemsSource =
                        notes.Select(n => new NotesViewModel
                        {
                            NoteId = n.GroupNoteId,
                            GroupId = ViewModel.Group.GroupId,
                            CreationDate = n.CreationDate,
                            UserName = n.UserName,
                            Note = n.Note,
                            CanViewNote = (AuthenticationService.User.Permissions.Contains("ViewAgentsAndGroups")),
                            CanDeleteNote = (AuthenticationService.User.Permissions.Contains("EditGroups"))
                        }).ToList();

                    busyIndicator.IsBusy = false;
                };

                managementServiceClient.GetAllGroupNotesCompleted += getAllGroupNotesCompleted;
                managementServiceClient.GetAllGroupNotesAsync(ViewModel.Group.GroupId, true);
            }
        }

        private void NotesList_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshData();
        }

        #region Mouse Click Events

        /// <summary>
        /// RowLoaded can fire again for the same row object, so the handler is removed before it is
        /// added; otherwise one click could open the note several times. The true argument also
        /// delivers mouse-up events that a child control has already handled.
        /// </summary>
        private void DgNotes_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            Mouse.RemoveMouseUpHandler(e.Row, DgNotes_OnMouseUp);
            Mouse.AddMouseUpHandler(e.Row, DgNotes_OnMouseUp, true);
        }

        private void DgNotes_OnMouseUp(object sender, MouseButtonEventArgs args)
        {
            // ClickCount 2 marks a double-click, and single clicks are ignored. The note opens
            // only when CanViewNote is set, which repeats the permission check made in
            // RefreshData.
            if (args.ClickCount == 2)
            {
                var clickedRow = sender as GridViewRow;
                if (clickedRow != null)
                {
                    var clickedNote = clickedRow.DataContext as NotesViewModel;
                    if (clickedNote != null && clickedNote.CanViewNote)
                    {
                        ViewNote(clickedNote);
                    }
                }
            }
        }

        #endregion

        #region Hyperlink Button Events

        /// <summary>
        /// The hyperlink sits inside a grid row, so its DataContext is that row's note.
        /// </summary>
        private void BtnViewNote_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as HyperlinkButton;
            var note = button.DataContext as NotesViewModel;

            ViewNote(note);
        }

        /// <summary>
        /// Opens the dialog with Show and attaches no Closed handler, because viewing an existing
        /// note in NoteDetails changes nothing that would need a reload.
        /// </summary>
        private void ViewNote(NotesViewModel note)
        {
            var samDetail = new NoteDetails(ViewModel, note);

            samDetail.Show();
        }

        private void BtnDeleteNote_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as HyperlinkButton;
            var note = button.DataContext as NotesViewModel;

            DeleteNote(note);
        }

        /// <summary>
        /// Runs only after the user confirms, and any other dialog result leaves the note in place.
        /// After a successful delete, RefreshData reloads the grid and clears the busy indicator.
        /// The indicator set here is cleared directly only on error or when the owner id is 0.
        /// </summary>
        private void DeleteNote(NotesViewModel note)
        {
            RadWindow.Confirm("Are you sure?", (sender1, e1) =>
            {
                if (e1.DialogResult != true) return;

                busyIndicator.IsBusy = true;

                var managementServiceClientFactory = new ManagementServiceClientFactory();
                var managementServiceClient = managementServiceClientFactory.Create();
                if (ViewModel.IsAgent)
                {
                    if (ViewModel.Agent.AgentId == 0) { busyIndicator.IsBusy = false; return; }

                    EventHandler<AsyncCompletedEventArgs> deleteAgentNoteCompleted = null;

                    deleteAgentNoteCompleted = (s, e) =>
                    {
                        managementServiceClient.DeleteAgentNoteCompleted -= deleteAgentNoteCompleted;

                        if (e.Error != null)
                        {
                            Helpers.WcfExceptions.HandleWcfException(e.Error);
                            busyIndicator.IsBusy = false;
                            return;
                        }

                        RefreshData();
                    };

                    managementServiceClient.DeleteAgentNoteCompleted += deleteAgentNoteCompleted;
                    // Only NoteId is sent; the owner checks above only choose which service
                    // operation to call.
                    managementServiceClient.DeleteAgentNoteAsync(note.NoteId);
                }
                else if (ViewModel.IsGroup)
                {
                    if (ViewModel.Group.GroupId == 0) { busyIndicator.IsBusy = false; return; }

                    EventHandler<AsyncCompletedEventArgs> deleteGroupNoteCompleted = null;

                    deleteGroupNoteCompleted = (s, e) =>
                    {
                        managementServiceClient.DeleteGroupNoteCompleted -= deleteGroupNoteCompleted;

                        if (e.Error != null)
                        {
                            Helpers.WcfExceptions.HandleWcfException(e.Error);
                            busyIndicator.IsBusy = false;
                            return;
                        }

                        RefreshData();
                    };

                    managementServiceClient.DeleteGroupNoteCompleted += deleteGroupNoteCompleted;
                    managementServiceClient.DeleteGroupNoteAsync(note.NoteId);
                }
            });
        }

        /// <summary>
        /// Opens the dialog with an empty NotesViewModel, whose NoteId of 0 puts NoteDetails into
        /// create mode. The grid is reloaded only when the dialog closes with DialogResult true,
        /// which happens after a successful save.
        /// </summary>
        private void AddNote()
        {
            var noteDetail = new NoteDetails(ViewModel, new NotesViewModel());

            noteDetail.Closed += (s, e) =>
            {
                if (e.DialogResult != true) return;
                
                RefreshData();
            };

            noteDetail.Show();
        }

        #endregion

        private void BtnAddNewNote_Click(object sender, RoutedEventArgs e)
        {
            AddNote();
        }

        #region Context Menu Events

        /// <summary>
        /// Dispatches on the header text of the clicked menu item, so these strings must match the
        /// headers added in CmNotes_Opened; any other header throws NotSupportedException. note
        /// stays null when the menu opened outside a row, and CmNotes_Opened adds the View and
        /// Delete items only when a row was clicked.
        /// </summary>
        private void CmNotes_ItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            NotesViewModel note = null;

            if (NotesClickedGridViewRow != null)
            {
                note = NotesClickedGridViewRow.DataContext as NotesViewModel;
            }
            
            var selectedItem = (e.OriginalSource as RadMenuItem).Header as string;
            switch (selectedItem)
            {
                case "View Note...":
                    ViewNote(note);
                    break;
                case "Delete Note...":
                    DeleteNote(note);
                    break;
                case "Add Note...":
                    AddNote();
                    break;

                default:
                    throw new NotSupportedException(selectedItem);
            }
        }

        /// <summary>
        /// Rebuilds the menu each time it opens. A clicked row gets View and Delete items, and then
        /// Add is appended. Delete and Add appear but are disabled without EditAgents or
        /// EditGroups. An owner with id 0 returns early and leaves the menu with no items.
        /// </summary>
        private void CmNotes_Opened(object sender, RoutedEventArgs e)
        {
            cmNotes.Items.Clear();

            if (NotesClickedGridViewRow != null)
            {
                // Selecting the clicked row shows in the grid which note the menu applies to.
                NotesClickedGridViewRow.IsSelected = true;

                if (NotesClickedGridViewRow.DataContext is NotesViewModel)
                {
                    if (ViewModel.IsAgent)
                    {
                        if (ViewModel.Agent.AgentId == 0) return;

                        cmNotes.Items.Add(new RadMenuItem { Header = "View Note..." });
                        cmNotes.Items.Add(new RadMenuItem { Header = "Delete Note...", IsEnabled = (AuthenticationService.User.Permissions.Contains("EditAgents")) });
                    }
                    else if (ViewModel.IsGroup)
                    {
                        // Groups read their id through GroupViewModel.Model rather than
                        // ViewModel.Group; if this cast yields null, the next line throws
                        // NullReferenceException.
                        var groupViewModel = ViewModel as GroupViewModel;
                        if (groupViewModel.Model.GroupId == 0) return;

                        cmNotes.Items.Add(new RadMenuItem { Header = "View Note..." });
                        cmNotes.Items.Add(new RadMenuItem { Header = "Delete Note...", IsEnabled = (AuthenticationService.User.Permissions.Contains("EditGroups")) });
                    }
                }
            }

            if (ViewModel.IsAgent)
            {
                if (ViewModel.Agent.AgentId == 0) return;

                cmNotes.Items.Add(new RadMenuItem { Header = "Add Note...", IsEnabled = (AuthenticationService.User.Permissions.Contains("EditAgents")) });
            }
            else if (ViewModel.IsGroup)
            {
                var groupViewModel = ViewModel as GroupViewModel;
                if (groupViewModel.Model.GroupId == 0) return;

                cmNotes.Items.Add(new RadMenuItem { Header = "Add Note...", IsEnabled = (AuthenticationService.User.Permissions.Contains("EditGroups")) });
            }
        }

        #endregion
    }
}
