/*
 * Shows the backup client setup installers as a Telerik grid page, with buttons to upload,
 * download, customize and delete them. OnInitializedAsync reads the authentication state once and
 * sets all four permission flags from the user's CanEditGroups. The render tree waits for
 * isInitialDataLoadComplete before it shows the grid. After that the grid pulls each page through
 * ReadItems, which turns the grid request into OData filter, order, top and skip values for the
 * API client. Any exception from initialization, reading or deleting goes to the cascaded
 * ErrorHandler.
 */
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Pages.BackupClientSetupInstallers
{
    [Authorize(Policy = "CanViewAgentsAndGroups")]
    [Route("/BackupClientSetupInstallers")]
    public partial class BackupClientSetupInstallers : BaseNotificationMessage
    {
        [Parameter] public string ErrorContactUrl { get; set; }

        [CascadingParameter] private IBaseAddressProvider BaseAddressProvider { get; set; }
        [Inject] private IApiClientFactory ApiClientFactory { get; set; }
        [CascadingParameter] private IErrorHandler ErrorHandler { get; set; }
        [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }
        [Inject] private IJSRuntime JsRuntime { get; set; }
        [CascadingParameter] private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Set by the component reference capture in BuildRenderTree once the grid renders.
        /// </summary>
        private TelerikGrid<BackupClientSetupInstaller> grid = null;
        private bool canUpload = false;
        private bool canDownload = false;
        private bool canCustomize = false;
        private bool canDelete = false;
        /// <summary>
        /// Stays false until the permission flags are set, and the render tree leaves out the whole
        /// grid while it is false.
        /// </summary>
        private bool isInitialDataLoadComplete = false;
        /// <summary>
        /// Starts at 10 and is passed to the grid's PageSize attribute on every render, so
        /// PageSizeChangedHandler must keep it current.
        /// </summary>
        private int pageSize = 10;
        /// <summary>
        /// Starts true so the loader overlay covers the grid until the first ReadItems call
        /// finishes. It is bound to the loader container's Visible attribute.
        /// </summary>
        private bool showLoadingAnimation = true;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                if (!isInitialDataLoadComplete)
                {
                    var user = new AuthenticatedUser((await AuthenticationState).User);
                    // All four actions depend on this single permission, so they are always
                    // enabled or disabled together.
                    canUpload = canDownload = canCustomize = canDelete = user.CanEditGroups;

                    isInitialDataLoadComplete = true;
                    // Requests a re-render so the grid, which is hidden until now, appears with
                    // the computed flags.
                    await InvokeAsync(StateHasChanged);
                }
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
        }

        #region Grid methods

        /// <summary>
        /// Replaces the grid's starting state with one ascending sort on Name, so the first
        /// ReadItems request already carries that order.
        /// </summary>
        private void OnGridStateInitHandler(GridStateEventArgs<BackupClientSetupInstaller> args)
        {
            var gridState = new GridState<BackupClientSetupInstaller>();
            gridState.SortDescriptors = new List<Telerik.DataSource.SortDescriptor>() {
                new Telerik.DataSource.SortDescriptor { Member = nameof(BackupClientSetupInstaller.Name), SortDirection = Telerik.DataSource.ListSortDirection.Ascending }
            };
            args.GridState = gridState;
        }

        private async Task ReadItems(GridReadEventArgs args)
        {
            try
            {
                showLoadingAnimation = true;
                var request = args.Request;

                var oDataFilter = request.ToODataFilterString<BackupClientSetupInstaller>();
                var oDataOrderBy = request.ToODataOrderByString<BackupClientSetupInstaller>();
                // A page size of zero or less leaves top null, so no row limit is sent to the
                // server.
                int? oDataTop = null;
                if (request.PageSize > 0)
                {
                    oDataTop = request.PageSize;
                }
                int? oDataSkip = null;
                // An explicit skip wins, with negative values clamped to 0. Otherwise it is
                // derived from the page, e.g. Skip 0, Page 3, PageSize 10 gives (3 - 1) * 10 = 20,
                // and Page 1 gives 0.
                if (request.Skip != 0)
                {
                    oDataSkip = Math.Max(request.Skip, 0);
                }
                else if (request.Page > 0)
                {
                    oDataSkip = (request.Page - 1) * request.PageSize;
                }

                // The client is disposed when the method exits, so a new one is created on every
                // read.
                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                var data = await apiClient.GetBackupClientSetupInstallersAsync(null, null, null, oDataFilter, oDataOrderBy, oDataTop, oDataSkip, true);
                // Data holds only the current page, while Total is the server's full count, which
                // the pager uses to work out the number of pages.
                args.Data = data.Value;
                args.Total = data.Count;

                showLoadingAnimation = false;
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
        }

        private void PageSizeChangedHandler(int newPageSize)
        {
            // If we don't do this the page size will reset everytime TelerikGrid performs an automatic ReadItems call
            pageSize = newPageSize;
        }

        private void NavigateToUpload()
        {
            NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./BackupClientSetupInstallers/Upload"));
        }

        /// <summary>
        /// Hands the download to a JavaScript function, passing the base address and the installer
        /// id, and shows the loader overlay while that call is pending.
        /// </summary>
        private async Task DownloadBackupClientSetupInstallerAsync(BackupClientSetupInstaller backupClient)
        {
            var hostURL = BaseAddressProvider.BaseAddress.ToString();
            showLoadingAnimation = true;
            await JsRuntime.InvokeVoidAsync("BlazorDownloadBackupClientSetupInstaller", hostURL, backupClient.BackupClientSetupInstallerId);
            showLoadingAnimation = false;
        }

        private void CustomizeBackupClientSetupInstaller(BackupClientSetupInstaller backupClient)
        {
            NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri($"./BackupClientSetupInstallers/{backupClient.BackupClientSetupInstallerId}/Customize"));
        }

        /// <summary>
        /// Called by the grid for its built-in Delete command after the user confirms, because
        /// ConfirmDelete is on. A success notification closes after 7000 ms, and a failure is
        /// reported with its own message.
        /// </summary>
        private async Task DeleteBackupClientSetupInstallerHandlerAsync(GridCommandEventArgs args)
        {
            try
            {
                var item = args.Item as BackupClientSetupInstaller;
                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                await apiClient.DeleteBackupClientSetupInstallerAsync(item.BackupClientSetupInstallerId);

                NotificationService.Instance.Show(new NotificationModel()
                {
                    Text = "Backup client setup installer was deleted successfully.",
                    ThemeColor = "success",
                    ShowIcon = true,
                    CloseAfter = 7000
                });
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync("Failed to delete backup client setup installer.", ex);
            }
        }

        #endregion
    }
}
