/*
 * A Blazor component edits a parent-bound list of group notes in a Telerik grid. It adds and
 * removes notes in a local list and pushes that list back through ItemsChanged after each change.
 * On initialization it reads the current user's name from the cascaded authentication state.
 * InsertItemAsync uses that name and the current UTC time to prefill a new note in the grid's
 * insert row.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Razor.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Pages.Groups.Components
{
    public partial class GroupNotes : ComponentBase
    {
        private readonly GroupNote.GroupNoteValidator validator = new GroupNote.GroupNoteValidator();
        private string userName;
        /// <summary>
        /// This is a working copy owned by this component, which lets notes be added and removed
        /// without touching the caller's sequence.
        /// </summary>
        private List<GroupNote> notes = new();

        [Parameter]
        public IEnumerable<GroupNote> Items
        {
            get => notes;
            set
            {
                // The callback passes notes itself, so when a parent binds that same instance
                // back, it compares equal and is neither copied nor re-notified.
                if (notes != value)
                {
                    notes = value.ToList();

                    _ = ItemsChanged.InvokeAsync(notes);
                }
            }
        }

        [Parameter]
        public EventCallback<IEnumerable<GroupNote>> ItemsChanged { get; set; }

        private TelerikGrid<GroupNote> GridRef { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                var authState = await AuthenticationState;
                var user = authState.User;

                userName = user.Identity.Name;
            }
            catch (System.Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        private void DeleteHandler(GridCommandEventArgs args)
        {
            var note = (GroupNote)args.Item;

            notes.Remove(note);

            // The parent receives the same list instance, now without the removed note.
            _ = ItemsChanged.InvokeAsync(notes);
        }

        private void CreateHandler(GridCommandEventArgs args)
        {
            var note = (GroupNote)args.Item;

            // A note with null or empty text is dropped and the parent is not notified.
            if (!string.IsNullOrEmpty(note.Note))
            {
                notes.Add(note);

                _ = ItemsChanged.InvokeAsync(notes);
            }
        }

        private async Task InsertItemAsync()
        {
            var state = GridRef.GetState();

            // Clearing the edit items cancels any in-progress row edit, so only the new row is in
            // edit mode.
            state.EditItem = null;
            state.OriginalEditItem = null;
            state.InsertedItem = new GroupNote
            {
                UserName = userName,
                CreationDate = System.DateTime.UtcNow
            };

            // Applying the modified state puts the grid into insert mode with the prefilled note.
            await GridRef.SetStateAsync(state);
        }
    }
}
