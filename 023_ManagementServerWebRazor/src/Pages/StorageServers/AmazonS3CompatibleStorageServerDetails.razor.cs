/*
 * Shows, edits and deletes one Amazon S3 compatible storage server, identified by the route id. On
 * initialization it reads the user's permissions, loads the server through an API client, and
 * wraps the loaded model in a fresh EditContext. The form binds directly to that model. Save
 * validates the context and sends a PATCH, whose response replaces both the model and the context.
 * Delete sends the chosen bucket option and then navigates back to the list. Rendering is written
 * by hand against RenderTreeBuilder, and the form appears only once a model and an edit context
 * exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using FluentValidation;
using Humanizer;
using Humanizer.Localisation;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.StorageServers;
using ManagementServer.Web.Razor.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ManagementServer.Web.Razor.Abstractions;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.Editor;
using AuthenticatedUser = ManagementServer.Web.Razor.Models.Users.AuthenticatedUser;

namespace ManagementServer.Web.Razor.Pages.StorageServers
{
    /// <summary>
    /// Access is gated by a named policy, and the route constraint rejects ids that do not parse as
    /// a long before the component is created.
    /// </summary>
    [Authorize(Policy = "CanViewStorageServerDetails")]
    [Route("/AmazonS3CompatibleStorageServer/{StorageServerId:long}")]
    public class AmazonS3CompatibleStorageServerDetails : ComponentBase
    {
        /// <summary>
        /// Fields joined with commas into the OData $select for both the load and the patch.
        /// SecretAccessKey is absent, so the secret is never read back into the form, and the
        /// password field starts empty behind a placeholder.
        /// </summary>
        private readonly string[] select =
        {
            "StorageServerId",
            "IsDefault",
            "Name",
            "Url",
            "AccessKeyId",
            "BucketName",
            "Timeout",
            "UserIsRequiredToEnterBackupClientLicenseKey",
            "TermsAndConditions"
        };

        /// <summary>
        /// OData $expand that asks only for the count of related cloud storage accounts; $top=0
        /// keeps the accounts themselves out of the response. UpdateContext reads
        /// HasCloudStorageAccounts from the model to decide whether deletion is allowed.
        /// </summary>
        private readonly string expandCloudStorageAccountsCount = "CloudStorageAccounts($count=true;$top=0)";

        /// <summary>
        /// Holds a placeholder name until OnInitializedAsync replaces the whole instance with the
        /// server's copy. A failed load leaves this placeholder in place.
        /// </summary>
        private AmazonS3CompatibleStorageServerViewModel model = new AmazonS3CompatibleStorageServerViewModel { Name = "My Amazon S3 Compatible Storage Server" };
        /// <summary>
        /// True while a save or delete request is in flight. It drives the loader overlay that
        /// covers the form.
        /// </summary>
        private bool isSaving;
        /// <summary>
        /// Built only in UpdateContext and always over the current model instance. It stays null
        /// until a load succeeds, and that null is what keeps the form hidden.
        /// </summary>
        private EditContext sorageServerEditContext;
        /// <summary>
        /// Copied from the authenticated user once, at initialization. Every form item, the editor
        /// and the Save button take their Enabled state from it.
        /// </summary>
        private bool canEditStorageServer;
        private bool canDeleteStorageServer;
        /// <summary>
        /// Two-way bound to the confirmation dialog's Visible and VisibleChanged attributes.
        /// </summary>
        private bool deleteDialogVisible;
        /// <summary>
        /// Tells the delete call whether to remove the bucket as well. It is reset to false each
        /// time the dialog opens.
        /// </summary>
        private bool deleteBucket;
        /// <summary>
        /// Chooses between the skeleton placeholder and the real page in BuildRenderTree.
        /// </summary>
        private bool isInitialDataLoadComplete;

        [Parameter]
        public long StorageServerId { get; set; }

        [CascadingParameter]
        private Task<AuthenticationState> AuthenticationState { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private NotificationService NotificationService { get; set; }

        [CascadingParameter]
        private DialogFactory Dialogs { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [CascadingParameter]
        private ManagementServer.Web.Razor.Abstractions.ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// Toolbar shown by the Terms And Conditions rich-text editor. It is passed to the editor
        /// on every render.
        /// </summary>
        private List<IEditorTool> Tools { get; set; } = new List<IEditorTool>
        {
            // Format for Bold, Italic and Underline.
            new EditorButtonGroup(new Bold(), new Italic(), new Underline()),
            // Format for the paragraph alignment.
            new EditorButtonGroup(new AlignLeft(), new AlignCenter(), new AlignRight()),
            // Block-level format.
            new UnorderedList(),

            // Format for the hyperlink and image buttons.
            new EditorButtonGroup(new CreateLink(), new Unlink(), new InsertImage()),
            // Add an empty table inside the content.
            new InsertTable(),
            // Format for cell editing and table modification.
            new EditorButtonGroup(new AddRowBefore(), new AddRowAfter(), new MergeCells(), new SplitCell()),
            // Dropdowns for formatting, size and typeface.
            new Format(), new FontSize(), new FontFamily()
        };

        /// <summary>
        /// Loads the page data once: permissions first, then the server record, then the edit
        /// context. Any exception goes to the cascading error handler instead of escaping, so the
        /// page still renders its skeleton.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                // The cascading authentication task is awaited here, so permissions are known
                // before the first full render of the form.
                var authenticatedUser = new AuthenticatedUser((await AuthenticationState).User);
                this.canEditStorageServer = authenticatedUser.CanEditStorageServers;

                // A fresh API client is created per request and disposed as soon as the call
                // completes.
                using (var apiClient = this.ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // Replaces the model instance. If this throws, the placeholder model stays and
                    // no edit context is created.
                    this.model = await apiClient.GetAmazonS3CompatibleStorageServerAsync<AmazonS3CompatibleStorageServerViewModel>(StorageServerId, select: string.Join(',', this.select), expand: this.expandCloudStorageAccountsCount, cancellationToken: default);
                }

                // Must follow the assignment above, because the EditContext and the delete
                // permission both read the newly loaded model.
                this.UpdateContext();

                // Set here and again in finally; a failed load leaves the skeleton in place.
                this.isInitialDataLoadComplete = true;
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // Left false after a failed load, so the form is never rendered without an edit
                // context.
                this.isInitialDataLoadComplete = this.sorageServerEditContext != null;
                this.StateHasChanged();
            }

            // Runs after the try/finally, so the base hook is still called when the load fails.
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Validates the current edit context, patches the server, and then rebinds the form to the
        /// returned representation. isSaving is raised before validation, and the finally block
        /// always lowers it and rerenders, including on the early return after failed validation.
        /// </summary>
        private async Task OnSaveAsync(MouseEventArgs args)
        {
            try
            {
                this.isSaving = true;

                // Runs the FluentValidation rules registered by the form's
                // FluentValidationValidator. If the context is invalid, no request is sent and the
                // validation summary shows the errors.
                if (!this.sorageServerEditContext.Validate())
                {
                    return;
                }

                using (var apiClient = this.ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // "return=representation" asks the server to return the updated entity, shaped
                    // by the same $select and $expand as the load. That response becomes the new
                    // model.
                    this.model = await apiClient.PatchStorageServerAsync<AmazonS3CompatibleStorageServerViewModel>(
                        StorageServerId,
                        prefer: "return=representation",
                        this.model,
                        select: string.Join(',', this.select),
                        expand: this.expandCloudStorageAccountsCount,
                        cancellationToken: default);
                }

                // Needed after the patch because the old EditContext still points at the previous
                // model object. Without it the form would edit and validate an instance that is no
                // longer displayed, and the delete permission would not reflect the returned
                // IsDefault or account count.
                this.UpdateContext();

                // Transient success toast. CloseAfter is in milliseconds, so it disappears after
                // six seconds.
                this.NotificationService.Instance.Show(new NotificationModel
                {
                    Text = "Storage server updated successfully.",
                    ThemeColor = "success",
                    ShowIcon = true,
                    CloseAfter = 6000
                });
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                this.isSaving = false;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Closes the dialog, deletes the server (and the bucket only when the switch was set), and
        /// then leaves the page. The navigation carries a query flag that the storage server list
        /// can use to show a confirmation.
        /// </summary>
        private async Task OnDeleteAsync(MouseEventArgs args)
        {
            try
            {
                this.isSaving = true;
                // The dialog is hidden before the request starts, so only the loader overlay shows
                // while the delete runs.
                this.deleteDialogVisible = false;

                using (var apiClient = this.ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    await apiClient.DeleteStorageServerAsync(this.StorageServerId, deleteBucket: this.deleteBucket);
                }

                // Reached only when the delete call completed without throwing. A failure stays on
                // this page and goes to the error handler.
                this.NavigationManager.NavigateToWithQueryString(
                    uri: BaseAddressProvider.ToAbsoluteUri("./StorageServers"),
                    new NameValueCollection
                    {
                        { "NotifyStorageServerDeletedSuccessfully", "true" }
                    },
                    true);
            }
            catch (Exception ex)
            {
                await this.ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                this.isSaving = false;
            }
        }

        /// <summary>
        /// Recomputes the delete permission and rebinds a new EditContext to the current model.
        /// Example: an editor viewing a non-default server with zero cloud storage accounts can
        /// delete it, but if IsDefault is true, or at least one account exists, or the user cannot
        /// edit, the Delete button is disabled.
        /// </summary>
        private void UpdateContext()
        {
            this.canDeleteStorageServer = this.canEditStorageServer && !this.model.IsDefault && !this.model.HasCloudStorageAccounts;
            this.sorageServerEditContext = new EditContext(this.model);
        }

        /// <summary>
        /// Sequence numbers are fixed literals tied to each source position, which lets Blazor diff
        /// renders correctly. New elements need new numbers, not renumbering by position at
        /// runtime. The title, breadcrumbs and heading use null-conditional access so they tolerate
        /// a null model.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", this.model?.Name);
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(3);
            builder.AddAttribute(4, "ChildContent", new RenderFragment(breadcrumbs =>
            {
                breadcrumbs.OpenComponent<Breadcrumb>(6);
                breadcrumbs.AddAttribute(7, "Uri", this.BaseAddressProvider.ToAbsoluteUri("Settings"));
                breadcrumbs.AddAttribute(8, "Title", "Settings");
                breadcrumbs.CloseComponent();

                breadcrumbs.OpenComponent<Breadcrumb>(10);
                breadcrumbs.AddAttribute(11, "Uri", this.BaseAddressProvider.ToAbsoluteUri("StorageServers"));
                breadcrumbs.AddAttribute(12, "Title", "Storage Servers");
                breadcrumbs.CloseComponent();

                // The last breadcrumb has no Uri because it stands for the current page.
                breadcrumbs.OpenComponent<Breadcrumb>(14);
                breadcrumbs.AddAttribute(15, "Title", this.model?.Name);
                breadcrumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "id", "BlazorBody");

            // The skeleton stays until a model and edit context exist. After a failed load it
            // stays for good, because the finally block leaves the flag false.
            if (!this.isInitialDataLoadComplete)
            {
                builder.OpenComponent<MudBlazor.MudSkeleton>(22);
                builder.AddAttribute(23, "Height", "650px");
                builder.AddAttribute(24, "Width", "100%");
                builder.AddAttribute(25, "SkeletonType", MudBlazor.SkeletonType.Rectangle);
                builder.AddAttribute(26, "Animation", MudBlazor.Animation.Pulse);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "style", "position: relative; width: 100%; height: 100%;");

                // The overlay covers the form area while isSaving is true, and a large spinner
                // replaces the default template.
                builder.OpenComponent<TelerikLoaderContainer>(32);
                builder.AddAttribute(33, "OverlayThemeColor", "light");
                builder.AddAttribute(34, "Visible", this.isSaving);
                builder.AddAttribute(35, "Text", (string)null);
                builder.AddAttribute(36, "Class", "initial-data-loader");
                builder.AddAttribute(37, "Template", new RenderFragment(template =>
                {
                    template.OpenComponent<TelerikLoader>(39);
                    template.AddAttribute(40, "Type", LoaderType.InfiniteSpinner);
                    template.AddAttribute(41, "Size", "lg");
                    template.CloseComponent();
                }));
                builder.CloseComponent();

                builder.OpenElement(44, "h2");
                builder.AddContent(45, this.model?.Name);
                builder.CloseElement();

                builder.OpenComponent<TelerikDialog>(47);
                builder.AddAttribute(48, "Title", "Delete storage server?");
                builder.AddAttribute(49, "Visible", this.deleteDialogVisible);
                // Lets the dialog's own close control write back to deleteDialogVisible so the
                // field stays in sync.
                builder.AddAttribute(50, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => this.deleteDialogVisible = value));
                builder.AddAttribute(51, "DialogContent", new RenderFragment(content =>
                {
                    content.OpenElement(53, "div");
                    content.AddAttribute(54, "id", "confirmDelete");
                    content.AddMarkupContent(55, "<br>");
                    content.OpenElement(56, "label");
                    content.AddAttribute(57, "Class", "d-inline-block");
                    content.AddContent(58, "Delete bucket '");
                    // The bucket name is shown so the user can see which bucket the switch would
                    // delete.
                    content.AddContent(59, this.model?.BucketName);
                    content.AddContent(60, "'");
                    content.CloseElement();
                    content.AddMarkupContent(61, "<br>");
                    content.OpenComponent<TelerikSwitch<bool>>(62);
                    content.AddAttribute(63, "Id", "deleteBucket");
                    content.AddAttribute(64, "Width", "70px");
                    content.AddAttribute(65, "OnLabel", "Yes");
                    content.AddAttribute(66, "OffLabel", "No");
                    content.AddAttribute(67, "Value", this.deleteBucket);
                    content.AddAttribute(68, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => this.deleteBucket = value));
                    // ValueExpression names the bound field for the switch, as Blazor input
                    // components expect alongside Value and ValueChanged.
                    content.AddAttribute(69, "ValueExpression", (Expression<Func<bool>>)(() => this.deleteBucket));
                    content.CloseComponent();
                    content.CloseElement();
                }));
                builder.AddAttribute(72, "DialogButtons", new RenderFragment(buttons =>
                {
                    buttons.OpenComponent<TelerikButton>(74);
                    buttons.AddAttribute(75, "ButtonType", ButtonType.Submit);
                    // The OK button runs the delete. The Cancel button below only hides the
                    // dialog, so the server is left untouched.
                    buttons.AddAttribute(76, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnDeleteAsync));
                    buttons.AddAttribute(77, "ThemeColor", "primary");
                    buttons.AddAttribute(78, "ChildContent", new RenderFragment(text => text.AddContent(79, "OK")));
                    buttons.CloseComponent();

                    buttons.OpenComponent<TelerikButton>(81);
                    buttons.AddAttribute(82, "ButtonType", ButtonType.Button);
                    buttons.AddAttribute(83, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => this.deleteDialogVisible = false));
                    buttons.AddAttribute(84, "ChildContent", new RenderFragment(text => text.AddContent(85, "Cancel")));
                    buttons.CloseComponent();
                }));
                builder.CloseComponent();

                // The form edits the shared EditContext rather than a model attribute, so
                // OnSaveAsync validates the same context the fields write into.
                builder.OpenComponent<TelerikForm>(88);
                builder.AddAttribute(89, "EditContext", this.sorageServerEditContext);
                // Inline messages are switched off, so errors appear only in the validation
                // summary rendered next to the validator.
                builder.AddAttribute(90, "ValidationMessageType", FormValidationMessageType.None);
                builder.AddAttribute(91, "FormValidation", new RenderFragment(validation =>
                {
                    validation.OpenComponent<FluentValidationValidator>(93);
                    // A new validator is created on each render, through the parameterless
                    // constructor, which passes false for isSecretAccessKeyRequired.
                    validation.AddAttribute(94, "Validator", new AmazonS3CompatibleStorageServerFormValidator());
                    validation.CloseComponent();

                    validation.OpenComponent<TelerikValidationSummary>(96);
                    validation.CloseComponent();
                }));
                builder.AddAttribute(98, "FormItems", new RenderFragment(items =>
                {
                    items.OpenComponent<SwitchFormItem>(100);
                    items.AddAttribute(101, "Id", "IsDefault");
                    items.AddAttribute(102, "Field", "IsDefault");
                    items.AddAttribute(103, "Enabled", this.canEditStorageServer);
                    // The bool fields use explicit Value, ValueChanged and ValueExpression
                    // bindings that write straight into the model. Plain FormItems bind by Field
                    // name alone.
                    items.AddAttribute(104, "For", (Expression<Func<bool>>)(() => this.model.IsDefault));
                    items.AddAttribute(105, "Value", this.model.IsDefault);
                    items.AddAttribute(106, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => this.model.IsDefault = value));
                    items.AddAttribute(107, "ValueExpression", (Expression<Func<bool>>)(() => this.model.IsDefault));
                    items.CloseComponent();

                    items.OpenComponent<FormItem>(109);
                    items.AddAttribute(110, "Id", "Name");
                    items.AddAttribute(111, "Field", "Name");
                    items.AddAttribute(112, "Enabled", this.canEditStorageServer);
                    items.CloseComponent();

                    items.OpenComponent<FormItem>(114);
                    items.AddAttribute(115, "Id", "Url");
                    items.AddAttribute(116, "Field", "Url");
                    items.AddAttribute(117, "Enabled", this.canEditStorageServer);
                    items.CloseComponent();

                    items.OpenComponent<FormItem>(119);
                    items.AddAttribute(120, "Id", "AccessKeyId");
                    items.AddAttribute(121, "Field", "AccessKeyId");
                    items.AddAttribute(122, "Enabled", this.canEditStorageServer);
                    items.CloseComponent();

                    // The secret is write-only here. The field starts empty with a dot
                    // placeholder, and "new-password" asks browsers not to autofill a saved
                    // password.
                    items.OpenComponent<PasswordFormItem>(124);
                    items.AddAttribute(125, "Id", "SecretAccessKey");
                    items.AddAttribute(126, "Field", "SecretAccessKey");
                    items.AddAttribute(127, "For", (Expression<Func<string>>)(() => this.model.SecretAccessKey));
                    items.AddAttribute(128, "Enabled", this.canEditStorageServer);
                    items.AddAttribute(129, "Placeholder", "•••••••••");
                    items.AddAttribute(130, "AutoComplete", "new-password");
                    items.AddAttribute(131, "Value", this.model.SecretAccessKey);
                    items.AddAttribute(132, "ValueChanged", EventCallback.Factory.Create<string>(this, value => this.model.SecretAccessKey = value));
                    items.AddAttribute(133, "ValueExpression", (Expression<Func<string>>)(() => this.model.SecretAccessKey));
                    items.CloseComponent();

                    items.OpenComponent<FormItem>(135);
                    items.AddAttribute(136, "Id", "BucketName");
                    items.AddAttribute(137, "Field", "BucketName");
                    items.AddAttribute(138, "Enabled", this.canEditStorageServer);
                    items.CloseComponent();

                    // Edits the nullable Timeout with a switch (SwitchId) alongside the duration
                    // input. Input is limited to 0–23 hours, 0–59 minutes and 0–59 seconds with no
                    // days, and Timeout.InfiniteTimeSpan (minus one millisecond) is passed as the
                    // infinite value.
                    items.OpenComponent<TimeSpanFormItem>(140);
                    items.AddAttribute(141, "Id", "TimeoutDuration");
                    items.AddAttribute(142, "SwitchId", "Timeout");
                    items.AddAttribute(143, "Field", "Timeout");
                    items.AddAttribute(144, "For", (Expression<Func<TimeSpan?>>)(() => this.model.Timeout));
                    items.AddAttribute(145, "DisplaySwitch", true);
                    items.AddAttribute(146, "Enabled", this.canEditStorageServer);
                    items.AddAttribute(147, "DisplayDays", false);
                    items.AddAttribute(148, "MinimumUnit", TimeUnit.Second);
                    items.AddAttribute(149, "MaximumUnit", TimeUnit.Hour);
                    items.AddAttribute(150, "Precision", 3);
                    items.AddAttribute(151, "MinimumDays", 0);
                    items.AddAttribute(152, "MaximumDays", 0);
                    items.AddAttribute(153, "MinimumHours", 0);
                    items.AddAttribute(154, "MaximumHours", 23);
                    items.AddAttribute(155, "MinimumMinutes", 0);
                    items.AddAttribute(156, "MaximumMinutes", 59);
                    items.AddAttribute(157, "MinimumSeconds", 0);
                    items.AddAttribute(158, "MaximumSeconds", 59);
                    items.AddAttribute(159, "DisplayEmptyStringWhenZero", false);
                    items.AddAttribute(160, "Infinite", Timeout.InfiniteTimeSpan);
                    items.AddAttribute(161, "Value", this.model.Timeout);
                    items.AddAttribute(162, "ValueChanged", EventCallback.Factory.Create<TimeSpan?>(this, value => this.model.Timeout = value));
                    items.AddAttribute(163, "ValueExpression", (Expression<Func<TimeSpan?>>)(() => this.model.Timeout));
                    items.CloseComponent();

                    items.OpenComponent<FormItem>(165);
                    items.AddAttribute(166, "Id", "UserIsRequiredToEnterBackupClientLicenseKey");
                    items.AddAttribute(167, "Field", "UserIsRequiredToEnterBackupClientLicenseKey");
                    items.AddAttribute(168, "Enabled", this.canEditStorageServer);
                    items.CloseComponent();

                    items.OpenComponent<FormItem>(170);
                    items.AddAttribute(171, "Id", "TermsAndConditions");
                    items.AddAttribute(172, "Field", "TermsAndConditions");
                    // A custom template replaces the default editor for this field so that the
                    // rich-text editor can be used. It writes HTML text back into
                    // TermsAndConditions.
                    items.AddAttribute(173, "Template", new RenderFragment(template =>
                    {
                        template.OpenElement(175, "label");
                        template.AddAttribute(176, "class", "k-label k-form-label");
                        template.AddAttribute(177, "style", "margin-top: 15px;");
                        template.AddAttribute(178, "for", "TermsAndConditions");
                        template.AddMarkupContent(179, "Terms And Conditions");
                        template.CloseElement();

                        template.OpenComponent<TelerikEditor>(181);
                        template.AddAttribute(182, "Id", "TermsAndConditions");
                        template.AddAttribute(183, "Enabled", this.canEditStorageServer);
                        template.AddAttribute(184, "Tools", this.Tools);
                        template.AddAttribute(185, "Height", "200px");
                        template.AddAttribute(186, "Value", this.model.TermsAndConditions);
                        template.AddAttribute(187, "ValueChanged", EventCallback.Factory.Create<string>(this, value => this.model.TermsAndConditions = value));
                        template.AddAttribute(188, "ValueExpression", (Expression<Func<string>>)(() => this.model.TermsAndConditions));
                        template.CloseComponent();
                    }));
                    items.CloseComponent();
                }));
                // An empty fragment replaces the form's default submit button, so saving happens
                // only through the Save button below, which validates explicitly.
                builder.AddAttribute(191, "FormButtons", new RenderFragment(buttons => { }));
                builder.CloseComponent();

                builder.OpenComponent<TelerikButton>(193);
                builder.AddAttribute(194, "Id", "Save");
                builder.AddAttribute(195, "ThemeColor", "primary");
                builder.AddAttribute(196, "Enabled", this.canEditStorageServer);
                builder.AddAttribute(197, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, this.OnSaveAsync));
                builder.AddAttribute(198, "ChildContent", new RenderFragment(text => text.AddContent(199, "Save")));
                builder.CloseComponent();

                builder.OpenComponent<TelerikButton>(201);
                builder.AddAttribute(202, "Id", "Delete");
                builder.AddAttribute(203, "ThemeColor", "error");
                // Deletion is enabled only when UpdateContext allowed it: an editor, a non-default
                // server and no cloud storage accounts.
                builder.AddAttribute(204, "Enabled", this.canDeleteStorageServer);
                builder.AddAttribute(205, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    // Resetting to false on every open means the bucket is never deleted unless
                    // the user turns the switch on in this dialog.
                    this.deleteBucket = false;
                    this.deleteDialogVisible = true;
                }));
                builder.AddAttribute(206, "ChildContent", new RenderFragment(text => text.AddContent(207, "Delete")));
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Form-level validator that merges the rules of the two included validators into one rule
        /// set.
        /// </summary>
        public class AmazonS3CompatibleStorageServerFormValidator : AbstractValidator<AmazonS3CompatibleStorageServer>
        {
            /// <summary>
            /// The form uses this constructor, which makes the flag false.
            /// </summary>
            public AmazonS3CompatibleStorageServerFormValidator()
                : this(false)
            {
            }

            /// <summary>
            /// The flag is passed through to the base validator. The second included validator
            /// takes no options.
            /// </summary>
            public AmazonS3CompatibleStorageServerFormValidator(bool isSecretAccessKeyRequired)
            {
                this.Include(new AmazonS3CompatibleStorageServerBaseValidator<AmazonS3CompatibleStorageServer>(isSecretAccessKeyRequired));
                this.Include(new Validation.AmazonS3CompatibleStorageServerBaseFormValidator<AmazonS3CompatibleStorageServer>());
            }
        }
    }
}
