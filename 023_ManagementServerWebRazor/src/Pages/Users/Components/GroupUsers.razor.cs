/*
 * Shows a multi-select grid of users inside a loading overlay and fetches each page of users from
 * the management API when the grid asks for it. The grid's OnRead callback runs ReadItems, which
 * turns the grid's paging, sort and filter request into OData query values, calls the API, and
 * returns the rows and total count to the grid. Selection flows both ways: the grid reports
 * changes to OnSelectedItemsChanged, which writes through the SelectedItems setter so the parent's
 * SelectedItemsChanged callback fires. OnStateInit seeds the grid with an ascending user-name sort
 * and the current selection.
 */
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace ManagementServer.Web.Razor.Pages.Users.Components
{
    public sealed class GroupUsers : ComponentBase
    {
        /// <summary>
        /// Comma-separated field list passed as the select argument, limiting the user properties
        /// the API returns to the four columns the grid uses.
        /// </summary>
        private readonly string select = string.Join(',', new string[] { "UserId", "UserName", "EmailAddress", "Description" });

        /// <summary>
        /// Starts at 10, which is one of the pager's offered sizes; it is updated by
        /// PageSizeChangedHandler and passed back to the grid on each render so the chosen size
        /// persists.
        /// </summary>
        private int pageSize = 10;

        /// <summary>
        /// Starts true so the overlay covers the grid until the first read completes.
        /// </summary>
        private bool showLoading = true;

        private IEnumerable<User> selectedItems = new List<User>();

        /// <summary>
        /// The parent is notified only when a different collection reference is assigned, so a
        /// collection changed in place raises no SelectedItemsChanged.
        /// </summary>
        [Parameter]
        public IEnumerable<User> SelectedItems { get { return this.selectedItems; } set { if (this.selectedItems != value) { this.selectedItems = value; this.SelectedItemsChanged.InvokeAsync(this.selectedItems); } } }

        [Parameter]
        public EventCallback<IEnumerable<User>> SelectedItemsChanged { get; set; }

        /// <summary>
        /// Used together with the cascaded base address and cookie providers to build a fresh API
        /// client for every read.
        /// </summary>
        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "position: relative; width: 100%; height: 100%;");

            builder.OpenComponent<TelerikLoaderContainer>(2);
            builder.AddAttribute(3, "OverlayThemeColor", "light");
            // Bound to showLoading, which ReadItems sets on entry and clears in its finally block.
            builder.AddAttribute(4, "Visible", this.showLoading);
            builder.AddAttribute(5, "Text", (object)null);
            builder.AddAttribute(6, "Class", "initial-data-loader");
            builder.AddAttribute(7, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(8);
                loaderBuilder.AddAttribute(9, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(10, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(11, "<em>Select the users authorized to manage this group.</em>\r\n    <br>\r\n    <br>\r\n");

            builder.OpenComponent<TelerikGrid<User>>(12);
            builder.AddAttribute(13, "SelectionMode", GridSelectionMode.Multiple);
            builder.AddAttribute(14, "SelectedItems", this.SelectedItems);
            // Grid selection changes go through OnSelectedItemsChanged rather than straight to the
            // parent, so the setter's change check and notification apply.
            builder.AddAttribute(15, "SelectedItemsChanged", EventCallback.Factory.Create<IEnumerable<User>>(this, this.OnSelectedItemsChanged));
            builder.AddAttribute(16, "Pageable", true);
            builder.AddAttribute(17, "Sortable", true);
            builder.AddAttribute(18, "Resizable", true);
            builder.AddAttribute(19, "Reorderable", true);
            builder.AddAttribute(20, "FilterMode", GridFilterMode.FilterMenu);
            builder.AddAttribute(21, "ShowColumnMenu", true);
            builder.AddAttribute(22, "PageSize", this.pageSize);
            builder.AddAttribute(23, "PageSizeChanged", EventCallback.Factory.Create<int>(this, this.PageSizeChangedHandler));
            builder.AddAttribute(24, "Navigable", true);
            builder.AddAttribute(25, "OnStateInit", EventCallback.Factory.Create<GridStateEventArgs<User>>(this, this.OnGridStateInitHandler));
            // The grid calls ReadItems for every paging, sorting or filtering change instead of
            // holding all users itself.
            builder.AddAttribute(26, "OnRead", EventCallback.Factory.Create<GridReadEventArgs>(this, this.ReadItems));
            builder.AddAttribute(27, "Class", "usersGrid");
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
                // Rows are selected only through their checkbox, not by clicking the row.
                columnsBuilder.AddAttribute(35, "CheckBoxOnlySelection", true);
                columnsBuilder.AddAttribute(36, "SelectAll", true);
                columnsBuilder.AddAttribute(37, "Width", "30px");
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(38);
                columnsBuilder.AddAttribute(39, "Title", "User name");
                columnsBuilder.AddAttribute(40, "Field", "UserName");
                // The default Contains operator lets a partial name match without the user first
                // choosing an operator.
                columnsBuilder.AddAttribute(41, "FilterOperators", FilterLogicOperators.FilterOperatorsWithoutEmptyOrNull);
                columnsBuilder.AddAttribute(42, "DefaultFilterOperator", (FilterOperator?)FilterOperator.Contains);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(43);
                columnsBuilder.AddAttribute(44, "Title", "Email address");
                columnsBuilder.AddAttribute(45, "Field", "EmailAddress");
                columnsBuilder.AddAttribute(46, "FilterOperators", FilterLogicOperators.FilterOperatorsWithoutEmptyOrNull);
                columnsBuilder.AddAttribute(47, "DefaultFilterOperator", (FilterOperator?)FilterOperator.Contains);
                columnsBuilder.CloseComponent();

                columnsBuilder.OpenComponent<GridColumn>(48);
                columnsBuilder.AddAttribute(49, "Title", "Description");
                columnsBuilder.AddAttribute(50, "Field", "Description");
                columnsBuilder.AddAttribute(51, "FilterOperators", FilterLogicOperators.FilterOperatorsWithoutEmptyOrNull);
                columnsBuilder.AddAttribute(52, "DefaultFilterOperator", (FilterOperator?)FilterOperator.Contains);
                columnsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void OnGridStateInitHandler(GridStateEventArgs<User> args)
        {
            GridState<User> state = new()
            {
                SortDescriptors = new List<Telerik.DataSource.SortDescriptor>()
                {
                    new Telerik.DataSource.SortDescriptor()
                    {
                        Member = "UserName",
                        SortDirection = Telerik.DataSource.ListSortDirection.Ascending
                    }
                },
                SelectedItems = (ICollection<User>)this.selectedItems,

            };

            args.GridState = state;
        }

        private void PageSizeChangedHandler(int newPageSize)
        {
            // Kept so the next render passes the same size back to the grid.
            this.pageSize = newPageSize;
        }

        /// <summary>
        /// Results reach the grid only through args.Data and args.Total; on failure neither is set.
        /// </summary>
        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                this.showLoading = true;
                Telerik.DataSource.DataSourceRequest request = args.Request;

                string filter = request.ToODataFilterString<User>();
                string orderby = request.ToODataOrderByString<User>();

                int? top = null;
                // A page size of zero or less leaves top null, so no row limit is sent.
                if (request.PageSize > 0)
                {
                    top = request.PageSize;
                }

                int? skip = null;
                // An explicit Skip takes priority, and a negative value is clamped to 0; otherwise
                // the offset comes from the page number, e.g. Page 3 with PageSize 10 gives skip
                // (3 - 1) * 10 = 20.
                if (request.Skip != 0)
                {
                    skip = Math.Max(request.Skip, 0);
                }
                else if (request.Page > 0)
                {
                    skip = (request.Page - 1) * request.PageSize;
                }

                using IApiClient apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider);

                // count: true asks the API for the total match count, which the pager needs to
                // work out the number of pages.
                var queryResult = await apiClient.GetUsersAsync(select: string.Join(',', this.select), filter: filter, orderby: orderby, top: top, skip: skip, count: true);

                args.Data = queryResult.Value;
                // Total is the full filtered count, not the size of the current page.
                args.Total = queryResult.Count;
            }
            catch (Exception ex)
            {
                // Errors are passed to the cascaded handler with a user-facing message instead of
                // being thrown back into the grid.
                await this.ErrorHandler.ProcessErrorAsync("Failed to get the users.", ex);
            }
            finally
            {
                // Runs on success and failure alike, so the overlay never stays up after a read
                // ends.
                this.showLoading = false;

                // Needed so the cleared showLoading flag reaches the loader; without it the
                // spinner would stay until some other render happened.
                base.StateHasChanged();
            }
        }

        private void OnSelectedItemsChanged(IEnumerable<User> selectedItems)
        {
            // Assigning through the property instead of the field makes the setter notify the
            // parent.
            this.SelectedItems = selectedItems;
        }
    }
}
