/*
 * Shows one Amazon S3 compatible cloud storage account as an editable page, and lets the user save
 * changes with a PATCH or delete the account. On initialization it requests the account and the
 * visible storage servers at the same time, then works out the UseExistingStorageServer and
 * UseDefaultStorageServer switch states from what came back. The StorageServer property turns
 * those switches into the server in effect, and that server decides whether the license key field
 * or the quota field is rendered. OnStorageServerChange puts away or brings back the license key
 * as the effective server changes. The render methods show a skeleton until loading succeeds, then
 * the form, which is validated by the nested FluentValidation validator.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using FluentValidation;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Models.Users;
using ManagementServer.Web.Razor.Validation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Telerik.Blazor;
using Telerik.Blazor.Components;

using AmazonS3CompatibleCloudStorageAccountViewModel = ManagementServer.Web.Razor.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccountViewModel;
namespace ManagementServer.Web.Razor.Pages.CloudStorageAccounts
{
    [Authorize(Policy = "CanViewCloudStorageAccounts")]
    [Route("/AmazonS3CompatibleCloudStorageAccount/{Id:long}")]
    public class AmazonS3CompatibleCloudStorageAccountDetails : ComponentBase
    {
        /// <summary>
        /// Storage server id the account had when loaded, or when last saved. Save writes it back
        /// when UseExistingStorageServer is on, and it sets whether the existing-server switch is
        /// shown.
        /// </summary>
        private long originalStorageServerId;
        /// <summary>
        /// Starts as an empty instance so members can be read before loading; OnInitializedAsync
        /// replaces it with the instance the API returns.
        /// </summary>
        private AmazonS3CompatibleCloudStorageAccountViewModel model = new AmazonS3CompatibleCloudStorageAccountViewModel();
        /// <summary>
        /// Viewers of storage servers get a new list from the API. Other users keep this initial
        /// list, and the default server is added to it if one exists.
        /// </summary>
        private IList<Common.Models.StorageServers.AmazonS3CompatibleStorageServer> amazonS3CompatibleStorageServers = new List<Common.Models.StorageServers.AmazonS3CompatibleStorageServer>();
        private bool isSaving;
        private bool isInitialDataLoadComplete;
        /// <summary>
        /// CSS class shared by both encryption key inputs. OnEncryptedChanged sets it to "show" or
        /// "hidden".
        /// </summary>
        private string encryptionKeyClass = "show";
        /// <summary>
        /// Created only after a successful load. The finally block in OnInitializedAsync checks it
        /// for null to decide whether the form can be rendered.
        /// </summary>
        private EditContext cloudStorageAccountEditContext;
        private bool canEditCloudStorageAccount;
        private bool canEditEncryptionKey;
        private bool canSelectMultipleStorageServers;
        private bool showUseDefaultStorageServerSwitch;
        /// <summary>
        /// License key cleared by OnStorageServerChange when moving to a server that needs no key;
        /// it is written back when moving to one that does.
        /// </summary>
        private string previousLicenseKey;

        /// <summary>
        /// Opened by the Delete button, and closed by Cancel, by the dialog's own VisibleChanged,
        /// or at the start of OnDeleteAsync.
        /// </summary>
        private bool deleteDialogVisible;
        /// <summary>
        /// Reset to false on each click of Delete, set by the dialog switch, and passed to the
        /// delete API call.
        /// </summary>
        private bool deleteBackupDirectory;

        /// <summary>
        /// Effective server as it stood before the latest switch or dropdown change.
        /// OnStorageServerChange compares it with the current StorageServer.
        /// </summary>
        private Common.Models.StorageServers.AmazonS3CompatibleStorageServer previousStorageServer;

        /// <summary>
        /// Resolves the effective server, checking in this order: the existing server on the model,
        /// the default server, then the server with the selected id. Both lookups use Single, so
        /// they throw when there is no match or more than one. For example, with
        /// UseExistingStorageServer off, UseDefaultStorageServer off and StorageServerId 7, it
        /// returns the server in the list whose id is 7.
        /// </summary>
        private Common.Models.StorageServers.AmazonS3CompatibleStorageServer StorageServer
        {
            get
            {
                if (model.UseExistingStorageServer)
                {
                    return model.StorageServer;
                }

                if (model.UseDefaultStorageServer)
                {
                    return amazonS3CompatibleStorageServers.Single(x => x.IsDefault);
                }

                return amazonS3CompatibleStorageServers.Single(x => x.StorageServerId == model.StorageServerId);
            }
        }

        /// <summary>
        /// Leaves out only a default server with a blank or null name. For example, from [default
        /// "", "A", default "B"] it keeps "A" and "B". This list feeds the dropdown and the choice
        /// of a fallback selection.
        /// </summary>
        private IEnumerable<Common.Models.StorageServers.AmazonS3CompatibleStorageServer> AccessibleAmazonS3CompatibleStorageServers
        {
            get
            {
                return amazonS3CompatibleStorageServers.Where(x => !x.IsDefault || !string.IsNullOrEmpty(x.Name));
            }
        }

        /// <summary>
        /// True when the account's loaded server is not among the servers this user fetched,
        /// meaning the account sits on a server the user cannot pick.
        /// </summary>
        private bool ShowUseExistingStorageServerSwitch
        {
            get
            {
                return !amazonS3CompatibleStorageServers.Any(x => x.StorageServerId == originalStorageServerId);
            }
        }

        /// <summary>
        /// The switch is editable only with edit permission and at least one fetched server to fall
        /// back to.
        /// </summary>
        private bool CanEditUseExistingStorageServer
        {
            get
            {
                return canEditCloudStorageAccount && amazonS3CompatibleStorageServers.Any();
            }
        }

        /// <summary>
        /// Editable only with edit permission and at least one server that can be picked in the
        /// dropdown.
        /// </summary>
        private bool CanEditUseDefaultStorageServer
        {
            get
            {
                return canEditCloudStorageAccount && AccessibleAmazonS3CompatibleStorageServers.Any();
            }
        }

        /// <summary>
        /// Awaited during initialization to read the current user's permissions.
        /// </summary>
        [CascadingParameter]
        private Task<Microsoft.AspNetCore.Components.Authorization.AuthenticationState> AuthenticationState { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [Inject]
        private Service.BLL.Repository.CloudStorageAccountRepository CloudStorageAccountRepository { get; set; }

        [Inject]
        private Service.BLL.Services.ILicenseService LicenseService { get; set; }

        [Inject]
        private ILoggerFactory LoggerFactory { get; set; }

        /// <summary>
        /// Each handler's catch block passes its exception here instead of letting it escape the
        /// component.
        /// </summary>
        [CascadingParameter]
        private Abstractions.IErrorHandler ErrorHandler { get; set; }

        /// <summary>
        /// Each load, save and delete creates its own client and disposes it when its request
        /// finishes.
        /// </summary>
        [Inject]
        private Abstractions.IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private Abstractions.IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private Services.NotificationService NotificationService { get; set; }

        [CascadingParameter]
        private Telerik.Blazor.DialogFactory Dialogs { get; set; }

        [CascadingParameter]
        private Abstractions.ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Route id of the account. It is used for the GET, the PATCH, the DELETE and the
        /// validator.
        /// </summary>
        [Parameter]
        public long Id { get; set; }

        /// <summary>
        /// Loads the page data, then derives the switch states, the fallback selection and the
        /// encryption UI state. The order matters: StorageServer reads the switches, so it is only
        /// called after they are set.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Permissions are read once here. Changes made elsewhere during the session do not
                // update the page until it reloads.
                var user = new AuthenticatedUser((await AuthenticationState).User);
                canEditCloudStorageAccount = user.CanEditCloudStorageAccounts;
                var canViewStorageServers = user.CanViewStorageServers;
                // The $select for storage servers. Name is added below only for users who can view
                // storage servers, after the account request string has already been built.
                var storageServerProperties = new List<string>
                {
                    nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.StorageServerId),
                    nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.IsDefault),
                    nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.UserIsRequiredToEnterBackupClientLicenseKey),
                };
                // Limits the account request to these columns. The nested StorageServer is
                // expanded with its own $select.
                var cloudStorageAccountProperties = new List<string>
                {
                    nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.CloudStorageAccountId),
                    nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.StorageServerId),
                    nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.UserName),
                    nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.BackupDirectory),
                    nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.BackupClientLicenseKey),
                    nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.Encrypted),
                    nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.QuotaInGigabytes)
                };

                // Both requests are awaited inside this block, so the client is disposed only
                // after both have finished.
                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // Each continuation writes different fields. Task.WhenAll waits for both, so
                    // nothing below reads partly loaded data.
                    var responseTasks = new List<Task>
                    {
                        apiClient.GetAmazonS3CompatibleCloudStorageAccountAsync<AmazonS3CompatibleCloudStorageAccountViewModel>(Id, null,
                            string.Join(',', cloudStorageAccountProperties), $"{nameof(AmazonS3CompatibleCloudStorageAccountViewModel.StorageServer)}($select={string.Join(',', storageServerProperties)})")
                            .Then(task =>
                            {
                                model = task.Result;
                                // .Value throws if the account has no storage server id. The catch
                                // block below then handles it, and the form stays hidden.
                                originalStorageServerId = model.StorageServerId.Value;
                            })
                    };

                    // Users who can view storage servers get the full list ordered by name.
                    // Everyone else only learns whether a default server exists.
                    if (canViewStorageServers)
                    {
                        storageServerProperties.Add(nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.Name));

                        // count: true also asks for a total count, but only Value is read here.
                        responseTasks.Add(apiClient.GetAmazonS3CompatibleStorageServersAsync(count: true,
                                select: string.Join(',', storageServerProperties), orderby: nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.Name))
                            .Then(task =>
                            {
                                amazonS3CompatibleStorageServers = task.Result.Value;
                                if (amazonS3CompatibleStorageServers.Any(x => x.IsDefault && string.IsNullOrEmpty(x.Name)))
                                {
                                    //If there's a storage server with a blank string for a name, it's the default storage server
                                    showUseDefaultStorageServerSwitch = true;
                                }
                            }));
                    }
                    else
                    {
                        // Filters to IsDefault eq true and takes at most one. The default server
                        // is the only server these users can resolve.
                        responseTasks.Add(apiClient.GetAmazonS3CompatibleStorageServersAsync(count: true, select: string.Join(',', storageServerProperties),
                                filter: $"{nameof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer.IsDefault)} eq true", top: 1)
                            .Then(task =>
                            {
                                var defaultAmazonS3CompatibleStorageServer = task.Result.Value.SingleOrDefault();
                                if (defaultAmazonS3CompatibleStorageServer != null)
                                {
                                    showUseDefaultStorageServerSwitch = true;
                                    // Adds to the list created with the field, because this branch
                                    // never replaces the list.
                                    amazonS3CompatibleStorageServers.Add(defaultAmazonS3CompatibleStorageServer);
                                }
                            }));
                    }

                    await Task.WhenAll(responseTasks);
                }

                // True when the account's current server is missing from the fetched list. The
                // account then keeps that server unless the user turns the switch off.
                model.UseExistingStorageServer = amazonS3CompatibleStorageServers.Any(x => x.StorageServerId == model.StorageServerId) == false;
                // For example, an empty list gives false, and a single server equal to the
                // account's own server gives false. Two servers, or one server different from the
                // account's, give true. When this is false, no server controls are rendered at
                // all.
                canSelectMultipleStorageServers = amazonS3CompatibleStorageServers.Any() &&
                                                  (amazonS3CompatibleStorageServers.Count > 1 ||
                                                   amazonS3CompatibleStorageServers.Single().StorageServerId != model.StorageServerId);
                // SingleOrDefault throws if more than one fetched server is marked default.
                var defaultAmazonS3CompatibleStorageServer =
                    amazonS3CompatibleStorageServers.SingleOrDefault(x => x.IsDefault);
                // True only when a default server exists and is hidden from the dropdown (blank
                // name), and one of two things holds: the account already uses it, or the
                // account's server is not in the list and the default switch is shown. For
                // example, the list is [default id 1 with blank name] and the account is on server
                // 1: the result is true, and the form shows the default switch on.
                model.UseDefaultStorageServer = defaultAmazonS3CompatibleStorageServer != null &&
                                                !AccessibleAmazonS3CompatibleStorageServers.Any(x => x.StorageServerId == defaultAmazonS3CompatibleStorageServer.StorageServerId) &&
                                                (model.StorageServerId == defaultAmazonS3CompatibleStorageServer.StorageServerId || model.UseExistingStorageServer && showUseDefaultStorageServerSwitch);
                if (AccessibleAmazonS3CompatibleStorageServers.Any() &&
                    AccessibleAmazonS3CompatibleStorageServers.Any(x => x.StorageServerId == model.StorageServerId) == false)
                {
                    //Select default if the previously selected storage ID is no longer accessible to the user
                    model.StorageServerId = AccessibleAmazonS3CompatibleStorageServers.First().StorageServerId;
                }

                // Seeds the comparison baseline for OnStorageServerChange with the server in
                // effect after all the adjustments above.
                previousStorageServer = StorageServer;
                // Built over the loaded model instance so validation and field binding follow the
                // data that was just replaced.
                cloudStorageAccountEditContext = new EditContext(model);
                // Makes the key inputs' visibility and editability match the loaded Encrypted
                // value before the first full render.
                OnEncryptedChanged(model.Encrypted);
                isInitialDataLoadComplete = true;
            }
            catch (Exception exception)
            {
                // Any failure from either request or from the derivations above ends up here. The
                // edit context then stays null.
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                // Left false after a failed load, so the form is never rendered without an edit
                // context.
                isInitialDataLoadComplete = cloudStorageAccountEditContext != null;
                // Triggers a render so the skeleton is swapped for the form, or stays in place
                // after a failure.
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Wired to OnChange of both switches and of the dropdown. It acts only when the license
        /// requirement differs between the previous and the current effective server. For example,
        /// moving from a server that requires a key to one that does not puts the key in
        /// previousLicenseKey and blanks the field. Moving back restores it, or sets null if
        /// nothing was put away. In every case the current server becomes the new baseline.
        /// </summary>
        private void OnStorageServerChange(object input)
        {
            if (previousStorageServer.UserIsRequiredToEnterBackupClientLicenseKey &&
                !StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
            {
                previousLicenseKey = model.BackupClientLicenseKey;
                model.BackupClientLicenseKey = string.Empty;
            }
            else if (!previousStorageServer.UserIsRequiredToEnterBackupClientLicenseKey &&
                    StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
            {
                model.BackupClientLicenseKey = previousLicenseKey;
            }

            previousStorageServer = StorageServer;
        }

        /// <summary>
        /// Normalizes the model for the chosen server and encryption setting, validates it, then
        /// PATCHes it. On failed validation only StorageServerId is put back; the other adjustments
        /// stay on the model.
        /// </summary>
        private async Task OnSaveAsync(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
        {
            try
            {
                // Shows the loader overlay over the form until the finally block clears it.
                isSaving = true;

                // An unencrypted account sends no keys, so validation and the PATCH ignore
                // whatever was typed.
                if (model.Encrypted == false)
                {
                    model.EncryptionKey = null;
                    model.ConfirmEncryptionKey = null;
                }

                // Kept so a failed validation can restore the user's dropdown selection, which the
                // switch branches below overwrite.
                var previousStorageServerId = model.StorageServerId;
                // The switches win over the dropdown. Existing means the originally loaded server,
                // default means the server marked IsDefault, and otherwise the dropdown's id is
                // sent as is.
                if (model.UseExistingStorageServer)
                {
                    model.StorageServerId = originalStorageServerId;
                }
                else if (model.UseDefaultStorageServer)
                {
                    model.StorageServerId = amazonS3CompatibleStorageServers.Single(x => x.IsDefault).StorageServerId;
                }

                // A license key and a quota are not both sent. On a server that requires a key, a
                // non-empty key clears the quota. On one that does not, a set quota clears the
                // key.
                if (StorageServer.UserIsRequiredToEnterBackupClientLicenseKey && string.IsNullOrEmpty(model.BackupClientLicenseKey) == false)
                {
                    //Set the quota to null. A valid license key implies an unlimited quota.
                    model.QuotaInGigabytes = null;
                }
                else if (StorageServer.UserIsRequiredToEnterBackupClientLicenseKey == false && model.QuotaInGigabytes.HasValue)
                {
                    //When a storage server does not require a license key, the user has the option to set a quota instead of specifying a license key
                    model.BackupClientLicenseKey = null;
                }

                // Validation runs here, inside the handler, because the form's own buttons are
                // empty and Save sits outside the form.
                if (cloudStorageAccountEditContext.Validate() == false)
                {
                    model.StorageServerId = previousStorageServerId;
                    return;
                }

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // The response is not read; only CloudStorageAccountId is selected back. A
                    // failure throws into the catch block and skips the notification.
                    await apiClient.PatchAmazonS3CompatibleCloudStorageAccountAsync(Id, "return=representation", model, null, nameof(Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount.CloudStorageAccountId));
                }

                // Makes the saved server the new original, so a later save with
                // UseExistingStorageServer on sends this id.
                originalStorageServerId = model.StorageServerId.Value;
                // CloseAfter is in milliseconds, so the toast closes after six seconds.
                NotificationService.Instance.Show(new Telerik.Blazor.Components.NotificationModel
                {
                    Text = "Cloud Storage Account updated successfully.",
                    ThemeColor = "success",
                    ShowIcon = true,
                    CloseAfter = 6000
                });
            }
            catch (Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                // Runs after the early return on failed validation too, so the overlay is always
                // cleared.
                isSaving = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Hides the dialog, calls DELETE with the dialog's choice about the backup folder, and on
        /// success navigates to the account list with a flag requesting a success notification.
        /// </summary>
        private async Task OnDeleteAsync(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
        {
            try
            {
                isSaving = true;
                // Closed before the request, so on failure the dialog is already gone and the
                // error is reported by ErrorHandler.
                deleteDialogVisible = false;

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    await apiClient.DeleteAmazonS3CompatibleCloudStorageAccountAsync(Id, null, deleteBackupDirectory);
                }

                // The query flag NotifyCloudStorageAccountDeletedSuccessfully=true is passed to
                // the list page, because this page's notification would not survive the
                // navigation.
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./CloudStorageAccounts"), new NameValueCollection
                {
                    { "NotifyCloudStorageAccountDeletedSuccessfully", "true" }
                }, true);
            }
            catch (Exception exception)
            {
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                isSaving = false;
            }
        }

        /// <summary>
        /// Called at load with model.Encrypted and later from the switch's OnChange. The CSS class
        /// follows the passed value, while editability reads model.Encrypted and also needs edit
        /// permission.
        /// </summary>
        private void OnEncryptedChanged(object value)
        {
            encryptionKeyClass = Convert.ToBoolean(value) ? "show" : "hidden";
            canEditEncryptionKey = canEditCloudStorageAccount && model.Encrypted;
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers are fixed per call site, so the if/else branches use distinct ranges
        /// and Blazor can diff renders correctly.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "View Amazon S3 Compatible Cloud Storage Account");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(breadcrumbsBuilder =>
            {
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(0);
                breadcrumbsBuilder.AddAttribute(1, "Uri", BaseAddressProvider.ToAbsoluteUri("CloudStorageAccounts"));
                breadcrumbsBuilder.AddAttribute(2, "Title", "Cloud Storage Accounts");
                breadcrumbsBuilder.CloseComponent();
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(3);
                breadcrumbsBuilder.AddAttribute(4, "Title", "View Amazon S3 Compatible Cloud Storage Account");
                breadcrumbsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "id", "BlazorBody");

            // A pulsing placeholder replaces the whole body until the load has succeeded.
            if (!isInitialDataLoadComplete)
            {
                builder.OpenComponent<MudBlazor.MudSkeleton>(6);
                builder.AddAttribute(7, "Height", "650px");
                builder.AddAttribute(8, "Width", "100%");
                builder.AddAttribute(9, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                builder.AddAttribute(10, "Animation", MudBlazor.Animation.Pulse);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "style", "position: relative; width: 100%; height: 100%;");

                // Overlay spinner shown while isSaving is true, which covers both save and delete.
                builder.OpenComponent<TelerikLoaderContainer>(13);
                builder.AddAttribute(14, "OverlayThemeColor", "light");
                builder.AddAttribute(15, "Visible", isSaving);
                builder.AddAttribute(16, "Text", (string)null);
                builder.AddAttribute(17, "Class", "initial-data-loader");
                builder.AddAttribute(18, "Template", (RenderFragment)(loaderBuilder =>
                {
                    loaderBuilder.OpenComponent<TelerikLoader>(0);
                    loaderBuilder.AddAttribute(1, "Type", LoaderType.InfiniteSpinner);
                    loaderBuilder.AddAttribute(2, "Size", "lg");
                    loaderBuilder.CloseComponent();
                }));
                builder.CloseComponent();

                builder.AddMarkupContent(19, "\r\n<h2>Amazon S3 Compatible Cloud Storage Account</h2>\r\n");

                builder.OpenComponent<TelerikDialog>(20);
                builder.AddAttribute(21, "Title", "Delete cloud storage account?");
                builder.AddAttribute(22, "Visible", deleteDialogVisible);
                // Keeps deleteDialogVisible in step when the dialog closes itself, so the next
                // render does not reopen it.
                builder.AddAttribute(23, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => deleteDialogVisible = value));
                builder.AddAttribute(24, "DialogContent", (RenderFragment)RenderDeleteDialogContent);
                builder.AddAttribute(25, "DialogButtons", (RenderFragment)RenderDeleteDialogButtons);
                builder.CloseComponent();

                builder.OpenComponent<TelerikForm>(26);
                // The form uses the context created at load instead of a model, so OnSaveAsync's
                // Validate call and the form share validation state.
                builder.AddAttribute(27, "EditContext", cloudStorageAccountEditContext);
                // Inline messages are turned off; errors appear in the validation summary from
                // RenderFormValidation.
                builder.AddAttribute(28, "ValidationMessageType", FormValidationMessageType.None);
                builder.AddAttribute(29, "FormValidation", (RenderFragment)RenderFormValidation);
                builder.AddAttribute(30, "FormItems", (RenderFragment)RenderFormItems);
                // An empty fragment stops the form rendering default buttons; Save and Delete are
                // rendered separately below.
                builder.AddAttribute(31, "FormButtons", (RenderFragment)(formButtonsBuilder => { }));
                builder.CloseComponent();

                builder.OpenComponent<TelerikButton>(32);
                builder.AddAttribute(33, "Id", "Save");
                builder.AddAttribute(34, "ThemeColor", "primary");
                builder.AddAttribute(35, "Enabled", canEditCloudStorageAccount);
                builder.AddAttribute(36, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSaveAsync));
                builder.AddAttribute(37, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Save")));
                builder.CloseComponent();

                builder.AddMarkupContent(38, "\r\n\r\n");

                builder.OpenComponent<TelerikButton>(39);
                builder.AddAttribute(40, "Id", "Delete");
                builder.AddAttribute(41, "ThemeColor", "error");
                builder.AddAttribute(42, "Enabled", canEditCloudStorageAccount);
                // Each opening starts with the backup folder switch off, whatever was picked last
                // time.
                builder.AddAttribute(43, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    deleteBackupDirectory = false;
                    deleteDialogVisible = true;
                }));
                builder.AddAttribute(44, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Delete")));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Shows the account's folder in the prompt and a Yes/No switch bound two-way to
        /// deleteBackupDirectory.
        /// </summary>
        private void RenderDeleteDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "confirmDelete");
            builder.AddMarkupContent(2, "\r\n<br>\r\n");
            builder.OpenElement(3, "label");
            builder.AddAttribute(4, "Class", "d-inline-block");
            builder.AddContent(5, "Delete backup folder '");
            builder.AddContent(6, model.Folder);
            builder.AddContent(7, "'");
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n<br>\r\n");
            builder.OpenComponent<TelerikSwitch<bool>>(9);
            builder.AddAttribute(10, "Id", "deleteBackupDirectory");
            builder.AddAttribute(11, "Width", "70px");
            builder.AddAttribute(12, "OnLabel", "Yes");
            builder.AddAttribute(13, "OffLabel", "No");
            builder.AddAttribute(14, "Value", deleteBackupDirectory);
            builder.AddAttribute(15, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => deleteBackupDirectory = value));
            builder.AddAttribute(16, "ValueExpression", (Expression<Func<bool>>)(() => deleteBackupDirectory));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// OK runs OnDeleteAsync; Cancel only hides the dialog and leaves the account untouched.
        /// </summary>
        private void RenderDeleteDialogButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikButton>(0);
            builder.AddAttribute(1, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDeleteAsync));
            builder.AddAttribute(3, "ThemeColor", "primary");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "OK")));
            builder.CloseComponent();

            builder.AddMarkupContent(5, "\r\n");

            builder.OpenComponent<TelerikButton>(6);
            builder.AddAttribute(7, "ButtonType", ButtonType.Button);
            builder.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => deleteDialogVisible = false));
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Cancel")));
            builder.CloseComponent();
        }

        /// <summary>
        /// A new validator is built on each render of this fragment, carrying the repository,
        /// license service, logger factory and account id it needs.
        /// </summary>
        private void RenderFormValidation(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FluentValidationValidator>(0);
            builder.AddAttribute(1, "Validator", (IValidator)new AmazonS3CompatibleCloudStorageAccountDetailsValidator(CloudStorageAccountRepository, LicenseService, LoggerFactory, Id));
            builder.CloseComponent();
            builder.OpenComponent<TelerikValidationSummary>(2);
            builder.CloseComponent();
        }

        /// <summary>
        /// Server controls appear only when there is a real choice. The existing-server switch
        /// appears when the account's server is not visible. When existing is off, the default
        /// switch appears if a hidden default exists. When default is also off, the dropdown
        /// appears. For example, a viewer whose account is on server 3, with servers [3, 5]
        /// visible, sees only the dropdown.
        /// </summary>
        private void RenderFormItems(RenderTreeBuilder builder)
        {
            if (canSelectMultipleStorageServers)
            {
                if (ShowUseExistingStorageServerSwitch)
                {
                    builder.OpenComponent<SwitchFormItem>(0);
                    builder.AddAttribute(1, "Id", "UseExistingStorageServer");
                    builder.AddAttribute(2, "Field", "UseExistingStorageServer");
                    builder.AddAttribute(3, "Enabled", CanEditUseExistingStorageServer);
                    builder.AddAttribute(4, "For", (Expression<Func<bool>>)(() => model.UseExistingStorageServer));
                    builder.AddAttribute(5, "OnChange", EventCallback.Factory.Create<object>(this, new Action<object>(OnStorageServerChange)));
                    builder.AddAttribute(6, "Value", model.UseExistingStorageServer);
                    builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => model.UseExistingStorageServer = value));
                    builder.AddAttribute(8, "ValueExpression", (Expression<Func<bool>>)(() => model.UseExistingStorageServer));
                    builder.CloseComponent();
                }

                if (!model.UseExistingStorageServer)
                {
                    if (showUseDefaultStorageServerSwitch)
                    {
                        builder.OpenComponent<SwitchFormItem>(9);
                        builder.AddAttribute(10, "Id", "UseDefaultStorageServer");
                        builder.AddAttribute(11, "Field", "UseDefaultStorageServer");
                        builder.AddAttribute(12, "Enabled", CanEditUseDefaultStorageServer);
                        builder.AddAttribute(13, "For", (Expression<Func<bool>>)(() => model.UseDefaultStorageServer));
                        builder.AddAttribute(14, "OnChange", EventCallback.Factory.Create<object>(this, new Action<object>(OnStorageServerChange)));
                        builder.AddAttribute(15, "Value", model.UseDefaultStorageServer);
                        builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => model.UseDefaultStorageServer = value));
                        builder.AddAttribute(17, "ValueExpression", (Expression<Func<bool>>)(() => model.UseDefaultStorageServer));
                        builder.CloseComponent();
                    }

                    if (!model.UseDefaultStorageServer)
                    {
                        builder.OpenComponent<FormItem>(18);
                        builder.AddAttribute(19, "Field", "StorageServerId");
                        builder.AddAttribute(20, "Template", (RenderFragment)RenderStorageServerTemplate);
                        builder.CloseComponent();
                    }
                }
            }

            // Shown for information only; the user name can never be edited here.
            builder.OpenComponent<FormItem>(21);
            builder.AddAttribute(22, "Id", "UserName");
            builder.AddAttribute(23, "Field", "UserName");
            builder.AddAttribute(24, "Enabled", false);
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(25);
            builder.AddAttribute(26, "Id", "BackupDirectory");
            builder.AddAttribute(27, "Field", "BackupDirectory");
            builder.AddAttribute(28, "Enabled", canEditCloudStorageAccount);
            builder.CloseComponent();

            // This and the quota item below depend on the same server flag, so exactly one of the
            // two is rendered.
            if (StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
            {
                builder.OpenComponent<FormItem>(29);
                builder.AddAttribute(30, "Id", "BackupClientLicenseKey");
                builder.AddAttribute(31, "Field", "BackupClientLicenseKey");
                builder.AddAttribute(32, "Enabled", canEditCloudStorageAccount);
                builder.CloseComponent();
            }

            builder.OpenComponent<FormItem>(33);
            builder.AddAttribute(34, "Template", (RenderFragment)RenderEncryptedTemplate);
            builder.CloseComponent();

            // The placeholder dots stand in for the stored key, which is not fetched. Both key
            // inputs share the encryption CSS class and editability, so they appear and lock
            // together.
            builder.OpenComponent<PasswordFormItem>(35);
            builder.AddAttribute(36, "Id", "EncryptionKey");
            builder.AddAttribute(37, "Field", "EncryptionKey");
            builder.AddAttribute(38, "For", (Expression<Func<string>>)(() => model.EncryptionKey));
            builder.AddAttribute(39, "Placeholder", "•••••••••");
            builder.AddAttribute(40, "AutoComplete", "new-password");
            builder.AddAttribute(41, "Enabled", canEditEncryptionKey);
            builder.AddAttribute(42, "Class", encryptionKeyClass);
            builder.AddAttribute(43, "Value", model.EncryptionKey);
            builder.AddAttribute(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.EncryptionKey = value));
            builder.AddAttribute(45, "ValueExpression", (Expression<Func<string>>)(() => model.EncryptionKey));
            builder.CloseComponent();

            builder.OpenComponent<PasswordFormItem>(46);
            builder.AddAttribute(47, "Id", "ConfirmEncryptionKey");
            builder.AddAttribute(48, "Field", "ConfirmEncryptionKey");
            builder.AddAttribute(49, "For", (Expression<Func<string>>)(() => model.ConfirmEncryptionKey));
            builder.AddAttribute(50, "Placeholder", "•••••••••");
            builder.AddAttribute(51, "AutoComplete", "new-password");
            builder.AddAttribute(52, "Enabled", canEditEncryptionKey);
            builder.AddAttribute(53, "Class", encryptionKeyClass);
            builder.AddAttribute(54, "Value", model.ConfirmEncryptionKey);
            builder.AddAttribute(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.ConfirmEncryptionKey = value));
            builder.AddAttribute(56, "ValueExpression", (Expression<Func<string>>)(() => model.ConfirmEncryptionKey));
            builder.CloseComponent();

            // Rendered only when the effective server needs no license key, matching the rule
            // OnSaveAsync applies.
            if (!StorageServer.UserIsRequiredToEnterBackupClientLicenseKey)
            {
                builder.OpenComponent<FormItem>(57);
                builder.AddAttribute(58, "Template", (RenderFragment)RenderQuotaTemplate);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Renders the server dropdown over the accessible servers only, showing Name and binding
        /// StorageServerId. A change also goes through OnStorageServerChange for the license key
        /// handling.
        /// </summary>
        private void RenderStorageServerTemplate(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Label<long?>>(0);
            builder.AddAttribute(1, "For", (Expression<Func<long?>>)(() => model.StorageServerId));
            builder.CloseComponent();

            builder.OpenComponent<TelerikDropDownList<Common.Models.StorageServers.AmazonS3CompatibleStorageServer, long?>>(2);
            builder.AddAttribute(3, "Id", "StorageServerId");
            builder.AddAttribute(4, "OnChange", EventCallback.Factory.Create<object>(this, new Action<object>(OnStorageServerChange)));
            builder.AddAttribute(5, "TextField", "Name");
            builder.AddAttribute(6, "ValueField", "StorageServerId");
            builder.AddAttribute(7, "Data", AccessibleAmazonS3CompatibleStorageServers);
            builder.AddAttribute(8, "Enabled", canEditCloudStorageAccount);
            builder.AddAttribute(9, "Value", model.StorageServerId);
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => model.StorageServerId = value));
            builder.AddAttribute(11, "ValueExpression", (Expression<Func<long?>>)(() => model.StorageServerId));
            builder.AddAttribute(12, "DropDownListSettings", (RenderFragment)(settingsBuilder =>
            {
                settingsBuilder.OpenComponent<DropDownListPopupSettings>(0);
                settingsBuilder.AddAttribute(1, "Height", "auto");
                settingsBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the encryption switch. Its OnChange goes to OnEncryptedChanged so the key inputs
        /// are shown or hidden as it toggles.
        /// </summary>
        private void RenderEncryptedTemplate(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "for", "Encrypted");
            builder.AddAttribute(2, "class", "k-label k-form-label");
            builder.AddContent(3, "Encryption");
            builder.CloseElement();

            builder.OpenComponent<TelerikSwitch<bool>>(4);
            builder.AddAttribute(5, "Id", "Encrypted");
            builder.AddAttribute(6, "Enabled", canEditCloudStorageAccount);
            builder.AddAttribute(7, "OnChange", EventCallback.Factory.Create<object>(this, new Action<object>(OnEncryptedChanged)));
            builder.AddAttribute(8, "Width", "70px");
            builder.AddAttribute(9, "Value", model.Encrypted);
            builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => model.Encrypted = value));
            builder.AddAttribute(11, "ValueExpression", (Expression<Func<bool>>)(() => model.Encrypted));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the quota input in gigabytes, limited to between 0 and int.MaxValue; an empty box
        /// leaves QuotaInGigabytes null.
        /// </summary>
        private void RenderQuotaTemplate(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Label<int?>>(0);
            builder.AddAttribute(1, "For", (Expression<Func<int?>>)(() => model.QuotaInGigabytes));
            builder.CloseComponent();

            builder.OpenComponent<TelerikNumericTextBox<int?>>(2);
            builder.AddAttribute(3, "Id", "QuotaInGigabytes");
            builder.AddAttribute(4, "Enabled", canEditCloudStorageAccount);
            builder.AddAttribute(5, "Min", (int?)0);
            builder.AddAttribute(6, "Max", (int?)int.MaxValue);
            builder.AddAttribute(7, "Class", "window-form-inline-textbox");
            builder.AddAttribute(8, "Value", model.QuotaInGigabytes);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => model.QuotaInGigabytes = value));
            builder.AddAttribute(10, "ValueExpression", (Expression<Func<int?>>)(() => model.QuotaInGigabytes));
            builder.CloseComponent();
        }

        /// <summary>
        /// All rules come from the included base validator, built with this page's services and
        /// account id.
        /// </summary>
        public class AmazonS3CompatibleCloudStorageAccountDetailsValidator : AbstractValidator<AmazonS3CompatibleCloudStorageAccountViewModel>
        {
            public AmazonS3CompatibleCloudStorageAccountDetailsValidator(Service.BLL.Repository.CloudStorageAccountRepository cloudStorageAccountRepository, Service.BLL.Services.ILicenseService licenseService, ILoggerFactory loggerFactory, long cloudStorageAccountId)
            {
                Include(new AmazonS3CompatibleCloudStorageAccountBaseValidator<AmazonS3CompatibleCloudStorageAccountViewModel>(cloudStorageAccountRepository, licenseService, loggerFactory, cloudStorageAccountId));
            }
        }
    }
}
