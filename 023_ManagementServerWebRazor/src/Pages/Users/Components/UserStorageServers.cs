/*
 * Shows a server-paged grid of Amazon S3 compatible storage servers whose checked rows mark the
 * servers linked to one user, and turns check changes into API calls that add or remove those
 * links. Initialization loads the user's current links into the selection, then waits on a
 * semaphore that only a finished grid read releases. Only after that is the initial load flagged
 * complete and a render requested. Each selection change is compared with the previous one, and
 * only the difference is sent to the server.
 */
using AutoMapper;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.StorageServers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Telerik.DataSource;
using Microsoft.AspNetCore.Components.Web;

namespace ManagementServer.Web.Razor.Pages.Users.Components;

public sealed partial class UserStorageServers : ComponentBase, IDisposable
{
    /// <summary>
    /// Starts at zero, so OnInitializedAsync blocks until ReadItems releases it after a grid read,
    /// whether that read succeeded or failed.
    /// </summary>
    private readonly SemaphoreSlim semaphoreSlim = new SemaphoreSlim(0);

    private IEnumerable<AmazonS3CompatibleStorageServerViewModel> selectedItems = new List<AmazonS3CompatibleStorageServerViewModel>();

    private bool isInitialDataLoadComplete;

    private int pageSize = 10;

    private bool disposed;

    [Parameter]
    public long UserId { get; set; }

    [Parameter]
    public IEnumerable<AmazonS3CompatibleStorageServerViewModel> SelectedItems
    {
        get
        {
            return selectedItems;
        }
        set
        {
            // An identical reference is ignored, so reassigning the same collection does not raise
            // SelectedItemsChanged again.
            if (selectedItems == value)
            {
                return;
            }

            selectedItems = value;
            // The callback is started but not awaited, so the setter returns before the parent has
            // handled the change.
            SelectedItemsChanged.InvokeAsync(selectedItems);
        }
    }

    [Parameter]
    public EventCallback<IEnumerable<AmazonS3CompatibleStorageServerViewModel>> SelectedItemsChanged { get; set; }

    [Parameter]
    public bool CanEdit { get; set; }

    [Parameter]
    public Action OnUpdated { get; set; }

    [Inject]
    private IApiClientFactory ApiClientFactory { get; set; }

    [CascadingParameter]
    private IErrorHandler ErrorHandler { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IMapper Mapper { get; set; }

    [CascadingParameter]
    private IBaseAddressProvider BaseAddressProvider { get; set; }

    [CascadingParameter]
    private ICookieProvider CookieProvider { get; set; }

    public void Dispose()
    {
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
            // A zero UserId gets no lookup and keeps the empty starting selection.
            if (UserId != 0L)
            {
                // Only the id and name columns are requested, matching what the grid reads.
                var select = string.Join(',', new[] { "StorageServerId", "Name" });
                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    var values = await apiClient.GetUserAmazonS3CompatibleStorageServersAsync(UserId, null, select);
                    SelectedItems = Mapper.Map<IList<AmazonS3CompatibleStorageServer>, IEnumerable<AmazonS3CompatibleStorageServerViewModel>>(values.Value);
                }
            }
        }
        catch (Exception caughtException)
        {
            await ErrorHandler.ProcessErrorAsync("Failed to get the Amazon S3 compatible storage servers.", caughtException);
        }
        finally
        {
            // The complete flag is set only after the first grid read has released the semaphore,
            // even when the lookup above failed.
            await semaphoreSlim.WaitAsync();
            isInitialDataLoadComplete = true;
            StateHasChanged();
        }

        await base.OnInitializedAsync();
    }

    private void OnGridStateInitHandler(GridStateEventArgs<AmazonS3CompatibleStorageServerViewModel> args)
    {
        var state = new GridState<AmazonS3CompatibleStorageServerViewModel>();
        state.SortDescriptors = new List<SortDescriptor>
        {
            new SortDescriptor
            {
                Member = nameof(AmazonS3CompatibleStorageServerViewModel.Name),
                SortDirection = ListSortDirection.Ascending
            }
        };

        // The grid starts with the rows loaded in OnInitializedAsync already checked.
        state.SelectedItems = (ICollection<AmazonS3CompatibleStorageServerViewModel>)selectedItems;
        args.GridState = state;
    }

    private void OnGridCheckboxCellRender(GridCellRenderEventArgs args)
    {
        if (!CanEdit)
        {
            // Rows of a read-only view get a class that marks their checkboxes as not selectable.
            args.Class = "no-selection";
        }
    }

    private void PageSizeChangedHandler(int newPageSize)
    {
        pageSize = newPageSize;
    }

    private async Task ReadItems(GridReadEventArgs args)
    {
        try
        {
            var request = args.Request;
            var filter = request.ToODataFilterString<AmazonS3CompatibleStorageServerViewModel>();
            var orderBy = request.ToODataOrderByString<AmazonS3CompatibleStorageServerViewModel>();

            int? top = null;
            // A page size of zero or less leaves top null, so no limit is sent.
            if (request.PageSize > 0)
            {
                top = request.PageSize;
            }

            int? skip = null;
            // An explicit skip wins; otherwise it comes from the page number, e.g. page 3 with
            // page size 10 gives skip 20, and page 1 gives 0.
            if (request.Skip != 0)
            {
                skip = Math.Max(request.Skip, 0);
            }
            else if (request.Page > 0)
            {
                skip = (request.Page - 1) * request.PageSize;
            }

            // server-side paging
            using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
            {
                var select = string.Join(',', new[] { "StorageServerId", "Name" });
                // The final true asks for a total count, which becomes args.Total so the grid can
                // size its pager.
                var value = await apiClient.GetAmazonS3CompatibleStorageServersAsync(null, null, select, null, filter, orderBy, top, skip, true);
                args.Data = Mapper.Map<IList<AmazonS3CompatibleStorageServer>, IEnumerable<AmazonS3CompatibleStorageServerViewModel>>(value.Value);
                args.Total = value.Count;
            }
        }
        catch (Exception caughtException)
        {
            await ErrorHandler.ProcessErrorAsync("Failed to get the Amazon S3 compatible storage servers.", caughtException);
        }
        finally
        {
            // After Dispose the semaphore is disposed, so it is released only while the component
            // is alive.
            if (!disposed)
            {
                semaphoreSlim.Release();
            }
            StateHasChanged();
        }
    }

    private void OnSelectedItemsChanged(IEnumerable<AmazonS3CompatibleStorageServerViewModel> selectedItems)
    {
        // Links are stored only for an existing user in edit mode; otherwise only the local
        // selection changes below.
        if (UserId != 0L && CanEdit)
        {
            // Except is lazy: both differences are worked out inside the background task, from the
            // old and new collections read here. For example, old {A,B} and new {B,C} delete A and
            // add C.
            var deletedItems = SelectedItems.Except(selectedItems);
            var addedItems = selectedItems.Except(SelectedItems);

            _ = InvokeAsync(async () =>
            {
                try
                {
            using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        foreach (var item in deletedItems)
                        {
                            await apiClient.DeleteReferenceForUserToAmazonS3CompatibleStorageServerAsync(UserId, item.StorageServerId);
                        }

                        foreach (var item in addedItems)
                        {
                            // The new link names the server by its OData address under the app's
                            // base URI, with the server id in parentheses.
                            await apiClient.CreateReferenceForUserToAmazonS3CompatibleStorageServerAsync(UserId, null, new ODataId { Value = new Uri($"{NavigationManager.BaseUri}api/StorageServers/StorageServer.AmazonS3CompatibleStorageServer({item.StorageServerId})") });
                        }
                    }

                    // OnUpdated runs only when at least one link was removed or added, and only
                    // after all calls succeeded.
                    if (deletedItems.Any() || addedItems.Any())
                    {
                        OnUpdated();
                    }
                }
                catch (Exception caughtException)
                {
                    await ErrorHandler.ProcessErrorAsync(caughtException);
                }
            });
        }

        // The new selection is stored right away, before the background API calls finish.
        SelectedItems = selectedItems;
    }
}
