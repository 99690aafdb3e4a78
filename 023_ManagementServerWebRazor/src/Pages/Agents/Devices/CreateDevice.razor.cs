/*
 * Loads an agent and, depending on the signed-in user's permissions, checks whether storage
 * servers of two kinds exist. It then builds the view model behind a device-type choice, and
 * OnNext navigates to the creation page for the chosen kind. OnNext reads createDeviceViewModel,
 * which is only assigned when loading succeeds. Any loading failure is passed to the cascaded
 * error handler, and isInitialDataLoadComplete stays false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FluentValidation;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models.Agents;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Exceptions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Rendering;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Pages.Agents.Devices
{
    /// <summary>
    /// Razor page for creating a device for a particular agent.
    /// </summary>
    [Authorize(Policy = "CanEditAgents")]
    public partial class CreateDevice : ComponentBase
    {
        /// <summary>
        /// Null until OnInitializedAsync reaches its last step, so it stays null if any earlier
        /// call throws.
        /// </summary>
        private CreateDeviceViewModel createDeviceViewModel;

        /// <summary>
        /// Set to true only after the view model is assigned, so it stays false whenever loading
        /// fails.
        /// </summary>
        private bool isInitialDataLoadComplete;

        private string deviceType;

        /// <summary>
        /// The loaded agent; the DisplayType of its devices decides whether another cloud device
        /// may be added.
        /// </summary>
        private Common.Models.Agent agent;

        /// <summary>
        /// Gets or sets the agent ID.
        /// </summary>
        [Parameter]
        public long AgentId { get; set; }

        [Inject]
        private Abstractions.IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private Task<Microsoft.AspNetCore.Components.Authorization.AuthenticationState> AuthenticationState { get; set; }

        [CascadingParameter]
        private Abstractions.IErrorHandler ErrorHandler { get; set; }

        [CascadingParameter]
        private Abstractions.IBaseAddressProvider BaseAddressProvider { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [CascadingParameter]
        private Abstractions.ICookieProvider CookieProvider { get; set; }

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The cascaded authentication state supplies the claims that AuthenticatedUser
                // turns into permission flags.
                var authenticationState = await this.AuthenticationState;
                var authenticatedUser = new AuthenticatedUser(authenticationState.User);

                var canViewCloudStorageAccounts = authenticatedUser.CanViewCloudStorageAccounts;
                // Both flags start false, so users who may view neither storage servers nor cloud
                // accounts never get the existing-account options.
                var obnolorStorageServerExists = false;
                var amazonS3CompatibleStorageServerExists = false;

                // The client is disposed once the agent and server list are loaded; every later
                // step works only on that loaded data.
                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    // A null agent becomes AgentIdNotFoundException, which the catch below reports
                    // through the error handler.
                    this.agent = await apiClient.GetAgentAsync(this.AgentId) ?? throw new AgentIdNotFoundException(this.AgentId);

                    // Storage servers are fetched only if the user may view cloud storage accounts
                    // or storage servers.
                    if (canViewCloudStorageAccounts || authenticatedUser.CanViewStorageServers)
                    {
                        var storageServers = await apiClient.GetStorageServersAsync();
                        obnolorStorageServerExists = storageServers.Value.Any(x => x is ObnoLorStorageServer);
                        amazonS3CompatibleStorageServerExists = storageServers.Value.Any(x => x is AmazonS3CompatibleStorageServer);
                    }
                }

                // All returns true for an empty device list, so an agent with no devices can add a
                // cloud device; one device whose DisplayType equals the shared Cloud text makes
                // this false.
                var canAddCloudDevice = this.agent.Devices.All(x => x.DisplayType != Common.Resources.SharedResources.Cloud);
                if (!canAddCloudDevice && this.deviceType == "CloudDevice")
                {
                    this.deviceType = "NetworkDevice";
                }

                var cloudDeviceTypes = new List<SelectListItem>()
                    {
                        new SelectListItem() { Text = "Cloud Device", Value = "CloudDevice" },
                    };

                var amazonS3CompatibleDeviceTypes = new List<SelectListItem>()
                    {
                        new SelectListItem() { Text = "Amazon S3 Compatible Device", Value = "AmazonS3CompatibleDevice" },
                    };

                // The existing-account option needs both an ObnoLor server and the cloud-account
                // permission, so a user with only CanViewStorageServers fetches servers but gains
                // no option.
                if (obnolorStorageServerExists && canViewCloudStorageAccounts)
                {
                    cloudDeviceTypes.Add(new SelectListItem() { Text = "Existing Cloud Storage Account", Value = "ExistingCloudStorageAccount" });
                }

                if (amazonS3CompatibleStorageServerExists && canViewCloudStorageAccounts)
                {
                    amazonS3CompatibleDeviceTypes.Add(new SelectListItem() { Text = "Existing Cloud Storage Account", Value = "ExistingCloudStorageAccount" });
                }

                // Ordering by Text puts "Cloud Device" before "Existing Cloud Storage Account",
                // and "Amazon S3 Compatible Device" before it in the second list.
                var cloudDeviceTypesSelectList = new SelectList(cloudDeviceTypes.OrderBy(x => x.Text).ToArray(), "Value", "Text");
                var amazonS3CompatibleDeviceTypesSelectList = new SelectList(amazonS3CompatibleDeviceTypes.OrderBy(x => x.Text).ToArray(), "Value", "Text");

                // Only the Amazon S3 subtype is preselected; Type and CloudDeviceType are left
                // unset here.
                this.createDeviceViewModel = new CreateDeviceViewModel
                {
                    CanAddCloudDevice = canAddCloudDevice,
                    CloudDeviceTypes = cloudDeviceTypesSelectList,
                    AmazonS3CompatibleDeviceTypes = amazonS3CompatibleDeviceTypesSelectList,
                    AmazonS3CompatibleDeviceType = "AmazonS3CompatibleDevice",
                };

                this.isInitialDataLoadComplete = true;

                await base.OnInitializedAsync();
            }
            catch (Exception ex)
            {
                // The message names the agent ID even when the storage server call is what failed.
                await this.ErrorHandler.ProcessErrorAsync($"Failed to get agent with id {this.AgentId}.", ex);
            }
        }

        /// <summary>
        /// Branches on Type and then on the subtype; a Type matching none of the three values leads
        /// to no navigation.
        /// </summary>
        private void OnNext()
        {
            if (this.createDeviceViewModel.Type == "AmazonS3CompatibleDevice")
            {
                if (this.createDeviceViewModel.AmazonS3CompatibleDeviceType == "ExistingCloudStorageAccount")
                {
                    // The Amazon S3 routes place the agent ID before the page name and pass false,
                    // while the network and cloud routes place it last and pass true.
                    this.NavigationManager.NavigateToWithQueryString(this.BaseAddressProvider.ToAbsoluteUri($"Agents/{this.AgentId}/CreateAmazonS3CompatibleDeviceFromExistingCloudStorageAccount"), null, false);
                }
                else
                {
                    this.NavigationManager.NavigateToWithQueryString(this.BaseAddressProvider.ToAbsoluteUri($"Agents/{this.AgentId}/CreateAmazonS3CompatibleDevice"), null, false);
                }
            }
            else if (this.createDeviceViewModel.Type == "NetworkDevice")
            {
                this.NavigationManager.NavigateToWithQueryString(this.BaseAddressProvider.ToAbsoluteUri($"Agents/CreateNetworkDevice/{this.AgentId}"), null, true);
            }
            else if (this.createDeviceViewModel.Type == "CloudDevice")
            {
                // Any CloudDeviceType other than ExistingCloudStorageAccount, including an unset
                // one, goes to the plain cloud device page.
                if (this.createDeviceViewModel.CloudDeviceType == "ExistingCloudStorageAccount")
                {
                    this.NavigationManager.NavigateToWithQueryString(this.BaseAddressProvider.ToAbsoluteUri($"Agents/CreateCloudDeviceFromExistingCloudStorageAccount/{this.AgentId}"), null, true);
                }
                else
                {
                    this.NavigationManager.NavigateToWithQueryString(this.BaseAddressProvider.ToAbsoluteUri($"Agents/CreateCloudDevice/{this.AgentId}"), null, true);
                }
            }
        }
    }
}
