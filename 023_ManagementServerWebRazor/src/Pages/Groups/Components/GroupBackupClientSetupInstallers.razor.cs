/*
 * A Blazor component backs a Telerik grid that lists backup client setup installers, loading each
 * page from the API and two-way binding the selected rows to a parent. When the grid initializes
 * its state, it gets an ascending sort by Name and the current selection. ReadItems turns each
 * grid read request into OData filter, orderby, top and skip values, calls the API with count
 * enabled, and fills in the grid's data and total. Selection changes from the grid go through the
 * SelectedItems setter, which notifies the parent. Read errors go to the cascaded error handler.
 */
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Pages.Groups.Components
{
    public sealed partial class GroupBackupClientSetupInstallers : ComponentBase
    {
        /// <summary>
        /// Page size starts at 10 and is replaced whenever the grid reports a new size.
        /// </summary>
        private int pageSize = 10;
        /// <summary>
        /// Starts true so the loading indicator shows before the first read completes.
        /// </summary>
        private bool showLoading = true;
        private IEnumerable<BackupClientSetupInstaller> selectedItems = new List<BackupClientSetupInstaller>();

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        [Parameter]
        public IEnumerable<BackupClientSetupInstaller> SelectedItems
        {
            get => selectedItems;
            set
            {
                // This is a reference comparison, so only a different collection instance raises
                // SelectedItemsChanged.
                if (selectedItems != value)
                {
                    selectedItems = value;

                    // The callback task is discarded, so the setter stays synchronous and does not
                    // wait for the parent.
                    _ = SelectedItemsChanged.InvokeAsync(selectedItems);
                }
            }
        }

        [Parameter]
        public EventCallback<IEnumerable<BackupClientSetupInstaller>> SelectedItemsChanged { get; set; }

        private void OnGridStateInitHandler(GridStateEventArgs<BackupClientSetupInstaller> args)
        {
            // The initial grid state sorts by Name ascending and seeds the grid's selection from
            // the bound items.
            args.GridState = new GridState<BackupClientSetupInstaller>
            {
                SortDescriptors = new List<Telerik.DataSource.SortDescriptor> { new Telerik.DataSource.SortDescriptor { Member = "Name", SortDirection = Telerik.DataSource.ListSortDirection.Ascending } },
                SelectedItems = (ICollection<BackupClientSetupInstaller>) selectedItems
            };
        }

        private void PageSizeChangedHandler(int newPageSize)
        {
            pageSize = newPageSize;
        }

        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                showLoading = true;

                var request = args.Request;
                var filter = request.ToODataFilterString<BackupClientSetupInstaller>();
                var orderBy = request.ToODataOrderByString<BackupClientSetupInstaller>();

                // top stays null when PageSize is zero or negative, so no page limit is sent to
                // the API.
                var top = default(int?);
                if (request.PageSize > 0)
                {
                    top = request.PageSize;
                }

                var skip = default(int?);
                // An explicit Skip takes precedence, and a negative value is clamped to 0.
                // Otherwise skip comes from the 1-based page number: Page 3 with PageSize 10 gives
                // (3 - 1) * 10 = 20.
                if (request.Skip != 0)
                {
                    skip = System.Math.Max(request.Skip, 0);
                }
                else if (request.Page > 0)
                {
                    skip = (request.Page - 1) * request.PageSize;
                }

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // count: true asks the API to return the total number of matching rows, which
                    // the grid needs for paging.
                    var result = await apiClient.GetBackupClientSetupInstallersAsync(filter: filter, orderby: orderBy, top: top, skip: skip, count: true);

                    args.Data = result.Value;
                    args.Total = result.Count;
                }
            }
            catch (System.Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync("Failed to get the backup client setup installers.", ex);
            }
            finally
            {
                // This runs on success and on failure, so the loading indicator always clears and
                // the component re-renders.
                showLoading = false;
                StateHasChanged();
            }
        }

        private void OnSelectedItemsChanged(IEnumerable<BackupClientSetupInstaller> selectedItems)
        {
            // Grid selection is routed through the property setter so the parent is notified of
            // the change.
            SelectedItems = selectedItems;
        }
    }
}
