/*
 * Routed Blazor page, built by hand in BuildRenderTree, where a user lets the backup client setup
 * installer named in the route be customized and then downloaded. OnInitializedAsync looks up the
 * installer through the API client, prefills the management server URL when the user may view
 * settings, and loads the group hierarchy for the default-group picker. Rendering shows only the
 * title and a loader until isInitialDataLoadComplete is set, and that flag is set only when the
 * installer exists and every call succeeded. The form edits the shared model through editContext,
 * and a valid submit hands the chosen options to a JavaScript download function. showLoading
 * drives the loader overlay during both the initial load and the submit.
 */
using Blazored.FluentValidation;
using FluentValidation;
using ManagementServer.Common.Extensions;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace ManagementServer.Web.Razor.Pages.BackupClientSetupInstallers
{
    [Authorize(Policy = "CanEditGroups")]
    [Route("/BackupClientSetupInstallers/{BackupClientSetupInstallerId}/Customize")]
    public class CustomizeBackupClientSetupInstaller : ComponentBase
    {
        /// <summary>
        /// Route value kept as a string; it is checked by IsValidInstallerId before being placed
        /// into the API filter.
        /// </summary>
        [Parameter]
        public string BackupClientSetupInstallerId { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [CascadingParameter]
        private Telerik.Blazor.DialogFactory Dialogs { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [Inject]
        private Microsoft.JSInterop.IJSRuntime JsRuntime { get; set; }

        /// <summary>
        /// Created in OnInitializedAsync over model; the form that uses it is rendered only after
        /// the load completes, so it is set by then.
        /// </summary>
        private Microsoft.AspNetCore.Components.Forms.EditContext editContext;
        private readonly List<TreeListItem> treeGroups = new List<TreeListItem>();
        private BackupClientSetupInstaller installer;
        /// <summary>
        /// Starts true so the loader overlay is visible on the first render, before any data
        /// arrives.
        /// </summary>
        private bool showLoading = true;
        /// <summary>
        /// Gates the breadcrumbs and form; it stays false when the installer is missing or any call
        /// throws, leaving only the page title on screen.
        /// </summary>
        private bool isInitialDataLoadComplete;
        private BackupClientSetupInstallerConfiguration model = new BackupClientSetupInstallerConfiguration();

        protected override async Task OnInitializedAsync()
        {
            try
            {
                var authenticationState = await AuthenticationState;
                var authenticatedUser = new AuthenticatedUser(authenticationState.User);

                editContext = new Microsoft.AspNetCore.Components.Forms.EditContext(model);

                using var client = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider);
                // Only integer or GUID ids reach the query, e.g. "42" gives the filter
                // "BackupClientSetupInstallerId eq 42"; any other id skips the request and leads
                // to the "does not exist" alert.
                var backupClientSetupInstallersResponse = IsValidInstallerId(BackupClientSetupInstallerId)
                    ? await client.GetBackupClientSetupInstallersAsync(filter: "BackupClientSetupInstallerId eq " + BackupClientSetupInstallerId)
                    : null;
                // A null response or an empty result list both leave installer null.
                installer = backupClientSetupInstallersResponse?.Value.FirstOrDefault();

                // Users without settings access get no prefilled URL and must type one if they
                // tick the option.
                if (authenticatedUser.CanViewSettings)
                    model.ManagementServerUrl = await client.GetApplicationSettingValueAsync("ManagementServerUrl");

                if (installer == null)
                {
                    await Dialogs.AlertAsync("Backup setup installer id: '" + BackupClientSetupInstallerId + "' does not exist.", "Invalid Request");
                    // Returning here skips loading groups and leaves the completion flag false;
                    // the finally block still hides the loader.
                    return;
                }

                treeGroups.AddRange(await client.GetGroupHierarchyAsync());

                isInitialDataLoadComplete = true;
            }
            catch (System.Exception e)
            {
                // Any failure, including an authentication or API error, goes to the shared
                // handler and the form is never shown.
                await ErrorHandler.ProcessErrorAsync(e);
            }
            finally
            {
                showLoading = false;

                // Needed because the component would not otherwise re-render once the awaited work
                // and the alert have finished.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Accepts either id format the route may carry; null, empty or text such as "abc" returns
        /// false.
        /// </summary>
        private static bool IsValidInstallerId(string id) => long.TryParse(id, out _) || Guid.TryParse(id, out _);

        /// <summary>
        /// Passed to the form as a plain Action, so the form does not await it; the rendering it
        /// triggers at the first await shows the loader, and the StateHasChanged in finally hides
        /// it once the script call ends.
        /// </summary>
        private async void OnValidSubmitHandler()
        {
            try
            {
                showLoading = true;

                var createInstallerUrl = BaseAddressProvider.BaseAddress.ToString();
                // When an option is unticked, null is sent even if a value was entered earlier, so
                // hidden fields never reach the download.
                var managementServerUrl = model.SetManagementServerUrl ? model.ManagementServerUrl : null;
                var managementServerDefaultGroupId = model.SetManagementServerDefaultGroup ? model.ManagementServerDefaultGroupId : null;

                // The named function must be defined in the page's JavaScript; it receives the
                // base address, the route id and the two optional settings.
                await JsRuntime.InvokeVoidAsync("BlazorDownloadBackupClientSetupInstaller", createInstallerUrl, BackupClientSetupInstallerId, managementServerUrl, managementServerDefaultGroupId);
            }
            catch (System.Exception e)
            {
                await ErrorHandler.ProcessErrorAsync(e);
            }
            finally
            {
                showLoading = false;

                StateHasChanged();
            }
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diffing can match elements between
        /// renders; they must not change with conditions.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Customize Backup Client Setup Installer");
            builder.CloseComponent();

            // Before data is loaded, only the title and loader render, so nothing below touches
            // installer or editContext early.
            if (!isInitialDataLoadComplete)
            {
                RenderLoader(builder, 2);
                return;
            }

            if (installer == null)
                return;

            builder.OpenComponent<Breadcrumbs>(3);
            // The first two crumbs link to their pages; the installer name and "Customize" are
            // plain text because they get no Uri.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(crumbs =>
            {
                RenderBreadcrumb(crumbs, 5, BaseAddressProvider.ToAbsoluteUri("Settings"), "Settings");
                RenderBreadcrumb(crumbs, 6, BaseAddressProvider.ToAbsoluteUri("BackupClientSetupInstallers"), "Backup Client Setup Installers");
                RenderBreadcrumb(crumbs, 7, null, installer.Name);
                RenderBreadcrumb(crumbs, 8, null, "Customize");
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(9, "<h2>Customize Backup Client Setup Installer</h2>");

            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "id", "BlazorBody");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "style", "position: relative; width: 100%; height: 100%;");

            // The loader sits inside the relatively positioned div with the form, so it overlays
            // the form while a download is being prepared.
            RenderLoader(builder, 14);

            builder.OpenComponent<TelerikForm>(15);
            builder.AddAttribute(16, "EditContext", editContext);
            builder.AddAttribute(17, "ValidationMessageType", FormValidationMessageType.None);
            // The cast selects the Action overload so the parameterless handler can serve as an
            // EditContext callback.
            builder.AddAttribute(18, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, (Action)OnValidSubmitHandler));
            builder.AddAttribute(19, "FormValidation", (RenderFragment)RenderFormValidation);
            builder.AddAttribute(20, "FormItems", (RenderFragment)RenderFormItems);
            builder.AddAttribute(21, "FormButtons", (RenderFragment)RenderFormButtons);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The region restarts sequence numbering at 0, so this helper can be called at positions 2
        /// and 14 without clashing with the caller's numbers.
        /// </summary>
        private void RenderLoader(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TelerikLoaderContainer>(0);
            builder.AddAttribute(1, "OverlayThemeColor", "light");
            builder.AddAttribute(2, "Visible", showLoading);
            builder.AddAttribute(3, "Text", (string)null);
            builder.AddAttribute(4, "Class", "initial-data-loader");
            builder.AddAttribute(5, "Template", (RenderFragment)(template =>
            {
                template.OpenComponent<TelerikLoader>(6);
                template.AddAttribute(7, "Type", LoaderType.InfiniteSpinner);
                template.AddAttribute(8, "Size", "lg");
                template.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// A null uri omits the link attribute, leaving the crumb as text; the region isolates its
        /// sequence numbers as in RenderLoader.
        /// </summary>
        private static void RenderBreadcrumb(RenderTreeBuilder builder, int sequence, Uri uri, string title)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<Breadcrumb>(0);
            if (uri != null)
                builder.AddAttribute(1, "Uri", uri);
            builder.AddAttribute(2, "Title", title);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void RenderFormValidation(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FluentValidationValidator>(0);
            // A new validator is built on each render of this fragment, with the API client
            // factory and providers it needs.
            builder.AddAttribute(1, "Validator", (IValidator)new BackupClientSetupInstallerConfiguration.BackupClientSetupInstallerConfigurationValidator(ApiClientFactory, BaseAddressProvider, CookieProvider));
            builder.CloseComponent();

            builder.OpenComponent<ValidationSummary>(2);
            builder.CloseComponent();
        }

        /// <summary>
        /// Ticking a checkbox updates the model and triggers a re-render, which adds or removes the
        /// matching input below it.
        /// </summary>
        private void RenderFormItems(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<br>");
            RenderCheckBox(builder, 1, "SetManagementServerUrl", model.SetManagementServerUrl,
                value => model.SetManagementServerUrl = value, () => model.SetManagementServerUrl, "Set Management Server URL");
            builder.AddMarkupContent(2, "<br>");

            if (model.SetManagementServerUrl)
            {
                builder.OpenComponent<FormItem>(3);
                builder.AddAttribute(4, "Field", "ManagementServerUrl");
                builder.AddAttribute(5, "Template", (RenderFragment)(template =>
                {
                    template.OpenComponent<TelerikTextBox>(6);
                    template.AddAttribute(7, "Id", "ManagementServerUrl");
                    template.AddAttribute(8, "Value", model.ManagementServerUrl);
                    // Writes straight into model, which is the object editContext tracks, so
                    // validation sees the typed URL.
                    template.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.ManagementServerUrl = value));
                    template.AddAttribute(10, "ValueExpression", (Expression<Func<string>>)(() => model.ManagementServerUrl));
                    template.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.AddMarkupContent(11, "<br>");
            RenderCheckBox(builder, 12, "SetManagementServerDefaultGroup", model.SetManagementServerDefaultGroup,
                value => model.SetManagementServerDefaultGroup = value, () => model.SetManagementServerDefaultGroup, "Set Management Server Default Group");
            builder.AddMarkupContent(13, "<br>");

            // The picker shows the hierarchy loaded at initialization and stores the chosen group
            // as a nullable long id.
            if (model.SetManagementServerDefaultGroup)
            {
                builder.AddMarkupContent(14, "<br>");
                builder.OpenComponent<DropDownTreeList>(15);
                builder.AddAttribute(16, "Id", "ManagementServerDefaultGroupId");
                builder.AddAttribute(17, "TreeData", (IEnumerable<TreeListItem>)treeGroups);
                builder.AddAttribute(18, "SelectedItemId", model.ManagementServerDefaultGroupId);
                builder.AddAttribute(19, "SelectedItemIdChanged", EventCallback.Factory.Create<long?>(this, value => model.ManagementServerDefaultGroupId = value));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Wraps the Telerik checkbox in a label so the text follows the box; ValueExpression lets
        /// the edit context identify the bound field for validation.
        /// </summary>
        private void RenderCheckBox(RenderTreeBuilder builder, int sequence, string id, bool value, Action<bool> setValue, Expression<Func<bool>> valueExpression, string text)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "k-checkbox-label");
            builder.OpenComponent<TelerikCheckBox<bool>>(2);
            builder.AddAttribute(3, "Id", id);
            builder.AddAttribute(4, "Value", value);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            builder.AddAttribute(6, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.AddContent(7, " " + text);
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// The submit button triggers validation first; OnValidSubmitHandler runs only when the
        /// validator passes.
        /// </summary>
        private void RenderFormButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikButton>(0);
            builder.AddAttribute(1, "Id", "Download");
            builder.AddAttribute(2, "ButtonType", ButtonType.Submit);
            builder.AddAttribute(3, "ThemeColor", "primary");
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(content => content.AddContent(5, "Download")));
            builder.CloseComponent();
        }
    }
}
