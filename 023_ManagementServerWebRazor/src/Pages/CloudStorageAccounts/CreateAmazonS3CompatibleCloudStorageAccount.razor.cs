/*
 * Blazor page that lets a user with the edit policy create an Amazon S3 compatible cloud storage
 * account. On initialization it loads the storage servers the user may choose from and picks an
 * initial server. Users who can view storage servers get every S3 compatible server; other users
 * get only the default server, which must be S3 compatible. BuildRenderTree then builds a Telerik
 * form by hand, and the StorageServer property resolves the current selection for rendering,
 * change handling and submit. OnStorageServerChange keeps the license key in step as the selection
 * changes, and OnValidSubmitHandler posts the model and returns to the account list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Models.Users;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Razor.Pages.CloudStorageAccounts
{
    [Authorize(Policy = "CanEditCloudStorageAccounts")]
    [Route("/CloudStorageAccounts/CreateAmazonS3CompatibleCloudStorageAccount")]
    public class CreateAmazonS3CompatibleCloudStorageAccount : ComponentBase
    {
        /// <summary>
        /// Form model bound to every input and posted unchanged on submit; readonly so all bindings
        /// and validation refer to one instance for the page's lifetime.
        /// </summary>
        private readonly CreateAmazonS3CompatibleCloudStorageAccountViewModel model = new CreateAmazonS3CompatibleCloudStorageAccountViewModel();

        /// <summary>
        /// Servers the page can resolve a selection from; empty until initialization replaces it
        /// with the fetched list or adds the single default server to it.
        /// </summary>
        private IList<AmazonS3CompatibleStorageServer> amazonS3CompatibleStorageServers = new List<AmazonS3CompatibleStorageServer>();

        /// <summary>
        /// True while the create request runs; it drives the loader overlay's visibility.
        /// </summary>
        private bool isSaving;

        /// <summary>
        /// Set only at the very end of a successful initialization. Until then the form shows
        /// skeleton placeholders, hides the quota field and disables submit, so StorageServer is
        /// never read while rendering before a selection exists.
        /// </summary>
        private bool isInitialDataLoadComplete;

        /// <summary>
        /// True when more than one server was loaded; only then are the default switch and the
        /// server dropdown rendered.
        /// </summary>
        private bool canSelectMultipleStorageServers;

        /// <summary>
        /// Selection as it was before the latest change, compared in OnStorageServerChange to see
        /// whether the license key requirement flipped.
        /// </summary>
        private AmazonS3CompatibleStorageServer previousStorageServer;

        /// <summary>
        /// Set only when an unnamed default server exists alongside at least one non-default
        /// server, because the dropdown cannot list the unnamed default and the switch is the only
        /// way to choose it.
        /// </summary>
        private bool showUseDefaultStorageServerSwitch;

        /// <summary>
        /// License key kept aside when moving to a server that does not need one, so it can be
        /// restored on moving back.
        /// </summary>
        private string previousLicenseKey;


        /// <summary>
        /// Returns the server whose id equals model.StorageServerId, or the default server when
        /// UseDefaultStorageServer is set. Single throws when nothing matches, for example when the
        /// switch is off and no id was ever set, so callers rely on initialization having chosen a
        /// valid selection.
        /// </summary>
        private AmazonS3CompatibleStorageServer StorageServer
        {
            get
            {
                return !model.UseDefaultStorageServer
                    ? amazonS3CompatibleStorageServers.Single(x => x.StorageServerId == model.StorageServerId)
                    : amazonS3CompatibleStorageServers.Single(x => x.IsDefault);
            }
        }

        /// <summary>
        /// Servers that may appear in the dropdown: every non-default server, plus the default one
        /// only when it has a name. This is a deferred query, so each enumeration reflects the
        /// current list.
        /// </summary>
        private IEnumerable<AmazonS3CompatibleStorageServer> AccessibleAmazonS3CompatibleStorageServers
        {
            get
            {
                return amazonS3CompatibleStorageServers
                    .Where(x => !x.IsDefault || !string.IsNullOrEmpty(x.Name));
            }
        }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private DialogFactory Dialogs { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }


        /// <summary>
        /// Any exception is passed to ErrorHandler and leaves isInitialDataLoadComplete false,
        /// which keeps the form in its loading state with submit disabled; the finally block
        /// re-renders in every case, including the early returns after alerts.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                var authenticationState = await AuthenticationState;
                var authenticatedUser = new AuthenticatedUser(authenticationState.User);
                // This permission decides whether the user gets the full S3 compatible list or
                // only the default server.
                var canSelectStorageServers = authenticatedUser.CanViewStorageServers;

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    if (canSelectStorageServers)
                    {
                        // Requests only the fields this page reads, joined into a comma-separated
                        // select list; ordering by name gives the dropdown and the First fallback
                        // below alphabetical order.
                        var select = new[] { nameof(StorageServer.StorageServerId), nameof(StorageServer.Name), nameof(StorageServer.IsDefault), nameof(StorageServer.UserIsRequiredToEnterBackupClientLicenseKey) };
                        var amazonS3CompatibleStorageServersRequest = await apiClient.GetAmazonS3CompatibleStorageServersAsync(true, select: string.Join(',', select), orderby: nameof(StorageServer.Name));

                        amazonS3CompatibleStorageServers = amazonS3CompatibleStorageServersRequest.Value;

                        // An empty list only raises an alert; execution continues into the
                        // selection logic below.
                        if (!amazonS3CompatibleStorageServers.Any())
                        {
                            await Dialogs.AlertAsync("No Amazon S3 compatible storage servers were found. Please contact the server administrator.", SharedResources.CanNotAddCloudStorageAccount);
                        }

                        // Example: an unnamed default plus one named non-default server shows the
                        // switch. A named default is already listed in the dropdown, so no switch
                        // is needed.
                        if (amazonS3CompatibleStorageServers.Any(x => x.IsDefault && string.IsNullOrEmpty(x.Name)) && amazonS3CompatibleStorageServers.Any(x => !x.IsDefault))
                        {
                            showUseDefaultStorageServerSwitch = true;
                        }
                    }
                    else
                    {
                        var select = new[] { nameof(StorageServer.StorageServerId), nameof(StorageServer.IsDefault), nameof(StorageServer.UserIsRequiredToEnterBackupClientLicenseKey) };
                        // Filters on IsDefault eq true and takes at most one row, so the result
                        // has zero or one entry.
                        var storageServersRequest = await apiClient.GetStorageServersAsync(filter: $"{nameof(StorageServer.IsDefault)} eq true", select: string.Join(',', select), top: 1);
                        // Null when the server returned no default.
                        var storageServer = storageServersRequest.Value.SingleOrDefault();

                        if (storageServer == null)
                        {
                            await Dialogs.AlertAsync("The default storage server could not be found. Please contact the server administrator.", SharedResources.CanNotAddCloudStorageAccount);

                            return;
                        }

                        // The default server may be of another type, and this page only creates S3
                        // compatible accounts, so it stops here with the form left in its loading
                        // state.
                        if (!(storageServer is AmazonS3CompatibleStorageServer))
                        {
                            await Dialogs.AlertAsync("The cloud storage account type is incompatible with the default storage server type. Please contact the server administrator.", SharedResources.CanNotAddCloudStorageAccount);

                            return;
                        }

                        AmazonS3CompatibleStorageServer amazonS3CompatibleStorageServer = storageServer as AmazonS3CompatibleStorageServer;

                        // The list then holds exactly one server, so
                        // canSelectMultipleStorageServers stays false and no selector is rendered.
                        // Name is not requested here; when it comes back empty, the server is not
                        // accessible, so UseDefaultStorageServer becomes true and StorageServer
                        // finds it through IsDefault.
                        amazonS3CompatibleStorageServers.Add(amazonS3CompatibleStorageServer);
                    }
                }

                var defaultStorageServer = amazonS3CompatibleStorageServers.SingleOrDefault(x => x.IsDefault);

                // True only when a default server exists but is hidden from the dropdown. Example:
                // an unnamed default gives true; a named default gives false, because the dropdown
                // can select it directly.
                model.UseDefaultStorageServer = defaultStorageServer != null && !AccessibleAmazonS3CompatibleStorageServers.Any(x => x.IsDefault);

                // The initial dropdown value is the default server when it is listed, otherwise
                // the first server by name. With nothing listed, StorageServerId stays unset and
                // the selection relies on UseDefaultStorageServer.
                if (AccessibleAmazonS3CompatibleStorageServers.Any())
                {
                    if (AccessibleAmazonS3CompatibleStorageServers.Any(x => x.IsDefault))
                    {
                        model.StorageServerId = AccessibleAmazonS3CompatibleStorageServers.Single(x => x.IsDefault).StorageServerId;
                    }
                    else
                    {
                        model.StorageServerId = AccessibleAmazonS3CompatibleStorageServers.First().StorageServerId;
                    }
                }

                // The count covers hidden servers as well, so an unnamed default plus one named
                // server still counts as two.
                canSelectMultipleStorageServers = amazonS3CompatibleStorageServers.Count > 1;
                // Reading StorageServer here throws into the catch when no selection resolves,
                // which keeps the load flag below unset.
                previousStorageServer = StorageServer;
                isInitialDataLoadComplete = true;
            }
            catch (Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Wired to OnChange of both the switch and the dropdown. It relies on the bound value
        /// having been updated before it runs, so StorageServer reflects the new choice. Example:
        /// moving from a server that requires a key, with "k1" entered, to one that does not
        /// stashes "k1" and clears the model; moving back restores "k1". Clearing the key keeps a
        /// hidden field from being posted.
        /// </summary>
        private void OnStorageServerChange(object input)
        {
            // Only display the backup client license key field if using a storage
            // server (default or not) that requires it.
            if (previousStorageServer.UserIsRequiredToEnterBackupClientLicenseKey && !StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
            {
                previousLicenseKey = model.BackupClientLicenseKey;

                model.BackupClientLicenseKey = null;
            }
            else if (!previousStorageServer.UserIsRequiredToEnterBackupClientLicenseKey && StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
            {
                model.BackupClientLicenseKey = previousLicenseKey;
            }

            previousStorageServer = StorageServer;
        }

        /// <summary>
        /// Runs only after form validation passes; isSaving shows the loader overlay for the length
        /// of the request.
        /// </summary>
        private async void OnValidSubmitHandler()
        {
            try
            {
                isSaving = true;

                // When the switch is on, StorageServerId may still hold a stale dropdown value or
                // be unset, so it is overwritten with the default server's id before posting.
                if (model.UseDefaultStorageServer)
                {
                    model.StorageServerId = amazonS3CompatibleStorageServers.Single(x => x.IsDefault).StorageServerId;
                }

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    await apiClient.CreateCloudStorageAccountAsync(null, model);
                }

                // Returns to the account list with
                // NotifyCloudStorageAccountCreatedSuccessfully=true in the query string; it is
                // reached only if the create call did not throw.
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts"), new NameValueCollection { { "NotifyCloudStorageAccountCreatedSuccessfully", "true" } }, true);
            }
            catch (Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                // Cleared in every case, so after an error the overlay hides and the form can be
                // submitted again.
                isSaving = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Hand-built render tree. Sequence numbers are fixed literals that the renderer uses to
        /// match frames between renders, so when editing keep them unique and in increasing order
        /// within each builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Create Amazon S3 Compatible Cloud Storage Account");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            builder.AddAttribute(3, "ChildContent", new RenderFragment(breadcrumbsBuilder =>
            {
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(4);
                breadcrumbsBuilder.AddAttribute(5, "Uri", BaseAddressProvider.ToAbsoluteUri("CloudStorageAccounts"));
                breadcrumbsBuilder.AddAttribute(6, "Title", "Cloud Storage Accounts");
                breadcrumbsBuilder.CloseComponent();
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(7);
                breadcrumbsBuilder.AddAttribute(8, "Title", "Create Amazon S3 Compatible Cloud Storage Account");
                breadcrumbsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "id", "BlazorBody");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "style", "position: relative; width: 100%; height: 100%;");

            // The overlay covers the form only while saving; initial loading is shown by the
            // skeletons instead.
            builder.OpenComponent<TelerikLoaderContainer>(13);
            builder.AddAttribute(14, "OverlayThemeColor", "light");
            builder.AddAttribute(15, "Visible", isSaving);
            builder.AddAttribute(16, "Text", default(string));
            builder.AddAttribute(17, "Class", "initial-data-loader");
            builder.AddAttribute(18, "Template", new RenderFragment(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(19);
                loaderBuilder.AddAttribute(20, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(21, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(22, "<h2>Amazon S3 Compatible Cloud Storage Account</h2>");

            builder.OpenComponent<TelerikForm>(23);
            builder.AddAttribute(24, "Model", model);
            // Inline messages are turned off; errors appear in DistinctValidationSummary, which is
            // placed in the FormValidation fragment.
            builder.AddAttribute(25, "ValidationMessageType", FormValidationMessageType.None);
            builder.AddAttribute(26, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmitHandler));
            builder.AddAttribute(27, "FormValidation", new RenderFragment(validationBuilder =>
            {
                validationBuilder.OpenComponent<FluentValidationValidator>(28);
                // Validators are not discovered by scanning assemblies, so the model's validator
                // has to be made available another way.
                validationBuilder.AddAttribute(29, "DisableAssemblyScanning", true);
                validationBuilder.CloseComponent();
                validationBuilder.OpenComponent<DistinctValidationSummary>(30);
                validationBuilder.CloseComponent();
            }));
            builder.AddAttribute(31, "FormItems", new RenderFragment(itemsBuilder =>
            {
                // Placeholder for the server selector while servers load.
                if (!isInitialDataLoadComplete)
                {
                    itemsBuilder.OpenComponent<MudBlazor.MudSkeleton>(32);
                    itemsBuilder.AddAttribute(33, "Height", "56px");
                    itemsBuilder.AddAttribute(34, "Width", "100%");
                    itemsBuilder.AddAttribute(35, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                    itemsBuilder.AddAttribute(36, "Animation", MudBlazor.Animation.Pulse);
                    itemsBuilder.CloseComponent();
                }
                else if (canSelectMultipleStorageServers)
                {
                    // The switch reads and writes model.UseDefaultStorageServer; its OnChange also
                    // runs the license key handling.
                    if (showUseDefaultStorageServerSwitch)
                    {
                        itemsBuilder.OpenComponent<SwitchFormItem>(37);
                        itemsBuilder.AddAttribute(38, "Id", "UseDefaultStorageServer");
                        itemsBuilder.AddAttribute(39, "Field", "UseDefaultStorageServer");
                        itemsBuilder.AddAttribute(40, "For", (Expression<Func<bool>>)(() => model.UseDefaultStorageServer));
                        itemsBuilder.AddAttribute(41, "OnChange", EventCallback.Factory.Create<object>(this, OnStorageServerChange));
                        itemsBuilder.AddAttribute(42, "Value", model.UseDefaultStorageServer);
                        itemsBuilder.AddAttribute(43, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => { model.UseDefaultStorageServer = value; }));
                        itemsBuilder.AddAttribute(44, "ValueExpression", (Expression<Func<bool>>)(() => model.UseDefaultStorageServer));
                        itemsBuilder.CloseComponent();
                    }

                    // The dropdown is hidden while the default server is chosen through the
                    // switch.
                    if (!model.UseDefaultStorageServer)
                    {
                        itemsBuilder.OpenComponent<FormItem>(45);
                        itemsBuilder.AddAttribute(46, "Field", "StorageServerId");
                        itemsBuilder.AddAttribute(47, "Template", new RenderFragment(templateBuilder =>
                        {
                            templateBuilder.OpenComponent<Label<long?>>(48);
                            templateBuilder.AddAttribute(49, "For", (Expression<Func<long?>>)(() => model.StorageServerId));
                            templateBuilder.CloseComponent();

                            templateBuilder.OpenComponent<TelerikDropDownList<AmazonS3CompatibleStorageServer, long?>>(50);
                            templateBuilder.AddAttribute(51, "Id", "StorageServerId");
                            templateBuilder.AddAttribute(52, "TextField", "Name");
                            templateBuilder.AddAttribute(53, "ValueField", "StorageServerId");
                            // Lists only accessible servers, so an unnamed default never appears
                            // as a blank entry.
                            templateBuilder.AddAttribute(54, "Data", AccessibleAmazonS3CompatibleStorageServers);
                            templateBuilder.AddAttribute(55, "OnChange", EventCallback.Factory.Create<object>(this, OnStorageServerChange));
                            templateBuilder.AddAttribute(56, "Value", model.StorageServerId);
                            templateBuilder.AddAttribute(57, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => { model.StorageServerId = value; }));
                            templateBuilder.AddAttribute(58, "ValueExpression", (Expression<Func<long?>>)(() => model.StorageServerId));
                            templateBuilder.AddAttribute(59, "DropDownListSettings", new RenderFragment(settingsBuilder =>
                            {
                                settingsBuilder.OpenComponent<DropDownListPopupSettings>(60);
                                settingsBuilder.AddAttribute(61, "Height", "auto");
                                settingsBuilder.CloseComponent();
                            }));
                            templateBuilder.CloseComponent();
                        }));
                        itemsBuilder.CloseComponent();
                    }
                }

                itemsBuilder.OpenComponent<FormItem>(62);
                itemsBuilder.AddAttribute(63, "Id", "UserName");
                itemsBuilder.AddAttribute(64, "Field", "UserName");
                itemsBuilder.CloseComponent();

                itemsBuilder.OpenComponent<FormItem>(65);
                itemsBuilder.AddAttribute(66, "Id", "BackupDirectory");
                itemsBuilder.AddAttribute(67, "Field", "BackupDirectory");
                itemsBuilder.CloseComponent();

                // The load flag is checked first so StorageServer is not read before a selection
                // exists.
                if (!isInitialDataLoadComplete)
                {
                    itemsBuilder.AddMarkupContent(68, "<br>");
                    itemsBuilder.OpenComponent<MudBlazor.MudSkeleton>(69);
                    itemsBuilder.AddAttribute(70, "Height", "57px");
                    itemsBuilder.AddAttribute(71, "Width", "100%");
                    itemsBuilder.AddAttribute(72, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                    itemsBuilder.AddAttribute(73, "Animation", MudBlazor.Animation.Pulse);
                    itemsBuilder.CloseComponent();
                }
                else if (StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
                {
                    itemsBuilder.OpenComponent<FormItem>(74);
                    itemsBuilder.AddAttribute(75, "Id", "BackupClientLicenseKey");
                    itemsBuilder.AddAttribute(76, "Field", "BackupClientLicenseKey");
                    itemsBuilder.CloseComponent();
                }

                itemsBuilder.OpenComponent<PasswordFormItem>(77);
                itemsBuilder.AddAttribute(78, "Id", "EncryptionKey");
                itemsBuilder.AddAttribute(79, "Field", "EncryptionKey");
                itemsBuilder.AddAttribute(80, "For", (Expression<Func<string>>)(() => model.EncryptionKey));
                itemsBuilder.AddAttribute(81, "Value", model.EncryptionKey);
                itemsBuilder.AddAttribute(82, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.EncryptionKey = value; }));
                itemsBuilder.AddAttribute(83, "ValueExpression", (Expression<Func<string>>)(() => model.EncryptionKey));
                itemsBuilder.CloseComponent();

                itemsBuilder.OpenComponent<PasswordFormItem>(84);
                itemsBuilder.AddAttribute(85, "Id", "ConfirmEncryptionKey");
                itemsBuilder.AddAttribute(86, "Field", "ConfirmEncryptionKey");
                itemsBuilder.AddAttribute(87, "For", (Expression<Func<string>>)(() => model.ConfirmEncryptionKey));
                itemsBuilder.AddAttribute(88, "Value", model.ConfirmEncryptionKey);
                itemsBuilder.AddAttribute(89, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { model.ConfirmEncryptionKey = value; }));
                itemsBuilder.AddAttribute(90, "ValueExpression", (Expression<Func<string>>)(() => model.ConfirmEncryptionKey));
                itemsBuilder.CloseComponent();

                // The quota field appears only for servers that do not require a license key. The
                // load flag short-circuits before StorageServer is read.
                if (isInitialDataLoadComplete && !StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
                {
                    itemsBuilder.OpenComponent<FormItem>(91);
                    itemsBuilder.AddAttribute(92, "Template", new RenderFragment(templateBuilder =>
                    {
                        templateBuilder.OpenComponent<Label<int?>>(93);
                        templateBuilder.AddAttribute(94, "For", (Expression<Func<int?>>)(() => model.QuotaInGigabytes));
                        templateBuilder.CloseComponent();

                        templateBuilder.OpenComponent<TelerikNumericTextBox<int?>>(95);
                        templateBuilder.AddAttribute(96, "Id", "QuotaInGigabytes");
                        templateBuilder.AddAttribute(97, "Arrows", true);
                        // Accepts 0 through int.MaxValue; the bound value is nullable, so the
                        // field can also be left empty.
                        templateBuilder.AddAttribute(98, "Min", 0);
                        templateBuilder.AddAttribute(99, "Max", int.MaxValue);
                        templateBuilder.AddAttribute(100, "Class", "window-form-inline-textbox");
                        templateBuilder.AddAttribute(101, "Value", model.QuotaInGigabytes);
                        templateBuilder.AddAttribute(102, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => { model.QuotaInGigabytes = value; }));
                        templateBuilder.AddAttribute(103, "ValueExpression", (Expression<Func<int?>>)(() => model.QuotaInGigabytes));
                        templateBuilder.CloseComponent();
                    }));
                    itemsBuilder.CloseComponent();
                }
            }));
            builder.AddAttribute(104, "FormButtons", new RenderFragment(buttonsBuilder =>
            {
                buttonsBuilder.OpenComponent<TelerikButton>(105);
                buttonsBuilder.AddAttribute(106, "Id", "AddCloudStorageAccount");
                buttonsBuilder.AddAttribute(107, "ButtonType", ButtonType.Submit);
                buttonsBuilder.AddAttribute(108, "ThemeColor", "primary");
                // Submit stays disabled until initialization succeeds, so a page whose load failed
                // or stopped at an alert cannot post.
                buttonsBuilder.AddAttribute(109, "Enabled", isInitialDataLoadComplete);
                buttonsBuilder.AddAttribute(110, "ChildContent", new RenderFragment(contentBuilder =>
                {
                    contentBuilder.AddContent(111, "Add Cloud Storage Account");
                }));
                buttonsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
