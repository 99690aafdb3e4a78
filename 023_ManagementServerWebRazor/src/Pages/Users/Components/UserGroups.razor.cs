/*
 * Shows all groups in a paged, sortable, filterable Telerik grid and lets the user tick the ones a
 * given user belongs to, turning each change of ticks into OData reference deletes and creates
 * against the API. OnInitializedAsync loads the user's current groups into SelectedItems, then
 * waits on a semaphore that ReadItems releases after the grid's first read, so the loader overlay
 * closes only once both the memberships and the first page are there. Selection changes from the
 * grid go through OnSelectedItemsChanged, which diffs the old and new sets, sends the API calls in
 * the background and stores the new set through the SelectedItems setter, which notifies the
 * parent.
 */
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Helpers;
using ManagementServer.Web.Razor.Models.Groups;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Group = ManagementServer.Web.Common.Models.Group;
using AutoMapper;
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Razor.Pages.Users.Components
{
    /// <summary>
    /// Code-behind for UserGroups.razor.
    /// </summary>
    public sealed class UserGroups : ComponentBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Comma-separated field list passed as the select argument of both group queries, so the
        /// server returns only the id and name the grid needs.
        /// </summary>
        private readonly string select = string.Join(',', new string[]
        {
            nameof(Group.GroupId),
            nameof(Group.GroupName)
        });

        /// <summary>
        /// Starts at zero, so the WaitAsync in OnInitializedAsync blocks until ReadItems calls
        /// Release after the grid's first read.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(0);
            
        /// <summary>
        /// Controls the loader overlay; it stays false until OnInitializedAsync has passed the
        /// semaphore wait.
        /// </summary>
        private bool isInitialDataLoadComplete;
        /// <summary>
        /// Set by Dispose and checked in ReadItems, so a read that ends after disposal never
        /// touches the disposed semaphore.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Kept here so the PageSize passed to the grid on every render keeps the size the user
        /// picked instead of going back to 10.
        /// </summary>
        private int pageSize = 10;

        /// <summary>
        /// Starts as an empty List, which satisfies the ICollection cast in OnGridStateInitHandler
        /// before any memberships are loaded.
        /// </summary>
        private IEnumerable<GroupViewModel> selectedItems = new List<GroupViewModel>();

        #endregion Fields




        #region Properties

        /// <summary>
        /// UserId for which to edit its group references.
        /// </summary>
        [Parameter]
        public long UserId { get; set; }

        /// <summary>
        /// User groups.
        /// </summary>
        [Parameter]
        public IEnumerable<GroupViewModel> SelectedItems
        {
            get => selectedItems;
            set
            {
                // Compares references, so assigning the same instance raises no event, while a new
                // sequence with equal contents still does.
                if (selectedItems != value)
                {
                    selectedItems = value;
                    // The returned task is not awaited, so the setter does not wait for the
                    // parent's handler to finish.
                    SelectedItemsChanged.InvokeAsync(selectedItems);
                }
            }
        }

        /// <summary>
        /// <see cref="SelectedItems"/> changed <see cref="EventCallback"/> handler.
        /// </summary>
        [Parameter]
        public EventCallback<IEnumerable<GroupViewModel>> SelectedItemsChanged { get; set; }

        /// <summary>
        /// <c>true</c> to allow for editing of the references to groups; otherwise, <c>false</c>.
        /// </summary>
        [Parameter]
        public bool CanEdit { get; set; }

        /// <summary>
        /// Called when the group list is updated.
        /// </summary>
        [Parameter]
        public Action OnUpdated { get; set; }

        /// <see cref="IApiClientFactory" />
        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        /// <summary>
        /// <see cref="ManagementServer.Web.Razor.Abstractions.IErrorHandler" />
        /// </summary>
        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        /// <summary>
        /// <see cref="NavigationManager" />
        /// </summary>
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// <see cref="IMapper" />
        /// </summary>
        [Inject]
        private IMapper Mapper { get; set; }

        /// <summary>
        /// <see cref="IBaseAddressProvider" />
        /// </summary>
        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        #endregion Properties
        #region Methods

        public void Dispose()
        {
            // Makes Dispose idempotent; the same flag also stops ReadItems from releasing the
            // semaphore afterwards.
            if (disposed)
            {
                return;
            }

            disposed = true;
            semaphoreSlim.Dispose();
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // With a zero UserId nothing is loaded and SelectedItems keeps its empty list; the
                // same zero check in OnSelectedItemsChanged skips the API calls.
                if (UserId != 0)
                {
                    // A new client is created and disposed for each operation, here and in the
                    // other methods.
                    using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                    var response = await apiClient.GetUserGroupsAsync(UserId, select: select);
                    // Assigned through the setter, so the parent is told about the loaded
                    // memberships.
                    SelectedItems = Mapper.Map<IList<Group>, IEnumerable<GroupViewModel>>(response.Value);
                }
            }
            catch (Exception ex)
            {
                // Load failures go to the cascading error handler; the finally block still runs so
                // the loader can close.
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // Runs even after a failure. It waits until ReadItems has released once, meaning
                // the grid's first read has finished, successfully or not. While this awaits, the
                // component renders, and that render creates the grid whose read ends the wait.
                await semaphoreSlim.WaitAsync();
                isInitialDataLoadComplete = true;
                // Re-renders so the loader container receives Visible false.
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        private void OnGridStateInitHandler(GridStateEventArgs<GroupViewModel> args)
        {
            // Called when the grid sets up its state: it starts sorted by group name ascending
            // with the current memberships preselected. The explicit cast throws unless the
            // current sequence is an ICollection.
            args.GridState = new GridState<GroupViewModel>
            {
                SortDescriptors = new List<Telerik.DataSource.SortDescriptor>
                    {
                        new Telerik.DataSource.SortDescriptor { Member = nameof(GroupViewModel.GroupName), SortDirection = Telerik.DataSource.ListSortDirection.Ascending }
                    },
                SelectedItems = (ICollection<GroupViewModel>)selectedItems
            };
        }

        private void OnGridCheckboxCellRender(Telerik.Blazor.Components.GridCellRenderEventArgs args)
        {
            // Without edit rights each checkbox cell gets the no-selection class, matching the
            // header class set in BuildRenderTree.
            if (!CanEdit)
            {
                args.Class = "no-selection";
            }
        }

        private void PageSizeChangedHandler(int newPageSize)
        {
            // Only stores the size; the grid's next read request carries it.
            pageSize = newPageSize;
        }

        /// <summary>
        /// Handles the grid's OnRead: it turns the request's filters, sort and paging into OData
        /// query arguments, fetches one page of groups with a total count and hands both back to
        /// the grid.
        /// </summary>
        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                var request = args.Request;

                var filter = request.ToODataFilterString<GroupViewModel>();
                var orderBy = request.ToODataOrderByString<GroupViewModel>();

                int? top = null;
                // A page size of zero or less leaves top null, so no limit is requested.
                if (request.PageSize > 0)
                {
                    top = request.PageSize;
                }

                int? skip = null;
                // An explicit nonzero Skip takes precedence and is clamped to at least zero.
                if (request.Skip != 0)
                {
                    skip = Math.Max(request.Skip, 0);
                }
                else if (request.Page > 0)
                {
                    // Otherwise skip is derived from the page number: Page 3 with PageSize 10
                    // gives 20, and Page 1 gives 0.
                    skip = (request.Page - 1) * request.PageSize;
                }

                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                // count: true asks for the total number of matches, which the grid needs for its
                // pager.
                var response = await apiClient.GetGroupsAsync(select: select, filter: filter, orderby: orderBy, top: top,
                    skip: skip, count: true);

                args.Data = Mapper.Map<IList<Group>, IEnumerable<GroupViewModel>>(response.Value);
                args.Total = response.Count;
            }
            catch (Exception ex)
            {
                // On failure args.Data is left unset and the error is reported with a fixed
                // message.
                await ErrorHandler.ProcessErrorAsync("Failed to get the groups.", ex);
            }
            finally
            {
                // Releases on every read, success or failure, while the component is not disposed,
                // so the wait in OnInitializedAsync ends once the first read is done. Later reads
                // raise the count further, and nothing ever waits on it again.
                if (!disposed)
                {
                    semaphoreSlim.Release();
                    StateHasChanged();
                }
            }
        }

        /// <summary>
        /// Handles a selection change from the grid. API edits are made only when UserId is nonzero
        /// and CanEdit is true, and the new selection is stored in every case.
        /// </summary>
        private void OnSelectedItemsChanged(IEnumerable<GroupViewModel> selectedItems)
        {
            if ((UserId != 0) && CanEdit)
            {
                // Groups only in the old selection lose their reference, and groups only in the
                // new one gain one. For example, old {A, B} and new {B, C} delete A and add C.
                var deletedItems = SelectedItems.Except(selectedItems);
                var addedItems = selectedItems.Except(SelectedItems);

                // Started without awaiting, so the handler returns and the selection updates at
                // once while the API calls run in sequence.
                _ = InvokeAsync(async () =>
                {
                    try
                    {
                        using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);

                        // Delete references.
                        foreach (var item in deletedItems)
                        {
                            // Deletes run before creates, each awaited in turn; an exception stops
                            // the remaining calls and goes to the error handler.
                            await apiClient.DeleteReferenceForUserToGroupAsync(UserId, item.GroupId);
                        }

                        // Create references.
                        foreach (var item in addedItems)
                        {
                            // The reference points at the group's resource under the app's base
                            // address, so GroupId 7 gives BaseUri followed by api/Groups(7).
                            var odataId = new ODataId { Value = new Uri($"{NavigationManager.BaseUri}api/Groups({item.GroupId})") };
                            await apiClient.CreateReferenceForUserToGroupAsync(UserId, oDataId: odataId);
                        }

                        // OnUpdated is called only when at least one reference changed and every
                        // call succeeded.
                        if (deletedItems.Any() || addedItems.Any())
                        {
                            OnUpdated();
                        }
                    }
                    catch (Exception ex)
                    {
                        await ErrorHandler.ProcessErrorAsync(ex);
                    }
                });
            }

            // The setter notifies the parent through SelectedItemsChanged, possibly while the API
            // calls above are still running.
            SelectedItems = selectedItems;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The integer arguments are render-tree sequence numbers and must stay fixed for each
            // position so Blazor can diff renders.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "groupsGrid");
            builder.AddAttribute(2, "style", "position: relative; width: 100%; height: 100%;");

            // Loader shown until the initial data is available.
            builder.OpenComponent<TelerikLoaderContainer>(3);
            builder.AddAttribute(4, "OverlayThemeColor", "light");
            builder.AddAttribute(5, "Visible", !isInitialDataLoadComplete);
            builder.AddAttribute(6, "Text", (string)null);
            builder.AddAttribute(7, "Class", "initial-data-loader");
            builder.AddAttribute(8, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(9);
                loaderBuilder.AddAttribute(10, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(11, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(12, "<em>Select the groups the user is authorized to manage.</em>\r\n    <br>\r\n    <br>\r\n");

            // Groups grid.
            builder.OpenComponent<TelerikGrid<GroupViewModel>>(13);
            builder.AddAttribute(14, "SelectionMode", GridSelectionMode.Multiple);
            // Two-way selection: the grid shows SelectedItems and reports changes to
            // OnSelectedItemsChanged.
            builder.AddAttribute(15, "SelectedItems", SelectedItems);
            builder.AddAttribute(16, "SelectedItemsChanged", EventCallback.Factory.Create<IEnumerable<GroupViewModel>>(this, OnSelectedItemsChanged));
            builder.AddAttribute(17, "Pageable", true);
            builder.AddAttribute(18, "Sortable", true);
            builder.AddAttribute(19, "Resizable", true);
            builder.AddAttribute(20, "Reorderable", true);
            builder.AddAttribute(21, "FilterMode", GridFilterMode.FilterMenu);
            builder.AddAttribute(22, "ShowColumnMenu", true);
            builder.AddAttribute(23, "PageSize", pageSize);
            builder.AddAttribute(24, "PageSizeChanged", EventCallback.Factory.Create<int>(this, PageSizeChangedHandler));
            builder.AddAttribute(25, "EnableLoaderContainer", true);
            builder.AddAttribute(26, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<GroupViewModel>>(this, OnGridStateInitHandler));
            // ReadItems supplies every page, so paging, sorting and filtering are done by the
            // server.
            builder.AddAttribute(27, "OnRead", EventCallback.Factory.Create<GridReadEventArgs>(this, ReadItems));
            builder.AddAttribute(28, "GridSettings", (RenderFragment)(settingsBuilder =>
            {
                settingsBuilder.OpenComponent<GridPagerSettings>(29);
                settingsBuilder.AddAttribute(30, "InputType", PagerInputType.Input);
                settingsBuilder.AddAttribute(31, "PageSizes", new List<int?> { 5, 10, 25, null });
                settingsBuilder.AddAttribute(32, "ButtonCount", 5);
                settingsBuilder.CloseComponent();
            }));
            builder.AddAttribute(33, "GridColumns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridCheckboxColumn>(34);
                // The header checkbox gets the same no-selection class as the cells when editing
                // is not allowed.
                columnsBuilder.AddAttribute(35, "HeaderClass", CanEdit ? "" : "no-selection");
                columnsBuilder.AddAttribute(36, "OnCellRender", new Action<GridCellRenderEventArgs>(OnGridCheckboxCellRender));
                // Selection changes only through the checkboxes, not by clicking a row.
                columnsBuilder.AddAttribute(37, "CheckBoxOnlySelection", true);
                columnsBuilder.AddAttribute(38, "SelectAll", true);
                columnsBuilder.AddAttribute(39, "Width", "30px");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(40);
                columnsBuilder.AddAttribute(41, "Title", "Name");
                columnsBuilder.AddAttribute(42, "Field", nameof(GroupViewModel.GroupName));
                columnsBuilder.AddAttribute(43, "FilterOperators", FilterLogicOperators.FilterOperatorsWithoutEmptyOrNull);
                // The Name column filter uses Contains by default, with its operator choices taken
                // from FilterLogicOperators.
                columnsBuilder.AddAttribute(44, "DefaultFilterOperator", (Telerik.DataSource.FilterOperator?)Telerik.DataSource.FilterOperator.Contains);
                columnsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        #endregion Methods
    }
}
