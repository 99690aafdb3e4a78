/*
 * Lists cloud storage accounts in a Telerik grid and routes users to the right create, detail or
 * connect page for each account type. OnInitializedAsync reads the user's edit permission and the
 * enabled storage servers once, and ReadItems, which the grid calls on each read, relies on both.
 * ReadItems turns the grid request into OData filter, sort and paging arguments and maps the
 * results into view models. The first read can send an editor with no accounts straight to a
 * create page. Which create or detail page is used depends on the storage server subtype, the
 * selected type string or the row's display type.
 */
using AutoMapper;
using ManagementServer.Common.Extensions;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Mapping;
using ManagementServer.Web.Razor.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Newtonsoft.Json;
using System;
using Telerik.DataSource;

#nullable enable

namespace ManagementServer.Web.Razor.Pages.CloudStorageAccounts
{
    [Route("/CloudStorageAccounts")]
    [Authorize(Policy = "CanViewCloudStorageAccounts")]
    public partial class CloudStorageAccounts : BaseNotificationMessage
    {
        /// <summary>
        /// Initial page size, replaced whenever the grid reports a new size through
        /// PageSizeChangedHandler.
        /// </summary>
        private int pageSize = 25;
        private TelerikGrid<CloudStorageAccountViewModel>? grid;
        private bool exportAllPages = true;
        private bool canEditCloudStorageAccounts;
        /// <summary>
        /// Makes sure the automatic redirect check in ReadItems runs only on the first grid read.
        /// </summary>
        private bool firstRequest = true;
        private bool isInitialDataLoadComplete;
        private bool canAddCloudStorageAccount;
        /// <summary>
        /// Set at the start of every read and cleared only after a read succeeds, so it stays set
        /// if a read fails.
        /// </summary>
        private bool showLoadingAnimation = true;
        private NewCloudStorageAccountModel? newCloudStorageAccount;
        private bool newCloudStorageAccountWindowVisible;
        private IEnumerable<Common.Models.StorageServers.StorageServer>? storageServers;
        private List<string>? cloudStorageAccountTypes;
        private bool hasCloudStorageAccounts;


        [Parameter] public string? ErrorContactUrl { get; set; }

        [Inject] private IApiClientFactory ApiClientFactory { get; set; } = default!;

        [CascadingParameter] private IBaseAddressProvider BaseAddressProvider { get; set; } = default!;

        [CascadingParameter] private IErrorHandler ErrorHandler { get; set; } = default!;

        [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; } = default!;

        [Inject] private OdataTypeToCloudStorageAccountTypeMap ODataTypeToCloudStorageAccountTypeMap { get; set; } = default!;


        [Inject] private IMapper Mapper { get; set; } = default!;


        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;


        [CascadingParameter] private ICookieProvider CookieProvider { get; set; } = default!;


        /// <summary>
        /// Follows the total returned by the latest read, so it goes false when the current filter
        /// matches no accounts.
        /// </summary>
        private bool CanRecalculateUsedSpace { get => hasCloudStorageAccounts; }

        protected override async Task OnInitializedAsync()
        {

            try
            {
                // Both notification keys are passed to the base class before any data is loaded,
                // so they are handled even if loading fails.
                DisplayMessage("NotifyCloudStorageAccountCreatedSuccessfully", "Cloud Storage account added successfully.");
                DisplayMessage("NotifyCloudStorageAccountDeletedSuccessfully", "Cloud Storage account deleted successfully.");

                // Both dropdown entries come from the same map that OnSave compares against, so a
                // selected value always matches one of its branches.
                cloudStorageAccountTypes = new List<string>()
                {
                    ODataTypeToCloudStorageAccountTypeMap[typeof(AmazonS3CompatibleCloudStorageAccount)],
                    ODataTypeToCloudStorageAccountTypeMap[typeof(ObnoLorCloudStorageAccount)],
                };

                // Preselects the Amazon S3 compatible type for the new-account window.
                newCloudStorageAccount = new NewCloudStorageAccountModel()
                {
                    CloudStorageAccountType = ODataTypeToCloudStorageAccountTypeMap[typeof(AmazonS3CompatibleCloudStorageAccount)],
                };

                // Once the flag is set, later calls skip the permission lookup and the server
                // query.
                if (!isInitialDataLoadComplete)
                {
                    var authenticationState = await AuthenticationState;
                    var authenticatedUser = new AuthenticatedUser(authenticationState.User);

                    canEditCloudStorageAccounts = authenticatedUser.CanEditCloudStorageAccounts;

                    using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                    {
                        // Asks the API to leave out ObnoLor servers whose Enabled is false and to
                        // sort by StorageServerId, so First() in
                        // NavigateToCreateCloudStorageAccount takes the server with the lowest id.
                        storageServers = (await apiClient.GetStorageServersAsync(filter: "StorageServer.ObnoLorStorageServer/Enabled ne false", orderby: "StorageServerId")).Value;
                    }

                    // Adding is allowed only for users with edit rights and only when at least one
                    // storage server was returned.
                    canAddCloudStorageAccount = canEditCloudStorageAccounts && storageServers.Any();

                    isInitialDataLoadComplete = true;
                    // Requests a re-render through InvokeAsync so the permission flags loaded
                    // above are reflected in the UI.
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (Exception ex)
            {
                // Any failure in loading, including the permission lookup, goes to the shared
                // error handler instead of being thrown.
                await ErrorHandler.ProcessErrorAsync("Failed to get the cloud storage accounts.", ex);
            }
        }


        private void OnGridStateInitHandler(GridStateEventArgs<CloudStorageAccountViewModel> args)
        {
            // The grid starts sorted by UserName, ascending.
            var gridState = new GridState<CloudStorageAccountViewModel>
            {
                SortDescriptors = new List<SortDescriptor>
                {
                    new SortDescriptor { Member = nameof(CloudStorageAccountViewModel.UserName), SortDirection = ListSortDirection.Ascending },
                },
            };

            args.GridState = gridState;
        }


        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                showLoadingAnimation = true;


                // Build the filter
                var dataSourceRequest = args.Request;
                // The grid's filter and sort descriptors become OData query strings mapped through
                // CloudStorageAccountViewModel.
                var filterString = dataSourceRequest.ToODataFilterString<CloudStorageAccountViewModel>();
                var orderByString = dataSourceRequest.ToODataOrderByString<CloudStorageAccountViewModel>();

                // A page size of zero or less leaves top null, so no page limit is sent.
                int? top = null;
                if (dataSourceRequest.PageSize > 0)
                {
                    top = dataSourceRequest.PageSize;
                }

                int? skip = null;
                if (dataSourceRequest.Skip != 0)
                {
                    // A nonzero Skip wins over Page, and a negative Skip is clamped to 0.
                    skip = Math.Max(dataSourceRequest.Skip, 0);
                }
                else if (dataSourceRequest.Page > 0)
                {
                    // Otherwise skip comes from the page number; for example, page 3 with a page
                    // size of 25 gives (3 - 1) * 25 = 50.
                    skip = (dataSourceRequest.Page - 1) * dataSourceRequest.PageSize;
                }


                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {

                    var odata = await apiClient.GetCloudStorageAccountsAsync(
                        filter: filterString,
                        orderby: orderByString,
                        top: top,
                        skip: skip,
                        count: true);

                    // With count: true, Count is the total number of rows matching the filter, not
                    // just this page.
                    hasCloudStorageAccounts = odata.Count > 0;


                    if (firstRequest)
                    {
                        if (canEditCloudStorageAccounts)
                        {
                            if (!hasCloudStorageAccounts)
                            {
                                // Counts distinct storage server types rather than servers; for
                                // example, two ObnoLor servers count as one type.
                                var usableStorageServersCount = storageServers!
                                    .GroupBy(x => x.GetType())
                                    .Count();
                                // The redirect happens only for an editor with no accounts when
                                // the servers are of exactly one type, so the create page is known
                                // without asking.
                                if (usableStorageServersCount == 1)
                                {
                                    NavigateToCreateCloudStorageAccount();
                                }
                            }
                        }

                        firstRequest = false;
                    }

                    // AutoMapper converts the OData entities into grid view models, and Total
                    // drives the grid's pager.
                    args.Data = Mapper.Map<IEnumerable<CloudStorageAccountViewModel>>(odata.Value);
                    args.Total = odata.Count;
                }

                if (showLoadingAnimation)
                {
                    showLoadingAnimation = false;
                }
            }
            catch (Exception ex)
            {
                // On failure, Data and Total are not set and the loading flag stays set.
                await ErrorHandler.ProcessErrorAsync("Failed to get the cloud storage accounts.", ex);
            }
        }


        private void PageSizeChangedHandler(int newPageSize)
        {
            pageSize = newPageSize;
        }


        private void AddCloudStorageAccount()
        {
            // Uses the same one-type rule as ReadItems: with a single server type the user goes
            // straight to its create page, and otherwise the type-selection window opens.
            var usableStorageServersCount = storageServers!
                .GroupBy(x => x.GetType())
                .Count();
            if (usableStorageServersCount == 1)
            {
                NavigateToCreateCloudStorageAccount();
            }
            else
            {
                newCloudStorageAccountWindowVisible = true;
            }
        }


        private async Task RefreshGridAsync()
        {
            // Applies the grid's own current state back to it so the grid reads its data again
            // through ReadItems, keeping the current filter, sort and page.
            await grid!.SetStateAsync(grid.GetState());
        }


        private void NavigateToCreateCloudStorageAccount()
        {
            // Because all servers share one type whenever this is called from the one-type checks,
            // the first server is enough to pick the page.
            var storageServer = storageServers!.First();
            switch (storageServer)
            {
                case Common.Models.StorageServers.AmazonS3CompatibleStorageServer amazonS3CompatibleStorageServer:
                    // Amazon S3 compatible pages navigate without a forced reload, while ObnoLor
                    // pages force a full reload. OnSave and the row double-click handler use the
                    // same split.
                    NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts/CreateAmazonS3CompatibleCloudStorageAccount"), forceLoad: false);
                    break;

                case Common.Models.StorageServers.ObnoLorStorageServer obnoLorStorageServer:
                    NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts/Create"), forceLoad: true);
                    break;

                default:
                    // Any other storage server subtype raises NotSupportedException with the type
                    // name.
                    throw new NotSupportedException(storageServer.GetType().ToString());
            }
        }


        private void OnSave()
        {
            // The selected type string is compared with the map entries for the two known account
            // types, and any other value throws.
            if (newCloudStorageAccount!.CloudStorageAccountType == ODataTypeToCloudStorageAccountTypeMap[typeof(AmazonS3CompatibleCloudStorageAccount)])
            {
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts/CreateAmazonS3CompatibleCloudStorageAccount"), forceLoad: false);
                return;
            }

            if (newCloudStorageAccount.CloudStorageAccountType == ODataTypeToCloudStorageAccountTypeMap[typeof(ObnoLorCloudStorageAccount)])
            {
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts/Create"), forceLoad: true);
                return;
            }

            throw new NotSupportedException(newCloudStorageAccount.CloudStorageAccountType);
        }


        private void OnCancel()
        {
            newCloudStorageAccountWindowVisible = false;
        }


        private List<string> GetFilterValues(CompositeFilterDescriptor filterDescriptor)
        {
            // Returns each child descriptor's value as a string, in order, for the checkbox filter
            // to show which items are checked.
            return filterDescriptor.FilterDescriptors
                .Select(f => (f as FilterDescriptor)!.Value?.ToString())
                .ToList();
        }


        private void ColumnValueChanged(bool value, string itemValue, string columnName, CompositeFilterDescriptor filterDescriptor)
        {
            // Matches an existing entry by the string form of its value, which is compared with
            // itemValue.
            var existingFilterDescriptor = filterDescriptor.FilterDescriptors.FirstOrDefault(f => (f as FilterDescriptor)!.Value?.ToString() == itemValue);

            // Or-combining makes a row pass if it matches any checked value; for example, checking
            // "a" and "b" keeps rows where the column equals either one.
            filterDescriptor.LogicalOperator = FilterCompositionLogicalOperator.Or;

            // Adds a descriptor only when it is checked and not already present, so no duplicates
            // are created, and removes it only when it is unchecked and present.
            if (value && existingFilterDescriptor == null)
            {
                filterDescriptor.FilterDescriptors
                    .Add(
                        new FilterDescriptor(columnName, FilterOperator.IsEqualTo, itemValue)
                    );
            }
            else if (!value && existingFilterDescriptor != null)
            {
                filterDescriptor.FilterDescriptors.Remove(existingFilterDescriptor);
            }
        }


        private void OnRowDoubleClickHandler(GridRowClickEventArgs args)
        {
            // The clicked row is expected to be a CloudStorageAccountViewModel.
            var cloudStorageAccount = (args.Item as CloudStorageAccountViewModel)!;
            var cloudStorageAccountId = cloudStorageAccount.CloudStorageAccountId;


            // The target page is chosen by exact DisplayType text, and any other text throws
            // NotSupportedException.
            if (cloudStorageAccount.DisplayType == "Amazon S3 Compatible Cloud Storage Account")
            {
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri($"./AmazonS3CompatibleCloudStorageAccount/{cloudStorageAccountId}"), forceLoad: false);
            }
            else if (cloudStorageAccount.DisplayType == "ObnoLor Cloud Storage Account")
            {
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri($"./CloudStorageAccounts/Details/{cloudStorageAccountId}"), forceLoad: true);
            }
            else
            {
                throw new NotSupportedException(cloudStorageAccount.DisplayType);
            }
        }


        private async Task OnConnect(ObnoLorCloudStorageAccountViewModel obnoLorCloudStorageAccount)
        {
            // Asks the page's JavaScript function BlazorIsCustomBrowser whether the current
            // browser can connect; if it cannot, the user is sent to the help article instead.
            bool isCustomBrowser = await JSRuntime.InvokeAsync<bool>("BlazorIsCustomBrowser");

            if (!isCustomBrowser)
            {
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri($"./Help/articles/Cloud Storage Accounts/Connect to an account.html"), forceLoad: true);
                return;
            }

            var cloudStorageAccountId = obnoLorCloudStorageAccount.CloudStorageAccountId;

            // Accounts that need a password go to the password entry page first, and others go
            // directly to the connect page; both force a full reload.
            if (obnoLorCloudStorageAccount.RequireEnterPassword)
            {
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts/EnterPassword/" + cloudStorageAccountId), forceLoad: true);
            }
            else
            {
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts/Connect/" + cloudStorageAccountId), forceLoad: true);
            }
        }
    }
}
