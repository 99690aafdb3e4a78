/*
 * Loads one agent's details and the group hierarchy for an editing form, then sends form edits
 * back to the API. On startup it reads the user's edit permission, fetches the agent into model
 * and fills treeGroups. A valid submit then patches the agent with that same model and shows a
 * success notification. Both paths create a short-lived API client, toggle showLoading around the
 * calls and pass any exception to the cascaded ErrorHandler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ManagementServer.Common.Extensions;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Exceptions;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Telerik.Blazor.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace ManagementServer.Web.Razor.Pages.Agents.Components
{
    public partial class AgentDetails : ComponentBase
    {
        /// <summary>
        /// Filled once during initialization from the group hierarchy call.
        /// </summary>
        private readonly List<TreeListItem> treeGroups = new List<TreeListItem>();
        private TelerikNotification notificationReference = new TelerikNotification();

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;

        [Parameter]
        public long AgentId { get; set; }

        [Parameter]
        public ICookieProvider CookieProvider { get; set; } = null!;

        [Parameter]
        public IBaseAddressProvider BaseAddressProvider { get; set; } = null!;

        /// <summary>
        /// Starts true so loading shows before the first fetch ends, and each handler clears it in
        /// its finally block.
        /// </summary>
        private bool showLoading = true;
        /// <summary>
        /// Set only after both fetches succeed, so it stays false when any load fails.
        /// </summary>
        private bool isInitialDataLoadComplete;
        /// <summary>
        /// Empty placeholder until the fetched agent replaces it, and the submit sends this
        /// instance.
        /// </summary>
        private Agent model = new Agent();

        private bool canEdit;

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            try
            {
                var state = await AuthenticationStateProvider.GetAuthenticationStateAsync();
                var user = new AuthenticatedUser(state.User);
                canEdit = user.CanEditAgents;
                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                var details = await apiClient.GetAgentDetailsAsync(AgentId);
                // A null result becomes AgentIdNotFoundException, so the catch below reports it
                // like any other load failure.
                model = details ?? throw new AgentIdNotFoundException(AgentId);
                treeGroups.AddRange(await apiClient.GetGroupHierarchyAsync());
                isInitialDataLoadComplete = true;
                await InvokeAsync(StateHasChanged);
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                showLoading = false;
            }

            await base.OnInitializedAsync();
            return;
        }


        /// <summary>
        /// Exceptions are caught here and given to ErrorHandler, so none escape this handler.
        /// </summary>
        private async void OnValidSubmitHandler()
        {
            try
            {
                showLoading = true;
                using var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                // Sends the whole form-bound model, not just the changed fields.
                await apiClient.PatchAgentAsync(AgentId, agent: model);
                notificationReference.Show(
                    new NotificationModel
                    {
                        Text = "Agent details updated successfully.",
                        ThemeColor = "success",
                        ShowIcon = true,
                        CloseAfter = 7000 //  7 seconds
                    });
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                showLoading = false;
                // Explicit re-render, so the cleared loading state and any error show once the
                // awaited patch finishes.
                StateHasChanged();
            }
        }
    }
}
