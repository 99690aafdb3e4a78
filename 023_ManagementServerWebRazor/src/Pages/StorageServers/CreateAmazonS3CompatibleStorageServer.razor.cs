/*
 * A Blazor page for users allowed by the "CanEditStorageServers" policy, where they fill in the
 * settings of a new Amazon S3 compatible storage server in a Telerik form and submit it. The
 * render tree is written by hand: each editor shows a value from the single `model` instance and
 * writes changes straight back into it through its ValueChanged callback. When the form passes
 * FluentValidation, `OnValidSubmitHandler` sends that same model through an API client and returns
 * to the storage server list with a success flag in the query string. `isSaving` links the two
 * halves, since it drives the loader overlay drawn over the form while the request runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Threading;

using Blazored.FluentValidation;

using Humanizer;
using Humanizer.Localisation;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Validation;

using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.Editor;

using FluentValidation;

namespace ManagementServer.Web.Razor.Pages.StorageServers
{
    [Authorize(Policy = "CanEditStorageServers")]
    [Route("/StorageServers/CreateAmazonS3CompatibleStorageServer")]
    public class CreateAmazonS3CompatibleStorageServer : ComponentBase
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; }

        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }
        
        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        /// <summary>
        /// One request object lives for the whole life of the page and serves as form model,
        /// binding target and request body; only Name starts with a value, so the name field is
        /// never empty when the page first opens.
        /// </summary>
        private readonly CreateAmazonS3CompatibleStorageServerRequest model =
            new CreateAmazonS3CompatibleStorageServerRequest
            {
                Name = "My Amazon S3 compatible storage server"
            };

        /// <summary>
        /// Drives the loader overlay's Visible attribute. It is read only when the page renders, so
        /// a change shows up only after a render.
        /// </summary>
        private bool isSaving;

        /// <summary>
        /// Toolbar layout handed to the terms-and-conditions editor; each page instance builds its
        /// own list.
        /// </summary>
        private List<IEditorTool> Tools { get; set; } = new List<IEditorTool>
        {
            new EditorButtonGroup(new Bold(),
                new Italic(),
                new Underline()),

            new EditorButtonGroup(new AlignLeft(),
                new AlignCenter(),
                new AlignRight()),

            new UnorderedList(),

            new EditorButtonGroup(new CreateLink(),
                new Unlink(),
                new InsertImage()),

            new InsertTable(),

            new EditorButtonGroup(new AddRowBefore(),
                new AddRowAfter(),
                new MergeCells(),
                new SplitCell()),

            new Format(),
            new FontSize(),
            new FontFamily()
        };

        /// <summary>
        /// Runs only after the FluentValidation validator accepts the model. Because the callback
        /// wraps a void method, the framework renders the page once the method reaches its first
        /// await, so the spinner can show while the request is pending. All exceptions are caught
        /// here, which keeps them from escaping the async void method.
        /// </summary>
        private async void OnValidSubmitHandler()
        {
            try
            {
                isSaving = true;

                // The client is built from the cascaded base address and cookie providers, and the
                // using block disposes of it right after the call, whether the call succeeds or
                // fails.
                using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    await apiClient.AddStorageServerAsync(null, model, null, null, null, CancellationToken.None);
                }

                // Reached only if the add call did not throw. The list page gets
                // NotifyStorageServerCreatedSuccessfully=true so that it can confirm the creation.
                NavigationManager.NavigateToWithQueryString(BaseAddressProvider.ToAbsoluteUri("./StorageServers"),
                    new NameValueCollection
                    {
                        { "NotifyStorageServerCreatedSuccessfully", "true" }
                    },
                    true);
            }
            catch (Exception exception)
            {
                // Failures go to the cascaded error handler, and the user stays on the form with
                // their input still in `model`.
                await ErrorHandler.ProcessErrorAsync(exception);
            }
            finally
            {
                // Runs on success and on failure, so the overlay never stays up after an error.
                isSaving = false;

                // A render must be requested explicitly here, because the framework's own
                // re-render after the event has already taken place at the first await.
                StateHasChanged();
            }
        }

        /// <summary>
        /// The sequence numbers are fixed literals with gaps, which Blazor's diffing uses to match
        /// frames between renders. They must stay constant per source position, because computing
        /// them at runtime would break how updates are matched.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Razor.Components.CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Create Amazon S3 Compatible Storage Server");
            builder.CloseComponent();

            builder.OpenComponent<Razor.Components.Breadcrumbs>(3);
            // The breadcrumb trail is Settings, then Storage Servers, then the current page, which
            // has no Uri because it is the page being shown.
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(breadcrumbs =>
            {
                breadcrumbs.OpenComponent<Razor.Components.Breadcrumb>(6);
                breadcrumbs.AddAttribute(7, "Uri", BaseAddressProvider.ToAbsoluteUri("Settings"));
                breadcrumbs.AddAttribute(8, "Title", "Settings");
                breadcrumbs.CloseComponent();

                breadcrumbs.OpenComponent<Razor.Components.Breadcrumb>(10);
                breadcrumbs.AddAttribute(11, "Uri", BaseAddressProvider.ToAbsoluteUri("StorageServers"));
                breadcrumbs.AddAttribute(12, "Title", "Storage Servers");
                breadcrumbs.CloseComponent();

                breadcrumbs.OpenComponent<Razor.Components.Breadcrumb>(14);
                breadcrumbs.AddAttribute(15, "Title", "Create Amazon S3 Compatible Storage Server");
                breadcrumbs.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "id", "BlazorBody");

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "style", "position: relative; width: 100%; height: 100%;");

            // The overlay sits inside the relatively positioned div and takes its visibility from
            // isSaving on every render.
            builder.OpenComponent<TelerikLoaderContainer>(24);
            builder.AddAttribute(25, "OverlayThemeColor", "light");
            builder.AddAttribute(26, "Visible", isSaving);
            builder.AddAttribute(27, "Text", (string)null);
            builder.AddAttribute(28, "Class", "initial-data-loader");
            builder.AddAttribute(29, "Template", (RenderFragment)(template =>
            {
                template.OpenComponent<TelerikLoader>(31);
                template.AddAttribute(32, "Type", LoaderType.InfiniteSpinner);
                template.AddAttribute(33, "Size", "lg");
                template.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(36, "<h2>Amazon S3 Compatible Storage Server</h2>");
            builder.AddMarkupContent(37, "<h5>Configure the Amazon S3 compatible storage server settings</h5>");

            builder.OpenComponent<TelerikForm>(38);
            // The form binds to the same model instance that the submit handler later sends.
            builder.AddAttribute(39, "Model", (object)model);
            // Inline messages are turned off, so validation errors appear only in the
            // TelerikValidationSummary below.
            builder.AddAttribute(40, "ValidationMessageType", FormValidationMessageType.None);
            builder.AddAttribute(41, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmitHandler));
            builder.AddAttribute(42, "FormValidation", (RenderFragment)(validation =>
            {
                validation.OpenComponent<FluentValidationValidator>(44);
                // A new validator instance is created on every render and combines the shared base
                // rules with the form-specific rules.
                validation.AddAttribute(45, "Validator", (IValidator)new CreateAmazonS3CompatibleStorageServerFormValidator());
                validation.CloseComponent();

                validation.OpenComponent<TelerikValidationSummary>(47);
                validation.CloseComponent();
            }));
            builder.AddAttribute(49, "FormItems", (RenderFragment)(items =>
            {
                // IsDefault and the other hand-built items pass both For and ValueExpression as
                // the same property expression, which lets the EditContext link validation state
                // to that field.
                items.OpenComponent<Razor.Components.SwitchFormItem>(51);
                items.AddAttribute(52, "Id", "IsDefault");
                items.AddAttribute(53, "Field", "IsDefault");
                items.AddAttribute(54, "For", (Expression<Func<bool>>)(() => model.IsDefault));
                items.AddAttribute(55, "Value", model.IsDefault);
                items.AddAttribute(56, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool value) => model.IsDefault = value));
                items.AddAttribute(57, "ValueExpression", (Expression<Func<bool>>)(() => model.IsDefault));
                items.CloseComponent();

                // A FormItem given only a Field lets the Telerik form generate its default editor
                // for that model property, as happens for Name, Url, AccessKeyId, BucketName and
                // the license-key flag.
                items.OpenComponent<FormItem>(59);
                items.AddAttribute(60, "Id", "Name");
                items.AddAttribute(61, "Field", "Name");
                items.CloseComponent();

                items.OpenComponent<FormItem>(63);
                items.AddAttribute(64, "Id", "Url");
                items.AddAttribute(65, "Field", "Url");
                items.CloseComponent();

                items.OpenComponent<FormItem>(67);
                items.AddAttribute(68, "Id", "AccessKeyId");
                items.AddAttribute(69, "Field", "AccessKeyId");
                items.CloseComponent();

                items.OpenComponent<Razor.Components.PasswordFormItem>(71);
                items.AddAttribute(72, "Id", "SecretAccessKey");
                items.AddAttribute(73, "Field", "SecretAccessKey");
                items.AddAttribute(74, "For", (Expression<Func<string>>)(() => model.SecretAccessKey));
                items.AddAttribute(75, "Value", model.SecretAccessKey);
                items.AddAttribute(76, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => model.SecretAccessKey = value));
                items.AddAttribute(77, "ValueExpression", (Expression<Func<string>>)(() => model.SecretAccessKey));
                items.CloseComponent();

                items.OpenComponent<FormItem>(79);
                items.AddAttribute(80, "Id", "BucketName");
                items.AddAttribute(81, "Field", "BucketName");
                items.CloseComponent();

                // The timeout editor runs from seconds up to hours with days hidden and fixed at
                // 0, limits hours to 0–23 and minutes and seconds to 0–59, and is given
                // Timeout.InfiniteTimeSpan (minus one millisecond) for its Infinite value.
                items.OpenComponent<Razor.Components.TimeSpanFormItem>(83);
                items.AddAttribute(84, "Id", "TimeoutDuration");
                items.AddAttribute(85, "SwitchId", "Timeout");
                items.AddAttribute(86, "Field", "Timeout");
                items.AddAttribute(87, "For", (Expression<Func<TimeSpan?>>)(() => model.Timeout));
                items.AddAttribute(88, "DisplaySwitch", true);
                items.AddAttribute(89, "DisplayDays", false);
                items.AddAttribute(90, "MinimumUnit", TimeUnit.Second);
                items.AddAttribute(91, "MaximumUnit", TimeUnit.Hour);
                items.AddAttribute(92, "Precision", 3);
                items.AddAttribute(93, "MinimumDays", 0);
                items.AddAttribute(94, "MaximumDays", 0);
                items.AddAttribute(95, "MinimumHours", 0);
                items.AddAttribute(96, "MaximumHours", 23);
                items.AddAttribute(97, "MinimumMinutes", 0);
                items.AddAttribute(98, "MaximumMinutes", 59);
                items.AddAttribute(99, "MinimumSeconds", 0);
                items.AddAttribute(100, "MaximumSeconds", 59);
                items.AddAttribute(101, "DisplayEmptyStringWhenZero", false);
                items.AddAttribute(102, "Infinite", Timeout.InfiniteTimeSpan);
                items.AddAttribute(103, "Value", model.Timeout);
                items.AddAttribute(104, "ValueChanged", EventCallback.Factory.Create<TimeSpan?>(this, (TimeSpan? value) => model.Timeout = value));
                items.AddAttribute(105, "ValueExpression", (Expression<Func<TimeSpan?>>)(() => model.Timeout));
                items.CloseComponent();

                items.OpenComponent<FormItem>(107);
                items.AddAttribute(108, "Id", "UserIsRequiredToEnterBackupClientLicenseKey");
                items.AddAttribute(109, "Field", "UserIsRequiredToEnterBackupClientLicenseKey");
                items.CloseComponent();

                // A plain label is needed because the editor is not wrapped in a FormItem, and its
                // for attribute matches the editor Id "TermsAndConditions".
                items.OpenElement(111, "label");
                items.AddAttribute(112, "class", "k-label k-form-label");
                items.AddAttribute(113, "style", "margin-top: 15px;");
                items.AddAttribute(114, "for", "TermsAndConditions");
                items.AddContent(115, "Terms and conditions");
                items.CloseElement();

                // The rich-text editor writes its value into model.TermsAndConditions through
                // ValueChanged.
                items.OpenComponent<TelerikEditor>(117);
                items.AddAttribute(118, "Id", "TermsAndConditions");
                items.AddAttribute(119, "Tools", Tools);
                items.AddAttribute(120, "Height", "200px");
                items.AddAttribute(121, "Value", model.TermsAndConditions);
                items.AddAttribute(122, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => model.TermsAndConditions = value));
                items.AddAttribute(123, "ValueExpression", (Expression<Func<string>>)(() => model.TermsAndConditions));
                items.CloseComponent();
            }));
            builder.AddAttribute(125, "FormButtons", (RenderFragment)(buttons =>
            {
                buttons.OpenComponent<TelerikButton>(127);
                buttons.AddAttribute(128, "Id", "AddStorageServer");
                // As a Submit button, it starts form validation, and OnValidSubmit fires only if
                // validation passes.
                buttons.AddAttribute(129, "ButtonType", ButtonType.Submit);
                buttons.AddAttribute(130, "ThemeColor", "primary");
                buttons.AddAttribute(131, "ChildContent", (RenderFragment)(content =>
                {
                    content.AddContent(132, "Add Storage Server");
                }));
                buttons.CloseComponent();
            }));
            builder.CloseComponent();

            // This closes the relatively positioned wrapper div, and the next line closes the
            // outer BlazorBody div, in the reverse of the order they were opened.
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// The validator used by this page's form. Both included validators are generic over the
        /// create request, so their rules apply directly to `model`.
        /// </summary>
        public class CreateAmazonS3CompatibleStorageServerFormValidator : AbstractValidator<CreateAmazonS3CompatibleStorageServerRequest>
        {
            public CreateAmazonS3CompatibleStorageServerFormValidator()
            {
                Include(new AmazonS3CompatibleStorageServerBaseValidator<CreateAmazonS3CompatibleStorageServerRequest>(true));

                Include(new AmazonS3CompatibleStorageServerBaseFormValidator<CreateAmazonS3CompatibleStorageServerRequest>());
            }
        }
    }
}
