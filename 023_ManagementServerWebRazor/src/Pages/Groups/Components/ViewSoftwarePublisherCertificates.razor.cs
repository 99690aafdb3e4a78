/*
 * Shows a group's software publisher certificates in a Telerik grid and lets users who may edit
 * groups upload or delete them. Initialization reads the authentication state to set the
 * upload/delete permission, then loads the list through an API client built from the cascaded base
 * address and cookie providers. Upload opens a popup form bound to a new view model: file select
 * and remove events set its file, and submit validates the form, posts the file with its name and
 * password, and appends the returned certificate. Errors go to the cascaded error handler, and
 * successes show a notification.
 */
namespace ManagementServer.Web.Razor.Pages.Groups.Components
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Blazored.FluentValidation;
    using ManagementServer.Web.ApiClient;
    using ManagementServer.Web.Common.Models.SoftwarePublisherCertificates;
    using ManagementServer.Web.Razor.Abstractions;
    using ManagementServer.Web.Razor.Components;
    using ManagementServer.Web.Razor.Models;
    using ManagementServer.Web.Razor.Models.Groups;
    using ManagementServer.Web.Razor.Models.Users;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Authorization;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.JSInterop;
    using Telerik.Blazor.Components;
    using Telerik.FontIcons;

    public sealed partial class ViewSoftwarePublisherCertificates
    {
        /// <summary>
        /// Starts empty so the grid has a collection before the first load finishes; LoadData
        /// replaces the instance rather than refilling it.
        /// </summary>
        private ObservableCollection<GroupSoftwarePublisherCertificate> softwarePublisherCertificates = new ObservableCollection<GroupSoftwarePublisherCertificate>();
        private GroupSoftwarePublisherCertificateViewModel viewModel;
        private EditContext editContext;
        private TelerikGrid<GroupSoftwarePublisherCertificate> GridRef { get; set; }
        private TelerikFileSelect FileSelectRef { get; set; }
        private FluentValidationValidator validator;
        private bool canUploadDelete;
        private bool showPopupEditForm = false;
        /// <summary>
        /// Kept in step with the list by LoadData, a successful upload (set true) and a delete (set
        /// false).
        /// </summary>
        private bool hasSoftwarePublisherCertificates = false;
        private bool isSaving;
        /// <summary>
        /// Starts true so the first render shows loading until LoadData's finally block clears it.
        /// </summary>
        private bool showLoading = true;

        [Parameter] public long GroupId { get; set; }

        [Inject] private IApiClientFactory ApiClientFactory { get; set; }

        [Inject] private IJSRuntime JSRuntime { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The permission is set before loading, and the extra render lets the UI show the
                // permission while the API call is still pending.
                var authorizedUser = new AuthenticatedUser((await AuthenticationState).User);
                canUploadDelete = authorizedUser.CanEditGroups;
                await InvokeAsync(StateHasChanged);
                await LoadData();
            }
            catch (Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync(exception);
            }
        }

        /// <summary>
        /// Errors are passed to the error handler and not rethrown, so the caller goes on either
        /// way, and the finally block hides the loading state whether or not the call succeeded.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                this.showLoading = true;
                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    var result = await apiClient.GetSoftwarePublisherCertificatesAsync(GroupId);
                    this.softwarePublisherCertificates = new ObservableCollection<GroupSoftwarePublisherCertificate>(result.Value);
                    // True when the API returned at least one certificate, for example false for
                    // an empty result.
                    hasSoftwarePublisherCertificates = result.Value.Any() ? true : false;
                }
            }
            catch (Exception exception)
            {
               await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                this.showLoading = false;
            }
        }

        /// <summary>
        /// Each upload gets a new view model and edit context, so values from an earlier cancelled
        /// or finished upload are not carried into the form.
        /// </summary>
        private void OnUpload()
        {
            viewModel = new GroupSoftwarePublisherCertificateViewModel();
            editContext = new EditContext(viewModel);
            showPopupEditForm = true;
        }

        /// <summary>
        /// Relies on OnUpload having set viewModel and on OnSelect having set its File; the
        /// validator checks the form before any API call is made.
        /// </summary>
        private async Task OnSubmitHandlerAsync(EditContext editContext)
        {
            var foundErrors = !(await validator.ValidateAsync());

            if (foundErrors)
                return;

            // Cleared again on both the success path and the catch path, so a failed save leaves
            // the form usable for another try.
            isSaving = true;

            try
            {
                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    // The file stream is disposed once the create call returns, before the popup
                    // closes.
                    using (var fileStream = await viewModel.File.GetContentsAsStreamAsync())
                    {
                        var certificate = await apiClient.CreateSoftwarePublisherCertificateAsync(GroupId, file: new FileParameter(fileStream, this.viewModel.File.Name), name: viewModel.Name, password: viewModel.Password);
                        // Appends the server's returned certificate instead of reloading the list,
                        // so only one API call is made per upload.
                        this.softwarePublisherCertificates.Add(certificate);
                    }

                    showPopupEditForm = false;
                    isSaving = false;
                    hasSoftwarePublisherCertificates = true;

                    NotificationService.Instance.Show(new NotificationModel
                    {
                        Text = "Software publisher certificate uploaded successfully.",
                        ThemeColor = "success",
                        ShowIcon = true,
                        CloseAfter = 7000
                    });
                }
            }
            catch (Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync("Failed to save software publisher certificate.", exception);
                isSaving = false;
            }
        }


        private void OnSelect(FileSelectEventArgs args)
        {
            // Single throws unless the event carries exactly one file.
            this.viewModel.File = new CachedFileSelectFileInfo(args.Files.Single());
        }


        /// <summary>
        /// Clearing the file lets validation reject a submit with no file selected.
        /// </summary>
        private void OnRemove(FileSelectEventArgs args)
        {
            this.viewModel.File = null;
        }


        /// <summary>
        /// Handles the grid's delete command for the row in args.Item, using its certificate id
        /// within this group.
        /// </summary>
        private async Task OnDeleteAsync(GridCommandEventArgs args)
        {
            try
            {
                var certificate = args.Item as GroupSoftwarePublisherCertificate;

                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    await apiClient.DeleteGroupSoftwarePublisherCertificateAsync(this.GroupId, certificate.GroupSoftwarePublisherCertificateId);
                }

                // After the delete call returns, the flag is reset and the whole local list is
                // emptied without reloading from the API.
                hasSoftwarePublisherCertificates = false;

                this.softwarePublisherCertificates.Clear();

                NotificationService.Instance.Show(new NotificationModel
                {
                    Text = "Software publisher certificate was deleted successfully.",
                    ThemeColor = "success",
                    ShowIcon = true,
                    CloseAfter = 7000
                });
            }
            catch (Exception exception)
            {
                // Nothing is reset here, so on failure the list stays as it was.
                await ErrorHandler.ProcessErrorAsync("Failed to delete software publisher certificate.", exception);
            }
        }
    }
}
