/*
 * Loads one Amazon S3 compatible device of an agent through the API client, maps it into a view
 * model bound to an edit form, and lets the user save or delete it. OnInitializedAsync fetches the
 * agent and device once, then BindDeviceAsync builds the view model and EditContext and derives
 * the permission flags from the user's claims and the device status. OnSaveAsync patches the
 * device and rebinds it to the server's reply, so the form and flags follow the returned state.
 * OnDeleteAsync asks for confirmation and then leaves the page. Exceptions in the load, save and
 * delete handlers go to the cascaded ErrorHandler.
 */
using Blazored.FluentValidation;
using ManagementServer.Web.Razor.Exceptions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace ManagementServer.Web.Razor.Pages.Agents.Devices.AmazonS3Compatible
{
    [Authorize(Policy = "CanViewAgents")]
    [Route("/Agents/{AgentId:long}/AmazonS3CompatibleDevice/{DeviceId:long}")]
    public partial class AmazonS3CompatibleDeviceDetails
    {
        /// <summary>
        /// Guards OnInitializedAsync so the agent and device are fetched and bound at most once per
        /// component instance.
        /// </summary>
        private bool isInitialDataLoadComplete;

        [Parameter]
        public long AgentId { get; set; }

        [Parameter]
        public long DeviceId { get; set; }

        private ManagementServer.Web.Common.Models.Agent agent;
        private Models.Devices.AmazonS3CompatibleDeviceViewModel device;
        private EditContext deviceEditContext;

        /// <summary>
        /// These flags are recomputed in BindDeviceAsync each time a device is bound, so they stay
        /// false until the first load succeeds.
        /// </summary>
        private bool canEditAgents;
        private bool deviceMarkedForDeletion;
        private bool canSaveDevice;
        private bool canDeleteDevice;
        private bool canEditName;
        private bool canEditUrl;
        private bool canEditAccessKeyId;
        private bool canEditSecretAccessKey;
        private bool canEditBucketName;
        private bool canEditUserName;
        private bool canEditBackupDirectory;
        private bool canEditDomain;
        private bool canEditMachineName;
        private bool canEditEncryptionKey;
        private bool canEditQuotaInGigabytes;
        /// <summary>
        /// Set from the loaded device before binding, because BindDeviceAsync reads it to decide
        /// whether the quota can be edited.
        /// </summary>
        private bool backupClientLicenseKeyExists;

        [Inject]
        private Abstractions.IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private Abstractions.IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        [CascadingParameter]
        private Abstractions.IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private AutoMapper.IMapper Mapper { get; set; }

        [CascadingParameter]
        private Services.NotificationService NotificationService { get; set; }

        [CascadingParameter]
        private Telerik.Blazor.DialogFactory Dialogs { get; set; }

        private bool isBusy;

        /// <summary>
        /// Maps tab index to tab title for the page's two tabs.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, string> tabs = new System.Collections.Generic.Dictionary<int, string>() { { 0, "General" }, { 1, "Status" } };

        [CascadingParameter]
        private Abstractions.ICookieProvider CookieProvider { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                if (!this.isInitialDataLoadComplete)
                {
                    using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                    {
                        var agent = await apiClient.GetAgentAsync(this.AgentId);
                        // A null agent becomes an AgentIdNotFoundException, which the catch below
                        // passes to the error handler instead of rendering an empty page.
                        this.agent = agent ?? throw new AgentIdNotFoundException(this.AgentId);

                        var device = await apiClient.GetAmazonS3CompatibleDeviceAsync(this.AgentId, this.DeviceId, null, null, null);
                        if (device == null)
                            throw new AmazonS3CompatibleDeviceNotFoundException(this.AgentId, this.DeviceId);

                        // Must run before BindDeviceAsync. Otherwise canEditQuotaInGigabytes would
                        // be computed with the default false value.
                        backupClientLicenseKeyExists = device.BackupClientLicenseKey != null;

                        await this.BindDeviceAsync(device);
                    }

                    // Only set after a successful bind. If any step throws, the flag stays false.
                    this.isInitialDataLoadComplete = true;

                    await this.InvokeAsync(this.StateHasChanged);
                }
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }

            // Called even after an error, because the catch does not rethrow.
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Defaults to "show" until BindDeviceAsync applies the device's Encrypted value.
        /// </summary>
        private string encryptionKeyClass = "show";

        private void OnEncryptedChanged(object value)
        {
            // Convert.ToBoolean turns a null value into false, so null hides the encryption key
            // fields.
            encryptionKeyClass = Convert.ToBoolean(value) ? "show" : "hidden";

            this.StateHasChanged();
        }

        private string quotaClass = "show";

        private void OnQuotaChanged(object value)
        {
            quotaClass = Convert.ToBoolean(value) ? "show" : "hidden";

            this.StateHasChanged();
        }

        private void NameChangeHandler(string newName)
        {
            this.device.Name = newName;
        }

        private async Task OnSaveAsync(MouseEventArgs args)
        {
            try
            {
                this.isBusy = true;

                // Clears both key fields before validation when encryption is off. Validation then
                // sees null keys, and the patched model carries none.
                if (!this.device.Encrypted)
                {
                    this.device.EncryptionKey = null;
                    this.device.ConfirmEncryptionKey = null;
                }

                // An invalid form returns early. The finally block still resets isBusy and
                // re-renders, so the validation messages appear.
                if (!this.deviceEditContext.Validate())
                    return;

                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    // The "return=representation" preference asks the server to return the updated
                    // device. Rebinding that result refreshes the view model, the EditContext and
                    // every permission flag from the new status.
                    var updatedDevice = await apiClient.PatchDeviceAsync(this.device.AgentDeviceId, "return=representation", this.device, null, null, null);

                    await this.BindDeviceAsync(updatedDevice);
                }

                // show notification
                this.NotificationService.Instance.Show(new Telerik.Blazor.Components.NotificationModel() { Text = "Device saved successfully.", ThemeColor = "success", ShowIcon = true, CloseAfter = 7000 });
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                this.isBusy = false;

                this.StateHasChanged();
            }
        }

        private async Task BindDeviceAsync(Common.Models.Agents.Devices.AmazonS3Compatible.AmazonS3CompatibleDevice device)
        {
            // Replaces the view model, so the EditContext below must be rebuilt; the old one would
            // point at a discarded object.
            this.device = this.Mapper.Map<Common.Models.Agents.Devices.AmazonS3Compatible.AmazonS3CompatibleDevice, ManagementServer.Web.Razor.Models.Devices.AmazonS3CompatibleDeviceViewModel>(device);

            this.deviceEditContext = new EditContext(this.device);

            var authenticationState = await this.AuthenticationState;
            var authenticatedUser = new AuthenticatedUser(authenticationState.User);

            this.canEditAgents = authenticatedUser.CanEditAgents;
            // devicePending is true for every status other than AddDevicePending and
            // AddDeviceFailed. So name, URL, bucket, user, directory, domain and machine name are
            // editable only while the device is in one of those two add states. For example, an
            // AddDeviceFailed device leaves them editable for a user who can edit agents.
            var devicePending = (this.device.StatusType != ManagementServer.Common.DeviceStatusType.AddDevicePending) && (this.device.StatusType != ManagementServer.Common.DeviceStatusType.AddDeviceFailed);
            this.deviceMarkedForDeletion = this.device.StatusType == ManagementServer.Common.DeviceStatusType.DeleteDevicePending;
            this.canEditName = this.canEditAgents && (!devicePending) && (!this.deviceMarkedForDeletion);
            this.canEditUrl = this.canEditAgents && (!devicePending) && (!this.deviceMarkedForDeletion);
            // The access key ID, secret, encryption key, saving and deleting ignore devicePending
            // and are blocked only by a pending delete or missing rights.
            this.canEditAccessKeyId = this.canEditAgents && (!this.deviceMarkedForDeletion);
            this.canEditSecretAccessKey = this.canEditAgents && (!this.deviceMarkedForDeletion);
            this.canEditBucketName = this.canEditAgents && (!devicePending) && (!this.deviceMarkedForDeletion);
            this.canEditUserName = this.canEditAgents && (!devicePending) && (!this.deviceMarkedForDeletion);
            this.canEditBackupDirectory = this.canEditAgents && (!devicePending) && (!this.deviceMarkedForDeletion);
            this.canEditDomain = this.canEditAgents && (!devicePending) && (!this.deviceMarkedForDeletion);
            this.canEditMachineName = this.canEditAgents && (!devicePending) && (!this.deviceMarkedForDeletion);
            this.canEditEncryptionKey = this.canEditAgents && (!this.deviceMarkedForDeletion);
            this.canSaveDevice = this.canEditAgents && (!this.deviceMarkedForDeletion);
            // The quota needs a managed device with no backup client license key, besides edit
            // rights and no pending delete.
            this.canEditQuotaInGigabytes = this.canEditAgents && this.device.Managed && (!this.deviceMarkedForDeletion) && (!backupClientLicenseKeyExists);
            this.canDeleteDevice = this.canEditAgents && (!this.deviceMarkedForDeletion);

            // Applies the bound device's Encrypted and Quota values to the show/hidden CSS
            // classes, the same way the change handlers do.
            this.OnEncryptedChanged(this.device.Encrypted);
            this.OnQuotaChanged(this.device.Quota);
        }

        private async Task OnDeleteAsync(MouseEventArgs args)
        {
            try
            {
                this.isBusy = true;

                // Declining the dialog returns without calling the API. The finally block still
                // clears isBusy.
                if (!await this.Dialogs.ConfirmAsync("Are you sure you want to delete this device?", "Are you sure?"))
                    return;

                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    await apiClient.DeleteAmazonS3CompatibleDeviceAsync(this.device.AgentDeviceId, null, null);
                }

                // After deletion, navigates to the agent's details page at the devices tab. A
                // NotifyDeviceDeletedSuccessfully=true query value is added for the page that
                // receives it.
                this.NavigationManager.NavigateToWithQueryString(this.BaseAddressProvider.ToAbsoluteUri($"Agents/Details/{this.AgentId}#DevicesTab"), new System.Collections.Specialized.NameValueCollection() { { "NotifyDeviceDeletedSuccessfully", "true" } }, true);
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                this.isBusy = false;
            }
        }
    }
}
