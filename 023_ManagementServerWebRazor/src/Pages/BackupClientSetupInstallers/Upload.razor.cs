/*
 * Page for uploading a backup client setup installer through a Telerik upload control that posts
 * the file to an API endpoint under the app's base URI. OnInitialized builds the post URL, the
 * form model and a FluentValidation validator whose name rule is given a uniqueness checker that
 * queries the API. When a file is selected, OnUploadSelect copies its name and size into the model
 * and validates it. On failure it cancels the upload and stores the error messages, which the
 * render tree lists above the control. Upload failures reported by the server are shown in an
 * alert dialog.
 */
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Razor.Abstractions;
using FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.Upload;
using ManagementServer.Web.Razor.Components;
using System.Collections.Generic;

namespace ManagementServer.Web.Razor.Pages.BackupClientSetupInstallers
{
    [Authorize(Policy = "CanEditGroups")]
    [Route("/BackupClientSetupInstallers/Upload")]
    public class Upload : ComponentBase
    {

        /// <summary>
        /// Absolute URL the upload control posts to, set once in OnInitialized.
        /// </summary>
        private string saveUrl;
        /// <summary>
        /// Holds the selected file's name and size and is overwritten on every selection.
        /// </summary>
        private FileUploadBackupClientSetupInstaller fileUploadBackupClientSetupInstaller;
        /// <summary>
        /// Built in OnInitialized because its uniqueness check needs the cascaded providers.
        /// </summary>
        private FileUploadBackupClientSetupInstallerValidator fileUploadValidator;

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private DialogFactory Dialogs { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        protected override void OnInitialized()
        {
            // BaseUri ends with a slash, so a base of …/app/ yields
            // …/app/api/BackupClientSetupInstallers.
            saveUrl = NavigationManager.BaseUri + "api/" + "BackupClientSetupInstallers";
            // The uniqueness checker captures the cascaded BaseAddressProvider and CookieProvider,
            // which are set by this point, and reuses them for every later check.
            fileUploadValidator = new FileUploadBackupClientSetupInstallerValidator(
                new UniqueBackupClientSetupInstallerBlazorValidator(ApiClientFactory, BaseAddressProvider, CookieProvider));
            fileUploadBackupClientSetupInstaller = new FileUploadBackupClientSetupInstaller();
        }

        /// <summary>
        /// Error texts from the last validation, rendered as a list inside the form only when
        /// non-empty.
        /// </summary>
        private List<string> validationMessages = new List<string>();

        private async Task OnUploadSelect(UploadSelectEventArgs e)
        {
            // Replaced at the start of each selection so errors from an earlier file disappear,
            // even when the new file passes.
            validationMessages = new List<string>();

            // Only the first selected file is validated.
            UploadFileInfo file = e.Files.First();
            fileUploadBackupClientSetupInstaller.FileName = file.Name;
            fileUploadBackupClientSetupInstaller.FileSize = file.Size;

            // ValidateAsync is needed because the FileName rule uses an async validator that calls
            // the API.
            var validationResult = await fileUploadValidator.ValidateAsync(fileUploadBackupClientSetupInstaller);
            if (!validationResult.IsValid)
            {
                // Cancelling the select event keeps the Telerik upload from sending the file, so
                // an invalid file is not posted to SaveUrl.
                e.IsCancelled = true;
                validationMessages = validationResult.Errors.Select(x => x.ErrorMessage).ToList();
               
            }
        }

        /// <summary>
        /// Combines the failed request's status code, status text, response type and response body
        /// into one alert message.
        /// </summary>
        private void OnUploadError(UploadErrorEventArgs args)
        {
            Dialogs.AlertAsync($"File upload failed: Status code: {args.Request.Status}, " +
                $"Status message: {args.Request.StatusText}, Response Type: {args.Request.ResponseType}, " +
                $"Response Text: {args.Request.ResponseText}");
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, as Blazor's diffing expects, so the same
        /// 24 and 25 repeat for every item the loop emits.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Upload Backup Client Setup Installer");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            // Settings and the installer list get absolute URIs from ToAbsoluteUri, while the
            // Upload crumb is given only a title.
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(crumbs =>
            {
                crumbs.OpenComponent<Breadcrumb>(4);
                crumbs.AddAttribute(5, "Uri", BaseAddressProvider.ToAbsoluteUri("Settings"));
                crumbs.AddAttribute(6, "Title", "Settings");
                crumbs.CloseComponent();

                crumbs.OpenComponent<Breadcrumb>(7);
                crumbs.AddAttribute(8, "Uri", BaseAddressProvider.ToAbsoluteUri("BackupClientSetupInstallers"));
                crumbs.AddAttribute(9, "Title", "Backup Client Setup Installers");
                crumbs.CloseComponent();

                crumbs.OpenComponent<Breadcrumb>(10);
                crumbs.AddAttribute(11, "Title", "Upload");
                crumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "id", "BlazorBody");

            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "style", "position: relative; width: 100%; height: 100%;");
            builder.AddMarkupContent(16, "<h2>Upload Backup Client Setup Installer</h2>");

            builder.OpenComponent<EditForm>(17);
            builder.AddAttribute(18, "Model", fileUploadBackupClientSetupInstaller);
            // Errors shown here come from validationMessages, filled by OnUploadSelect, not from
            // the EditContext.
            builder.AddAttribute(19, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                if (validationMessages.Any())
                {
                    form.OpenElement(20, "div");
                    form.AddAttribute(21, "style", "color: red;");
                    form.OpenElement(22, "ul");
                    form.AddAttribute(23, "class", "validation-errors");
                    foreach (string message in validationMessages)
                    {
                        form.OpenElement(24, "li");
                        form.AddContent(25, message);
                        form.CloseElement();
                    }
                    form.CloseElement();
                    form.CloseElement();
                }

                form.OpenElement(26, "div");
                form.AddAttribute(27, "class", "k-form-field");

                form.OpenComponent<TelerikUpload>(28);
                form.AddAttribute(29, "SaveUrl", saveUrl);
                form.AddAttribute(30, "SaveField", "File");
                // Handlers bound through EventCallback.Factory to this component make the page
                // re-render after each callback, which shows new messages.
                form.AddAttribute(31, "OnSelect", EventCallback.Factory.Create<UploadSelectEventArgs>(this, OnUploadSelect));
                form.AddAttribute(32, "OnError", EventCallback.Factory.Create<UploadErrorEventArgs>(this, OnUploadError));
                form.CloseComponent();

                form.AddMarkupContent(33, "<div class=\"k-form-hint\">Accepted files: <strong>Exe</strong></div>");
                form.CloseElement();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Form model validated on each selection; it carries only file metadata, not the file
        /// content.
        /// </summary>
        public class FileUploadBackupClientSetupInstaller
        {
            public string FileName { get; set; }
            public long FileSize { get; set; }
        }

        public class FileUploadBackupClientSetupInstallerValidator : AbstractValidator<FileUploadBackupClientSetupInstaller>
        {
            /// <summary>
            /// FileName gets an async rule built around the uniqueness checker, and FileSize gets a
            /// synchronous rule.
            /// </summary>
            public FileUploadBackupClientSetupInstallerValidator(IUniqueBackupClientSetupInstallerBlazorValidator uniqueBackupClientSetupInstallerValidator)
            {
                RuleFor(x => x.FileName).SetAsyncValidator(
                        new BackupClientSetupInstallerFileNameValidator<FileUploadBackupClientSetupInstaller>(uniqueBackupClientSetupInstallerValidator)
                );

                RuleFor(x => x.FileSize).SetValidator(
                    new BackupClientSetupInstallerFileSizeValidator<FileUploadBackupClientSetupInstaller>()
                );
            }
        }

        /// <summary>
        /// Decides whether an installer with a given file name already exists by asking the API.
        /// </summary>
        public class UniqueBackupClientSetupInstallerBlazorValidator : IUniqueBackupClientSetupInstallerBlazorValidator, IUniqueBackupClientSetupInstallerValidator
        {
            private readonly IApiClientFactory apiClientFactory;
            private readonly IBaseAddressProvider baseAddressProvider;
            private readonly ICookieProvider cookieProvider;

            public UniqueBackupClientSetupInstallerBlazorValidator(IApiClientFactory apiClientFactory,
                IBaseAddressProvider baseAddressProvider,
                ICookieProvider cookieProvider)
            {
                this.apiClientFactory = apiClientFactory;
                this.baseAddressProvider = baseAddressProvider;
                this.cookieProvider = cookieProvider;
            }

            /// <summary>
            /// Creates and disposes a client on each call and returns true when the filtered list
            /// comes back empty.
            /// </summary>
            public async Task<bool> CheckIfUnique(string fileName, CancellationToken cancellationToken)
            {
                using (IApiClient apiClient = apiClientFactory.CreateClient(baseAddressProvider, cookieProvider))
                {
                    // Single quotes are doubled to keep them inside the quoted literal: a'b.exe
                    // becomes Name eq 'a''b.exe', and a null name gives Name eq ''.
                    string filter = $"Name eq '{fileName?.Replace("'", "''")}'";

                    // Only the filter and cancellation token are passed, and the other query
                    // options stay at their defaults.
                    return !(await apiClient.GetBackupClientSetupInstallersAsync(default, default, default, filter, default, default, default, default, cancellationToken)).Value.Any();
                }
            }
        }
    }
}
