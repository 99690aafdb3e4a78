/*
 * Shows and edits the role whose long id comes from the route, behind the CanViewRoles policy.
 * Initialization reads the authentication state to decide whether editing is allowed, then loads
 * the role through a per-call API client. A valid submit sends the update, shows a success
 * notification and reloads the roles list. The delete and users actions only navigate, with a full
 * reload, to routes that carry RoleId. The showLoading flag is shared by the initial load and the
 * update.
 */
using ManagementServer.Web.Common.Models.Roles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using Telerik.Blazor.Components;
using System.Threading.Tasks;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Services;
using Microsoft.AspNetCore.Components.Authorization;
using ManagementServer.Web.Razor.Models.Users;

namespace ManagementServer.Web.Razor.Pages.Roles
{
    [Authorize(Policy = "CanViewRoles")]
    [Route("/Roles/Details/{RoleId:long}")]
    public partial class RoleDetails
    {
        /// <summary>
        /// Starts as an empty Role so the markup has something to bind before the load finishes or
        /// if it fails.
        /// </summary>
        Role model = new Role();
        bool canEditRole;
        /// <summary>
        /// Starts true so the first render shows loading. It is cleared after initialization and
        /// raised again while an update runs.
        /// </summary>
        bool showLoading = true;

        [Parameter]
        public long RoleId { get; set; }

        [Inject]
        NavigationManager NavigationManager { get; set; }

        [CascadingParameter]
        IErrorHandler ErrorHandler { get; set; }

        [Inject]
        IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        ICookieProvider CookieProvider { get; set; }

        [CascadingParameter]
        Task<AuthenticationState> AuthenticationState { get; set; }

        [CascadingParameter]
        NotificationService NotificationService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The inner catch reports the failure with a message. The outer finally still
                // clears the loading flag even if the error handler itself throws.
                try
                {
                    var authenticationState = await AuthenticationState;
                    var user = new AuthenticatedUser(authenticationState.User);
                    // Editing rights come from the current user's claims, wrapped by
                    // AuthenticatedUser.
                    canEditRole = user.CanEditRoles;

                    using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                    var value = await apiClient.GetRoleAsync(RoleId);
                    model = value;
                }
                catch (Exception x)
                {
                    await ErrorHandler.ProcessErrorAsync("Failed to get the role details.", x);
                }
            }
            finally
            {
                showLoading = false;
                StateHasChanged();
            }
        }

        void NotifyUserUpdated()
        {
            // Hiding all notifications first leaves only this message visible. CloseAfter 6000 is
            // in milliseconds, so it closes after six seconds.
            NotificationService.Instance.HideAll();
            NotificationService.Instance.Show(new NotificationModel()
            {
                Text = "Roles updated successfully.",
                ThemeColor = "success",
                ShowIcon = true,
                CloseAfter = 6000
            });

        }

        async void OnValidSubmitHandler()
        {
            try
            {
                showLoading = true;

                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);

                await apiClient.UpdateRoleAsync(RoleId, null, model);

                NotifyUserUpdated();

                // forceLoad true reloads the whole page at the resolved roles list address.
                NavigationManager.NavigateTo(BaseAddressProvider.ToAbsoluteUri("./Roles").AbsoluteUri, true);
            }
            catch (Exception x)
            {
                await ErrorHandler.ProcessErrorAsync(x);
            }
            finally
            {
                showLoading = false;
                StateHasChanged();
            }
        }

         void OnDelete()
        {
            // The relative path is resolved against the app's base URI, and forceLoad true makes
            // this a full page load.
            NavigationManager.NavigateTo($"./Roles/Delete/{RoleId}", true);
        }

        void OnViewUser()
        {
            NavigationManager.NavigateTo($"./Roles/Users/{RoleId}", true);
        }
    }
}
