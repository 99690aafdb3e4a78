/*
 * Renders a Telerik grid of one storage server's S3-compatible cloud storage accounts, with the
 * component tree built by hand in BuildRenderTree. The grid fetches its own rows through OnRead.
 * ReadItems turns each grid request into OData filter, order, top and skip values, calls the API
 * client and maps the results into grid models. A loader overlay follows showLoadingAnimation,
 * which ReadItems clears in its finally block. Page size and the export-all-pages choice live in
 * fields, so later renders hand the user's latest values back to the grid and its CSV export.
 */
using AutoMapper;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using ManagementServer.Common;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.ApiClient;

namespace ManagementServer.Web.Razor.Pages.StorageServers.Components
{
    public partial class AmazonS3CompatibleCloudStorageAccountsGrid : ComponentBase
    {
        /// <summary>
        /// Sent as storageServerId on every read, so it picks which server's accounts are listed.
        /// </summary>
        [Parameter]
        public long StorageServerId { get; set; }

        /// <summary>
        /// Passed as FileName to the GridExportToCsv component in RenderGridExport.
        /// </summary>
        [Parameter]
        public string CsvExportFileName { get; set; }


        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IMapper Mapper { get; set; }

        /// <summary>
        /// Both this and CookieProvider are handed to ApiClientFactory.CreateClient on each read.
        /// </summary>
        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Assigned by the reference capture each time the grid component renders.
        /// </summary>
        private TelerikGrid<AmazonS3CompatibleCloudStorageAccountGridModel> grid;

        /// <summary>
        /// Starts at 10, one of the offered PageSizes, and is replaced by PageSizeChangedHandler so
        /// re-renders keep the user's choice.
        /// </summary>
        private int pageSize = 10;
        /// <summary>
        /// Starts true so the overlay covers the grid until the first read finishes.
        /// </summary>
        private bool showLoadingAnimation = true;
        /// <summary>
        /// Shared by the toolbar button, which writes it, and RenderGridExport, which reads it.
        /// </summary>
        private bool exportAllPages = true;


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match frames across
            // renders; nested fragments get their own builders.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "grid");
            builder.AddAttribute(2, "style", "position: relative; width: 100%; height: 100%;padding: 20px");

            builder.OpenComponent<TelerikLoaderContainer>(3);
            builder.AddAttribute(4, "OverlayThemeColor", "light");
            builder.AddAttribute(5, "Visible", this.showLoadingAnimation);
            builder.AddAttribute(6, "Text", (string)null);
            builder.AddAttribute(7, "Class", "initial-data-loader");
            // Replaces the container's default content with a large infinite spinner.
            builder.AddAttribute(8, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(9);
                loaderBuilder.AddAttribute(10, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(11, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikGrid<AmazonS3CompatibleCloudStorageAccountGridModel>>(12);
            builder.AddAttribute(13, "Navigable", true);
            builder.AddAttribute(14, "Resizable", true);
            builder.AddAttribute(15, "Reorderable", true);
            builder.AddAttribute(16, "Sortable", true);
            builder.AddAttribute(17, "ShowColumnMenu", true);
            builder.AddAttribute(18, "Pageable", true);
            builder.AddAttribute(19, "PageSize", this.pageSize);
            builder.AddAttribute(20, "PageSizeChanged", EventCallback.Factory.Create<int>(this, this.PageSizeChangedHandler));
            builder.AddAttribute(21, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<AmazonS3CompatibleCloudStorageAccountGridModel>>(this, this.OnGridStateInitHandler));
            // With OnRead the grid holds no data of its own; every paging, sorting or filtering
            // change calls ReadItems for the current page.
            builder.AddAttribute(22, "OnRead", EventCallback.Factory.Create<GridReadEventArgs>(this, this.ReadItems));
            builder.AddAttribute(23, "EnableLoaderContainer", true);
            builder.AddAttribute(24, "GridSettings", (RenderFragment)(settingsBuilder =>
            {
                settingsBuilder.OpenComponent<GridPagerSettings>(25);
                settingsBuilder.AddAttribute(26, "InputType", PagerInputType.Input);
                // The null entry adds an option for all rows; a page size of zero or less that
                // reaches ReadItems leaves top unset.
                settingsBuilder.AddAttribute(27, "PageSizes", new List<int?> { 5, 10, 25, null });
                settingsBuilder.AddAttribute(28, "ButtonCount", 5);
                settingsBuilder.CloseComponent();
            }));
            builder.AddAttribute(29, "GridToolBarTemplate", (RenderFragment)(toolBarBuilder =>
            {
                toolBarBuilder.OpenComponent<GridExportToCsvCommandButton>(30);
                toolBarBuilder.AddAttribute(31, "ExportAllPages", this.exportAllPages);
                // An EventCallback tied to this component re-renders it after the handler runs, so
                // RenderGridExport picks up the new value.
                toolBarBuilder.AddAttribute(32, "ExportAllPagesChanged", EventCallback.Factory.Create<bool>(this, value =>
                {
                    this.exportAllPages = value;
                }));
                toolBarBuilder.CloseComponent();
            }));
            builder.AddAttribute(33, "GridExport", (RenderFragment)this.RenderGridExport);
            builder.AddAttribute(34, "GridColumns", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridColumn>(35);
                columnsBuilder.AddAttribute(36, "Title", "User Name");
                columnsBuilder.AddAttribute(37, "Field", "UserName");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(38);
                columnsBuilder.AddAttribute(39, "Title", "Backup Directory");
                columnsBuilder.AddAttribute(40, "Field", "BackupDirectory");
                columnsBuilder.AddAttribute(41, "Sortable", false);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(42);
                columnsBuilder.AddAttribute(43, "Title", "Backup Client License Key");
                columnsBuilder.AddAttribute(44, "Field", "BackupClientLicenseKey");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<ReadableBytesGridColumn<decimal?>>(45);
                columnsBuilder.AddAttribute(46, "Title", "Used Space");
                columnsBuilder.AddAttribute(47, "Field", "UsedBytes");
                columnsBuilder.CloseComponent();

                // Hidden by default, and neither sortable nor filterable, so it never feeds the
                // filter or orderby strings; its field is also not in the select list that
                // ReadItems builds.
                columnsBuilder.OpenComponent<ReadableBytesGridColumn<decimal?>>(48);
                columnsBuilder.AddAttribute(49, "Title", "Used Space (Gigabytes)");
                columnsBuilder.AddAttribute(50, "Field", "UsedSpaceInGigabytes");
                columnsBuilder.AddAttribute(51, "SizeType", FileSizeType.Gigabytes);
                columnsBuilder.AddAttribute(52, "Visible", false);
                columnsBuilder.AddAttribute(53, "Sortable", false);
                columnsBuilder.AddAttribute(54, "Filterable", false);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<DateTimeGridColumn>(55);
                columnsBuilder.AddAttribute(56, "Title", "Used Space Calculated");
                columnsBuilder.AddAttribute(57, "Field", "UsedBytesLastCalculationCompleted");
                columnsBuilder.CloseComponent();
            }));
            // Keeps the live grid instance in the grid field.
            builder.AddComponentReferenceCapture(58, reference => this.grid = (TelerikGrid<AmazonS3CompatibleCloudStorageAccountGridModel>)reference);
            builder.CloseComponent();

            builder.CloseElement();
        }

        /// <summary>
        /// The first read therefore arrives with an ascending UserName sort already in its request,
        /// and that sort goes into orderby.
        /// </summary>
        private void OnGridStateInitHandler(GridStateEventArgs<AmazonS3CompatibleCloudStorageAccountGridModel> args)
        {
            var gridState = new GridState<AmazonS3CompatibleCloudStorageAccountGridModel>();

            gridState.SortDescriptors = new List<Telerik.DataSource.SortDescriptor>
            {
                new Telerik.DataSource.SortDescriptor{ Member = nameof(AmazonS3CompatibleCloudStorageAccountGridModel.UserName), SortDirection = Telerik.DataSource.ListSortDirection.Ascending}
            };

            args.GridState = gridState;
        }

        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                // Keeps the overlay on while the request runs.
                this.showLoadingAnimation = true;

                var gridRequest = args.Request;
                // Both strings come from the request's filter and sort descriptors through the
                // grid model's extension methods.
                string filter = gridRequest.ToODataFilterString<AmazonS3CompatibleCloudStorageAccountGridModel>();
                string orderBy = gridRequest.ToODataOrderByString<AmazonS3CompatibleCloudStorageAccountGridModel>();

                int? takeCount = null;

                // A page size of zero or less leaves top null, so the request sets no row limit.
                if (gridRequest.PageSize > 0)
                {
                    takeCount = gridRequest.PageSize;
                }

                int? skip = null;

                // A nonzero Skip wins and is clamped at 0 if negative; otherwise skip comes from
                // Page, so page 3 at size 10 gives (3-1)*10 = 20 and page 1 gives 0; with both
                // zero, skip stays null.
                if (gridRequest.Skip != 0)
                {
                    skip = Math.Max(gridRequest.Skip, 0);
                }
                else if (gridRequest.Page > 0)
                {
                    skip = (gridRequest.Page - 1) * gridRequest.PageSize;
                }

                // These names are joined with commas into the select argument. BackupDirectory is
                // reached through a type-cast path to the S3-compatible account type, unlike the
                // other plain member names.
                var expandedFields = new List<string>
                {
                    nameof(AmazonS3CompatibleCloudStorageAccountGridModel.UserName),
                    $"CloudStorageAccount.{nameof(AmazonS3CompatibleCloudStorageAccount)}/{nameof(AmazonS3CompatibleCloudStorageAccountGridModel.BackupDirectory)}",
                    nameof(AmazonS3CompatibleCloudStorageAccountGridModel.BackupClientLicenseKey),
                    nameof(AmazonS3CompatibleCloudStorageAccountGridModel.UsedBytes),
                    nameof(AmazonS3CompatibleCloudStorageAccountGridModel.UsedBytesLastCalculationCompleted)
                };

                // A fresh client is created for each read and disposed when the read ends.
                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    // count: true asks for the total row count, which feeds args.Total so the
                    // pager can size itself beyond the current page.
                    var data = await apiClient.GetCloudStorageAccountsForAmazonS3CompatibleStorageServerAsync(
                        storageServerId: this.StorageServerId,
                        select: String.Join(',', expandedFields),
                        expand: null,
                        filter: filter,
                        orderby: orderBy,
                        top: takeCount,
                        skip: skip,
                        count: true,
                        cancellationToken: default);

                    // Maps the API's account models to grid models.
                    args.Data = this.Mapper.Map<IEnumerable<AmazonS3CompatibleCloudStorageAccount>, IEnumerable<AmazonS3CompatibleCloudStorageAccountGridModel>>(data.Value);
                    args.Total = data.Count;
                }
            }
            catch (Exception exception)
            {
                // The failure goes to the cascading error handler instead of being thrown, and
                // args.Data is left unset for this read.
                await this.ErrorHandler.ProcessErrorAsync("Failed to get the cloud storage accounts.", exception);
            }
            finally
            {
                // Runs on both success and failure, so the overlay always comes down after a read.
                this.showLoadingAnimation = false;
            }
        }

        /// <summary>
        /// Storing the size means the next render passes the same PageSize back instead of
        /// resetting it to 10.
        /// </summary>
        private void PageSizeChangedHandler(int newPageSize)
        {
            this.pageSize = newPageSize;
        }

        /// <summary>
        /// Rendered into the grid's GridExport slot; AllPages mirrors the toolbar's current
        /// export-all-pages setting.
        /// </summary>
        private void RenderGridExport(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridExportToCsv>(0);
            builder.AddAttribute(1, "FileName", this.CsvExportFileName);
            builder.AddAttribute(2, "AllPages", this.exportAllPages);
            builder.CloseComponent();
        }
    }
}
