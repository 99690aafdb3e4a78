/*
 * Creates a role from a bound form on the policy-protected /Roles/Create page. On a valid submit
 * it builds an API client from the injected factory and the cascaded base-address and cookie
 * providers, sends the model, and then forces a full reload of the roles list. Any failure goes to
 * the cascaded error handler. The nested validator checks name uniqueness by querying roles with a
 * filter expression.
 */
using ManagementServer.Web.Common.Models.Roles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using Telerik.Blazor.Components;
using System.Threading.Tasks;
using System.Threading;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;

namespace ManagementServer.Web.Razor.Pages.Roles
{
    [Authorize(Policy = "CanEditRoles")]
    [Route("/Roles/Create")]
    public partial class CreateRole
    {
        readonly CreateRoleRequest model = new CreateRoleRequest();
        /// <summary>
        /// Set for the duration of the create call and cleared in finally, whatever the outcome.
        /// </summary>
        bool isSaving;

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

        private async void OnValidSubmitHandler()
        {
            try
            {
                isSaving = true;

                // A new client is created for each submit and disposed when the try block exits.
                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);

                await apiClient.CreateRoleAsync(null, model);
                // The relative path is resolved against the base address, and forceLoad true makes
                // this a full page load rather than in-app routing.
                NavigationManager.NavigateTo(BaseAddressProvider.ToAbsoluteUri("./Roles").AbsoluteUri, true);
            }
            catch (Exception x)
            {
                await ErrorHandler.ProcessErrorAsync(x);
            }
            finally
            {
                isSaving = false;
                // This is called in finally so the page re-renders with isSaving cleared after
                // both success and error.
                StateHasChanged();
            }
        }


        public class UniqueRoleBlazorValidator : IUniqueRoleValidator
        {
            readonly IApiClientFactory apiClientFactory;
            readonly IBaseAddressProvider baseAddressProvider;
            readonly ICookieProvider cookieProvider;

            public UniqueRoleBlazorValidator(IApiClientFactory apiClientFactory, IBaseAddressProvider baseAddressProvider, ICookieProvider cookieProvider)
            {
                this.apiClientFactory = apiClientFactory;
                this.baseAddressProvider = baseAddressProvider;
                this.cookieProvider = cookieProvider;
            }

            public async Task<bool> RoleNameExistsAsync(string roleName, CancellationToken cancellationToken)
            {
                using var apiClient = apiClientFactory.CreateClient(baseAddressProvider, cookieProvider);

                // Doubling quotes keeps the name inside the filter literal, so O'Brien becomes
                // O''Brien. A null name stays null and interpolates as empty, giving RoleName eq
                // ''.
                var escapedRoleName = roleName?.Replace("'", "''");

                // Returns true when at least one role matches the exact name.
                return (await apiClient.GetRolesAsync(null, null, null, $"RoleName eq '{escapedRoleName}'", null, null, null, null, cancellationToken)).Value.Any();
            }
        }
    }
}
