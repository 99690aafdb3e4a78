/*
 * Shows every storage server group in a Telerik grid whose selection mirrors the groups assigned
 * to one user, and turns selection changes into API calls. On initialization the user's current
 * groups are loaded into SelectedItems. The method then waits on a semaphore that ReadItems
 * releases after a grid read, so the load-complete flag is set only once the grid has also fetched
 * its data. When the selection changes and editing is allowed, the difference from the previous
 * selection is sent as reference deletes and creates, and OnUpdated fires if anything changed.
 */
using Telerik.DataSource.Extensions;
using Telerik.DataSource;
using System.Threading;
using AutoMapper;
using Microsoft.AspNetCore.Components;
using Telerik.Blazor.Components;
using System;
using System.Collections.Generic;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Models.StorageServerGroups;
using System.Threading.Tasks;
using System.Linq;

#nullable enable

namespace ManagementServer.Web.Razor.Pages.Users.Components
{
    public sealed partial class UserStorageServerGroups: ComponentBase, IDisposable
    {
        #region Non-injected Properties

        /// <summary>
        /// Yields "GroupId,Name", which both API calls pass as their select argument so only those
        /// two fields come back.
        /// </summary>
        private readonly string select = string.Join(',',
            nameof(StorageServerGroupViewModel.GroupId),
            nameof(StorageServerGroupViewModel.Name));

        /// <summary>
        /// Starts at zero, so the WaitAsync in OnInitializedAsync blocks until ReadItems releases
        /// it.
        /// </summary>
        private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(0);

        [Parameter]
        public long UserId { get; set; }

        #endregion

        #region Injected Components
            
        [Inject]
        IApiClientFactory ApiClientFactory { get; set; } = default!;

        [CascadingParameter]
        IErrorHandler ErrorHandler { get; set; } = default!;

        [Inject]
        NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        IMapper Mapper { get; set; } = default!;

        [CascadingParameter]
        IBaseAddressProvider BaseAddressProvider { get; set; } = default!;

        [CascadingParameter]
        ICookieProvider CookieProvider { get; set; } = default!;

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// The disposed flag makes repeated calls harmless and tells ReadItems not to release the
        /// semaphore once it has been disposed.
        /// </summary>
        public void Dispose()
        {
            if(this.disposed)
                return;

            this.disposed = true;
            semaphoreSlim.Dispose();
        }

        #endregion

        #region Fields

        private bool isInitialDataLoadComplete;
        private bool disposed;

        private int pageSize = 10;

        private IEnumerable<StorageServerGroupViewModel> selectedItems = new List<StorageServerGroupViewModel>();

        #endregion

        #region Parameters

        [Parameter]
        public IEnumerable<StorageServerGroupViewModel> SelectedItems
        {
            get { return selectedItems; }
            set
            {
                // Compares references only, so assigning the same collection again raises no
                // SelectedItemsChanged. The callback is started but not awaited.
                if(this.selectedItems != value)
                {
                    this.selectedItems = value;
                    SelectedItemsChanged.InvokeAsync(this.selectedItems);
                }
            }
        }

        [Parameter]
        public EventCallback<IEnumerable<StorageServerGroupViewModel>> SelectedItemsChanged { get; set; }

        [Parameter]
        public bool CanEdit { get; set; }

        [Parameter]
        public Action OnUpdated { get; set; }

        #endregion

        #region Initialize

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // With UserId 0 nothing is loaded and the selection stays as it was.
                if(UserId != 0)
                {
                    using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                    var storageServerGroupsOData = await apiClient.GetUserStorageServerGroupsAsync(UserId, select: select);
                    SelectedItems = Mapper.Map<List<StorageServerGroupViewModel>>(storageServerGroupsOData.Value);
                }
            }
            catch(Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // Runs even after a failed load, and holds initialization until a grid read has
                // finished.
                await semaphoreSlim.WaitAsync();
                this.isInitialDataLoadComplete = true;
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        #endregion

        #region Telerik Grid Handlers

        void OnGridStateInitHandler(GridStateEventArgs<StorageServerGroupViewModel> args)
        {
            var state = new GridState<StorageServerGroupViewModel>
            {
                SortDescriptors = new List<SortDescriptor>
                {
                    new SortDescriptor
                    {
                        Member = nameof(StorageServerGroupViewModel.Name),
                        SortDirection = ListSortDirection.Ascending
                    },
                },
                SelectedItems = (ICollection<StorageServerGroupViewModel>)this.selectedItems,
            };

            args.GridState = state;
        }

        void OnGridCheckboxCellRender(GridCellRenderEventArgs args)
        {
            // Without edit rights the checkbox cells get a CSS class. OnSelectedItemsChanged also
            // checks CanEdit before calling the API.
            if(!CanEdit)
            {
                args.Class = "no-selection";
            }
        }

        void PageSizeChangedHandler(int newPageSize)
        {
            pageSize = newPageSize;
        }

        #endregion

        #region Data Read/Write Access

        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                var oDataResult = await apiClient.GetStorageServerGroupsAsync(select: select);

                // The whole list is fetched on every read. ToDataSourceResult then applies the
                // grid's paging, sorting and filtering in memory and reports the unpaged count as
                // Total.
                var dataSourceResult = oDataResult.Value.AsQueryable().ToDataSourceResult(args.Request);

                args.Data = Mapper.Map<IEnumerable<StorageServerGroupViewModel>>(dataSourceResult.Data);
                args.Total = dataSourceResult.Total;
            }
            catch(Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync("Failed to get the storage server groups.", ex);
            }
            finally
            {
                // Released after every read, successful or not, which is what lets
                // OnInitializedAsync finish.
                if(!this.disposed)
                    semaphoreSlim.Release();
                StateHasChanged();
            }
        }

        void OnSelectedItemsChanged(IEnumerable<StorageServerGroupViewModel> selectedItems)
        {
            if(UserId != 0 && CanEdit)
            {
                // Except uses the items' default equality. Old groups {1,2} and new groups {2,3}
                // give 1 to delete and 3 to add.
                var deletedItems = this.SelectedItems.Except(selectedItems);
                var addedItems = selectedItems.Except(this.SelectedItems);

                // Using an InvokeAsync instead of awaiting the API call to
                // prevent a NavException when the page navigates away while
                // waiting on the server.
                InvokeAsync(async () =>
                {
                    try
                    {
                        using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);

                        // Removals run before additions, one awaited call per group.
                        foreach(var deletedItem in deletedItems)
                        {
                            await apiClient.DeleteReferenceForUserToStorageServerGroupAsync(UserId, deletedItem.GroupId);
                        }

                        foreach(var addedItem in addedItems)
                        {
                            // The reference is the group's OData address under the app's base URI,
                            // ending in api/StorageServerGroups(5) for GroupId 5.
                            var id = new ApiClient.ODataId
                            {
                                Value = new Uri($"{NavigationManager.BaseUri}api/StorageServerGroups({addedItem.GroupId})")
                            };

                            await apiClient.CreateReferenceForUserToStorageServerGroupAsync(UserId, oDataId: id);
                        }

                        // OnUpdated is called only when at least one delete or create was sent.
                        if(deletedItems.Any() || addedItems.Any())
                        {
                            OnUpdated();
                        }
                    }
                    catch(Exception ex)
                    {
                        await ErrorHandler.ProcessErrorAsync(ex);
                    }
                });
            }

            // The selection is stored whether or not it was sent to the API, which raises
            // SelectedItemsChanged when the collection is a new one.
            this.SelectedItems = selectedItems;
        }

        #endregion
    }
}
