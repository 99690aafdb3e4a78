/*
 * Shows one group's notes in a Telerik grid whose paging, sorting and filtering are done by the
 * server, and lets the user add and delete notes. Initialization reads the signed-in user into two
 * fields: the edit permission enables the toolbar and Delete buttons, and the user name is stamped
 * onto new rows. The grid's read callback turns each grid request into OData options and fetches
 * one page plus a total count, toggling the loading overlay around the call. Create and delete
 * handlers each open a short-lived API client, then show a notification. Inserting works through
 * the grid reference captured during rendering, so it needs the grid to have rendered once.
 */
using Blazored.FluentValidation;
using FluentValidation;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Groups;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;
using Telerik.FontIcons;

namespace ManagementServer.Web.Razor.Pages.Groups.Components
{
    /// <summary>
    /// Derives from BaseNotificationMessage, which provides the DisplayNotification call used after
    /// a successful create or delete.
    /// </summary>
    public class ViewGroupNotes : BaseNotificationMessage
    {
        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ViewGroupNotes() : base() { }

        #endregion

        #region Private Members

        // Form Validator
        private readonly GroupNote.GroupNoteValidator validator = new GroupNote.GroupNoteValidator();

        // Pagination
        private int pageSize = 10;

        // Initial loading flag
        private bool showLoading = true;

        /// <summary>
        /// Set from the principal's identity name during initialization; it stays unset if reading
        /// the authentication state throws first.
        /// </summary>
        private string userName;
        /// <summary>
        /// Starts false, so the Add and Delete buttons stay disabled unless the user is read
        /// successfully and has edit rights.
        /// </summary>
        private bool canEditGroups;

        #endregion

        #region Public Properties

        /// <summary>
        /// The ID of the group to display.
        /// </summary>
        [Parameter]
        public long GroupId { get; set; }

        #endregion

        #region Descendant Component References

        /// <summary>
        /// Reference to the grid.
        /// </summary>
        TelerikGrid<GroupNote> GridRef { get; set; }

        #endregion

        #region Cascading Parameters

        /// <summary>
        /// Every catch block in this component reports its exception through this handler, with or
        /// without a message.
        /// </summary>
        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        /// <summary>
        /// Awaited twice during initialization; awaiting the same Task both times yields the same
        /// result.
        /// </summary>
        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        #endregion

        #region Injected Services

        /// <summary>
        /// Each data operation asks this factory for a new client and disposes it through a using
        /// block when the call ends.
        /// </summary>
        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        #endregion

        #region Cascading Services

        /// <summary>
        /// Passed with the cookie provider into every CreateClient call, so the API client gets its
        /// address and cookies from these cascaded values.
        /// </summary>
        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        #endregion

        #region Cascading Components

        /// <summary>
        /// Used only for the confirmation prompt shown before a delete.
        /// </summary>
        [CascadingParameter]
        private DialogFactory Dialogs { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Handle initialization of the UI component.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            // Failures are reported, not rethrown, so the component still renders with the edit
            // flag at its default of false.
            try
            {
                // Get current user information
                AuthenticatedUser currentUser = new((await AuthenticationState).User);
                // The edit permission comes from the AuthenticatedUser wrapper around the
                // principal, not directly from the claims.
                canEditGroups = currentUser.CanEditGroups;

                // Now get other information we may or may not need
                ClaimsPrincipal principal = (await AuthenticationState).User;
                // Used later as the user name shown on a newly inserted note.
                userName = principal.Identity.Name;
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // Runs even after an error so the toolbar and Delete buttons render with whatever
                // permission state was reached.
                StateHasChanged();
            }

            // The base initialization runs only after the user information has been read.
            await base.OnInitializedAsync();
        }

        #endregion

        #region Grid Event Handlers

        /// <summary>
        /// Handle initialization of the grid state.
        /// </summary>
        void OnGridStateInitHandler(GridStateEventArgs<GroupNote> args)
        {
            // Create initial grid state
            GridState<GroupNote> state = new()
            {
                SortDescriptors = new List<SortDescriptor>
                {
                    new SortDescriptor { Member = nameof(GroupNote.CreationDate), SortDirection = ListSortDirection.Ascending }
                },
            };

            // Assign the initial state
            args.GridState = state;
        }

        #endregion

        #region Pagination

        /// <summary>
        /// Stores the user's chosen page size, which the grid's PageSize attribute reads on the
        /// next render; without this the size would fall back to 10.
        /// </summary>
        void PageSizeChangedHandler(int newPageSize)
        {
            pageSize = newPageSize;
        }

        #endregion

        #region Data operations

        /// <summary>
        /// Read the notes of the group from the API.
        /// </summary>
        async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                // Shows the loader overlay while a page is fetched; the field also starts true, so
                // the overlay is visible before the first read finishes.
                showLoading = true;

                // Get the telerik data request for paging, sorting, and filtering
                DataSourceRequest gridRequest = args.Request;

                // Get the OData query options that correspond to the telerik data request
                string filter = gridRequest.ToODataFilterString<GroupNote>();
                // The filter and order-by strings are built from the grid request against the
                // GroupNote model's members.
                string orderBy = gridRequest.ToODataOrderByString<GroupNote>();
                // A page size of 0 or less sends no top, so the server applies no limit; a page
                // size of 10 gives top = 10.
                int? top = (gridRequest.PageSize > 0) ? gridRequest.PageSize : null;
                // A nonzero Skip wins and is clamped at 0 if negative; otherwise Page is used,
                // e.g. Page 3 with PageSize 10 gives (3 - 1) * 10 = 20, and Page 1 gives 0; with
                // neither, skip is omitted.
                int? skip = (gridRequest.Skip != 0) ? System.Math.Max(gridRequest.Skip, 0) : (gridRequest.Page > 0) ? (gridRequest.Page - 1) * gridRequest.PageSize : null;

                // Use the count variant to get the total count for paging
                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // count: true asks the API for the total number of matching notes along with
                    // the page, which the pager needs.
                    ODataValueWithCount<IList<Common.Models.GroupNote>> response = await apiClient.GetGroupNotesAsync(groupId: GroupId, filter: filter, orderby: orderBy, top: top, skip: skip, count: true);

                    // Assign the current page of notes
                    args.Data = response.Value;

                    // Set the total number of records so the pager knows how many pages to display
                    args.Total = response.Count;
                }
            }
            catch (Exception ex)
            {
                // On failure the grid's Data and Total are left unassigned, and only the error
                // handler reports the problem.
                await ErrorHandler.ProcessErrorAsync("Failed to get the group notes.", ex);
            }
            finally
            {
                // Runs on success and failure alike, so the loader never stays stuck on screen.
                showLoading = false;
                // Forces a render so the loader's Visible binding sees the updated flag.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Delete a record from database source.
        /// </summary>
        async Task DeleteHandlerAsync(GridCommandEventArgs args)
        {
            try
            {
                // Ask the user if they want to continue
                if (!await Dialogs.ConfirmAsync("Are you sure you want to delete this record?", "Are you sure?"))
                {
                    // Declining the prompt exits before any API call or notification.
                    return;
                }

                // The grid's command arguments carry the row as object, so it is cast back to the
                // grid's model type.
                GroupNote item = (GroupNote)args.Item;

                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // The note is found by the component's GroupId together with the row's NoteId.
                    await apiClient.DeleteGroupNoteAsync(GroupId, item.NoteId);
                }
                // Reached only when the delete call returned without throwing.
                DisplayNotification("Note deleted successfully.");
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync("Failed to delete the group note.", ex);
            }
        }

        /// <summary>
        /// Create a new record in the database.
        /// </summary>
        async Task CreateHandlerAsync(GridCommandEventArgs args)
        {
            try
            {
                GroupNote item = (GroupNote)args.Item;

                // A null or empty note is skipped silently: nothing is sent, and neither a
                // notification nor an error appears.
                if (!string.IsNullOrEmpty(item.Note))
                {
                    using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        // Only the note text goes into the request; the user name and creation
                        // date set on the inserted row are not sent.
                        await apiClient.CreateGroupNoteAsync(groupId: GroupId, groupNote: new BaseGroupRequest.GroupNote() { Note = item.Note });
                    }
                    DisplayNotification("Note created successfully.");
                }
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync("Failed to create the group note.", ex);
            }
        }

        #endregion

        #region Custom InsertItemAsync Method

        /// <summary>
        /// Inserts a new data item.
        /// This method is called when the "Add new note" toolbar button is clicked.
        /// </summary>
        private async Task InsertItemAsync()
        {
            //we need to call state directly because it also holds transient state information such as the insert-edited item
            GridState<GroupNote> state = GridRef.GetState();
            // Clearing the edited item and its original takes any row out of edit mode, so only
            // the new row is being edited.
            state.EditItem = null;
            state.OriginalEditItem = null;
            // The new row is stamped with the current user and the current UTC time; these fill
            // the read-only User and Created columns.
            state.InsertedItem = new GroupNote()
            {
                UserName = userName,
                CreationDate = DateTime.UtcNow
            };

            //apply the state to the grid - this will set the edited item to the new one
            await GridRef.SetStateAsync(state);
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Render the loader and the grid of notes.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The sequence numbers below are literal and keep counting through nested fragments,
            // so Blazor's diffing can match each call site from one render to the next.
            builder.OpenElement(0, "div");
            // Relative positioning on the wrapper scopes the loader overlay to this block instead
            // of the page.
            builder.AddAttribute(1, "style", "position: relative; width: 100%; height: 100%;");

            // Loader shown while notes are being read
            builder.OpenComponent<TelerikLoaderContainer>(2);
            builder.AddAttribute(3, "OverlayThemeColor", "light");
            // Bound to showLoading, which ReadItems sets true before a fetch and false afterwards.
            builder.AddAttribute(4, "Visible", showLoading);
            builder.AddAttribute(5, "Text", (string)null);
            builder.AddAttribute(6, "Class", "initial-data-loader");
            // Replaces the container's default content with a large infinite spinner.
            builder.AddAttribute(7, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(8);
                loaderBuilder.AddAttribute(9, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(10, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Grid of notes
            builder.OpenComponent<TelerikGrid<GroupNote>>(11);
            builder.AddAttribute(12, "Sortable", true);
            builder.AddAttribute(13, "Resizable", true);
            builder.AddAttribute(14, "Reorderable", true);
            builder.AddAttribute(15, "ShowColumnMenu", true);
            builder.AddAttribute(16, "FilterMode", GridFilterMode.FilterMenu);
            builder.AddAttribute(17, "Pageable", true);
            builder.AddAttribute(18, "PageSize", pageSize);
            // Together with the PageSize attribute above, this keeps the page size two-way bound
            // to the field.
            builder.AddAttribute(19, "PageSizeChanged", EventCallback.Factory.Create<int>(this, PageSizeChangedHandler));
            builder.AddAttribute(20, "Navigable", true);
            // Sets the starting sort to CreationDate ascending, even though the Created column
            // itself has sorting turned off.
            builder.AddAttribute(21, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<GroupNote>>(this, OnGridStateInitHandler));
            // With OnRead set, the grid performs no data operations itself; every page, sort and
            // filter change goes through ReadItems.
            builder.AddAttribute(22, "OnRead", EventCallback.Factory.Create<GridReadEventArgs>(this, ReadItems));
            // In-cell editing means only the Note column accepts input, because the other columns
            // are marked not editable.
            builder.AddAttribute(23, "EditMode", GridEditMode.Incell);
            builder.AddAttribute(24, "OnDelete", EventCallback.Factory.Create<GridCommandEventArgs>(this, DeleteHandlerAsync));
            builder.AddAttribute(25, "OnCreate", EventCallback.Factory.Create<GridCommandEventArgs>(this, CreateHandlerAsync));
            builder.AddAttribute(26, "Class", "notesGrid");
            builder.AddAttribute(27, "GridSettings", (RenderFragment)(settingsBuilder =>
            {
                settingsBuilder.OpenComponent<GridValidationSettings>(28);
                // Edits are validated through FluentValidationValidator using the component's
                // GroupNoteValidator instance.
                settingsBuilder.AddAttribute(29, "ValidatorTemplate", (RenderFragment)(validatorBuilder =>
                {
                    validatorBuilder.OpenComponent<FluentValidationValidator>(30);
                    validatorBuilder.AddAttribute(31, "Validator", (IValidator)validator);
                    validatorBuilder.CloseComponent();
                }));
                settingsBuilder.CloseComponent();
            }));
            builder.AddAttribute(32, "GridToolBarTemplate", (RenderFragment)(toolBarBuilder =>
            {
                toolBarBuilder.OpenComponent<GridCommandButton>(33);
                // The Add button's enabled state follows the permission read at initialization.
                toolBarBuilder.AddAttribute(34, "Enabled", canEditGroups);
                // Runs the custom InsertItemAsync instead of a built-in Add command, so the new
                // row gets the user name and date filled in.
                toolBarBuilder.AddAttribute(35, "OnClick", EventCallback.Factory.Create<GridCommandEventArgs>(this, InsertItemAsync));
                toolBarBuilder.AddAttribute(36, "Icon", (object)FontIcon.Plus);
                toolBarBuilder.AddAttribute(37, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(38, "Add new note")));
                toolBarBuilder.CloseComponent();
            }));
            builder.AddAttribute(39, "GridColumns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridColumn>(40);
                columnsBuilder.AddAttribute(41, "Field", nameof(GroupNote.Note));
                columnsBuilder.AddAttribute(42, "Title", "Note");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(43);
                columnsBuilder.AddAttribute(44, "Field", nameof(GroupNote.UserName));
                columnsBuilder.AddAttribute(45, "Title", "User");
                // The user name comes only from InsertItemAsync and cannot be edited in the grid.
                columnsBuilder.AddAttribute(46, "Editable", false);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<DateTimeGridColumn>(47);
                columnsBuilder.AddAttribute(48, "Title", "Created");
                columnsBuilder.AddAttribute(49, "Field", nameof(GroupNote.CreationDate));
                // Sorting and filtering are turned off for this column, so users cannot change its
                // ordering or filter by date.
                columnsBuilder.AddAttribute(50, "Sortable", false);
                columnsBuilder.AddAttribute(51, "Filterable", false);
                columnsBuilder.AddAttribute(52, "Editable", false);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridCommandColumn>(53);
                columnsBuilder.AddAttribute(54, "ChildContent", (RenderFragment<object>)(context => commandBuilder =>
                {
                    commandBuilder.OpenComponent<GridCommandButton>(55);
                    // Save is shown only while a row is in edit mode; saving a new row goes to
                    // CreateHandlerAsync through OnCreate.
                    commandBuilder.AddAttribute(56, "Command", "Save");
                    commandBuilder.AddAttribute(57, "Icon", (object)FontIcon.Save);
                    commandBuilder.AddAttribute(58, "ShowInEdit", true);
                    commandBuilder.AddAttribute(59, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(60, "Save")));
                    commandBuilder.CloseComponent();

                    commandBuilder.OpenComponent<GridCommandButton>(61);
                    // Delete follows the same permission flag as the Add button and goes to
                    // DeleteHandlerAsync through OnDelete.
                    commandBuilder.AddAttribute(62, "Enabled", canEditGroups);
                    commandBuilder.AddAttribute(63, "Command", "Delete");
                    commandBuilder.AddAttribute(64, "Icon", (object)FontIcon.Trash);
                    commandBuilder.AddAttribute(65, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(66, "Delete")));
                    commandBuilder.CloseComponent();

                    commandBuilder.OpenComponent<GridCommandButton>(67);
                    // Cancel, like Save, is shown only in edit mode.
                    commandBuilder.AddAttribute(68, "Command", "Cancel");
                    commandBuilder.AddAttribute(69, "Icon", (object)FontIcon.Cancel);
                    commandBuilder.AddAttribute(70, "ShowInEdit", true);
                    commandBuilder.AddAttribute(71, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(72, "Cancel")));
                    commandBuilder.CloseComponent();
                }));
                columnsBuilder.CloseComponent();
            }));
            // Assigns GridRef on each render, which InsertItemAsync needs in order to read and set
            // the grid state.
            builder.AddComponentReferenceCapture(73, component => GridRef = (TelerikGrid<GroupNote>)component);
            builder.CloseComponent();

            builder.CloseElement();
        }

        #endregion
    }
}
