/*
 * Blazor page for creating an Amazon S3 compatible device under one agent, and only users who pass
 * the "CanEditAgents" policy can reach it. On initialization it loads the agent through a
 * short-lived API client, and that agent's name is then used in the breadcrumb trail. The render
 * tree binds a Telerik form to a single view model, validates it with FluentValidation and shows a
 * loader overlay while a save runs. On a valid submit the model is sent through a new API client.
 * The returned device status decides whether the page goes back to the agent's devices tab with a
 * success flag, or shows an alert and then opens the new device's page.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor;
using Telerik.Blazor.Components;

using ManagementServer.Common;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Exceptions;
using ManagementServer.Web.Razor.Extensions;
using ManagementServer.Web.Razor.Models.Devices;

namespace ManagementServer.Web.Razor.Pages.Agents.Devices.AmazonS3Compatible
{
    /// <summary>
    /// The ":long" constraint means a URL whose agent segment is not an integer does not match this
    /// page, so AgentId always holds a parsed number.
    /// </summary>
    [Route("/Agents/{AgentId:long}/CreateAmazonS3CompatibleDevice")]
    [Authorize(Policy = "CanEditAgents")]
    public class CreateAmazonS3CompatibleDevice : ComponentBase
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so every re-render binds the form to
        /// the same instance, and the values typed in survive until they are submitted.
        /// </summary>
        private readonly CreateAmazonS3CompatibleDeviceViewModel model;
        /// <summary>
        /// Set only after the agent has loaded; if the load throws, it stays false.
        /// </summary>
        private bool isInitialDataLoadComplete;
        /// <summary>
        /// Null until the load finishes, so any render before that gets a null title for the agent
        /// breadcrumb.
        /// </summary>
        private Common.Models.Agent agent;
        /// <summary>
        /// The only input to the overlay's Visible attribute, so the spinner shows only during a
        /// save.
        /// </summary>
        private bool isSaving;

        public CreateAmazonS3CompatibleDevice()
        {
            // Pre-fills Name so the form opens with a default value instead of an empty field.
            this.model = new CreateAmazonS3CompatibleDeviceViewModel
            {
                Name = "My Amazon S3 compatible device"
            };
        }

        /// <summary>
        /// Bound from the {AgentId} route segment and used in every API call and breadcrumb URI.
        /// </summary>
        [Parameter]
        public long AgentId { get; set; }

        [Inject]
        public NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Supplied by an ancestor component, and both catch blocks hand their exceptions to it
        /// instead of rethrowing.
        /// </summary>
        [CascadingParameter]
        private IErrorHandler ErrorHandler { get; set; }

        [Inject]
        private IApiClientFactory ApiClientFactory { get; set; }

        [CascadingParameter]
        private IBaseAddressProvider BaseAddressProvider { get; set; }

        [CascadingParameter]
        private ICookieProvider CookieProvider { get; set; }

        [CascadingParameter]
        private DialogFactory Dialogs { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                if (!this.isInitialDataLoadComplete)
                {
                    // The client is disposed as soon as the single agent request completes.
                    using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                    {
                        // A null agent is turned into AgentIdNotFoundException, so an unknown id
                        // goes through the same catch and ErrorHandler path as a failed request.
                        this.agent = await apiClient.GetAgentAsync(this.AgentId) ?? throw new AgentIdNotFoundException(this.AgentId);
                    }

                    this.isInitialDataLoadComplete = true;
                    // Asks for a re-render so the breadcrumb picks up the agent's FriendlyName
                    // once it is known.
                    await this.InvokeAsync(this.StateHasChanged);
                }
            }
            catch (Exception ex)
            {
                // The error is handled here and not rethrown, so base.OnInitializedAsync still
                // runs and the page still renders without the agent.
                await ErrorHandler.ProcessErrorAsync(ex);
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// The render tree is built by hand. Sequence numbers are constants that the diffing relies
        /// on, so they must stay unique and in order within each builder, and every nested fragment
        /// starts again at 0.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", "Create Amazon S3 Compatible Device");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)this.BuildBreadcrumbs);
            builder.CloseComponent();

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "id", "BlazorBody");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "style", "position: relative; width: 100%; height: 100%;");

            // Visibility follows isSaving only, so the initial agent load does not show this
            // spinner.
            builder.OpenComponent<TelerikLoaderContainer>(8);
            builder.AddAttribute(9, "OverlayThemeColor", "light");
            builder.AddAttribute(10, "Visible", this.isSaving);
            builder.AddAttribute(11, "Text", (string)null);
            builder.AddAttribute(12, "Class", "initial-data-loader");
            builder.AddAttribute(13, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(0);
                loaderBuilder.AddAttribute(1, "Type", LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(2, "Size", "lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.AddMarkupContent(14, "<h2>Amazon S3 Compatible Device</h2>\r\n        ");
            builder.AddMarkupContent(15, "<h5>Configure the Amazon S3 compatible device settings</h5>\r\n\r\n        ");

            builder.OpenComponent<TelerikForm>(16);
            // Form items below find their fields on this model by the property names given in
            // their Field attributes.
            builder.AddAttribute(17, "Model", (object)this.model);
            // Inline messages are turned off, so validation errors appear only through the
            // DistinctValidationSummary placed in FormValidation.
            builder.AddAttribute(18, "ValidationMessageType", FormValidationMessageType.None);
            // OnValidSubmitHandler is reached only after the FluentValidation validator accepts
            // the model.
            builder.AddAttribute(19, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, this.OnValidSubmitHandler));
            builder.AddAttribute(20, "FormValidation", (RenderFragment)(validationBuilder =>
            {
                validationBuilder.OpenComponent<FluentValidationValidator>(0);
                // With assembly scanning turned off and no Validator parameter, the validator for
                // the model has to come from dependency injection.
                validationBuilder.AddAttribute(1, "DisableAssemblyScanning", true);
                validationBuilder.CloseComponent();

                validationBuilder.OpenComponent<DistinctValidationSummary>(2);
                validationBuilder.CloseComponent();
            }));
            builder.AddAttribute(21, "FormItems", (RenderFragment)this.BuildFormItems);
            builder.AddAttribute(22, "FormButtons", (RenderFragment)(buttonsBuilder =>
            {
                buttonsBuilder.OpenComponent<TelerikButton>(0);
                buttonsBuilder.AddAttribute(1, "Id", "AddDevice");
                buttonsBuilder.AddAttribute(2, "ButtonType", ButtonType.Submit);
                buttonsBuilder.AddAttribute(3, "ThemeColor", "primary");
                // A submit-type button, so clicking it starts form validation and, if that passes,
                // the valid-submit handler.
                buttonsBuilder.AddAttribute(4, "ChildContent", (RenderFragment)(contentBuilder => contentBuilder.AddContent(0, "Add Device")));
                buttonsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Crumbs lead from the agent list through the agent, its devices tab and the device-type
        /// choice, and the last crumb has no Uri because it stands for this page.
        /// </summary>
        private void BuildBreadcrumbs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Breadcrumb>(0);
            builder.AddAttribute(1, "Uri", this.BaseAddressProvider.ToAbsoluteUri("AgentsAndGroups"));
            builder.AddAttribute(2, "Title", "Agents and Groups");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumb>(3);
            builder.AddAttribute(4, "Uri", this.BaseAddressProvider.ToAbsoluteUri($"Agents/Details/{this.AgentId}"));
            // Null-conditional because this can render before the agent has loaded.
            builder.AddAttribute(5, "Title", this.agent?.FriendlyName);
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumb>(6);
            builder.AddAttribute(7, "Uri", this.BaseAddressProvider.ToAbsoluteUri($"Agents/Details/{this.AgentId}#DevicesTab"));
            builder.AddAttribute(8, "Title", "Devices");
            // "_top" makes the browser load this link in the top-level context instead of routing
            // it inside the app.
            builder.AddAttribute(9, "Target", "_top");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumb>(10);
            builder.AddAttribute(11, "Uri", this.BaseAddressProvider.ToAbsoluteUri($"Agents/{this.AgentId}/CreateDevice"));
            builder.AddAttribute(12, "Title", "Create Device");
            builder.AddAttribute(13, "Target", "_top");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumb>(14);
            builder.AddAttribute(15, "Title", "Create Amazon S3 Compatible Device");
            builder.CloseComponent();
        }

        /// <summary>
        /// Plain fields bind through their Field names, while the secret fields and the quota box
        /// wire Value, ValueChanged and ValueExpression themselves so that edits are written back
        /// into the model.
        /// </summary>
        private void BuildFormItems(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormItem>(0);
            builder.AddAttribute(1, "Id", "Name");
            builder.AddAttribute(2, "Field", "Name");
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(3);
            builder.AddAttribute(4, "Id", "URL");
            builder.AddAttribute(5, "Field", "URL");
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(6);
            builder.AddAttribute(7, "Id", "AccessKeyId");
            builder.AddAttribute(8, "Field", "AccessKeyId");
            builder.CloseComponent();

            // "For" and "ValueExpression" point at the same model property, which ties the label
            // and validation to the field that ValueChanged updates.
            builder.OpenComponent<PasswordFormItem>(9);
            builder.AddAttribute(10, "Id", "SecretAccessKey");
            builder.AddAttribute(11, "Field", "SecretAccessKey");
            builder.AddAttribute(12, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => this.model.SecretAccessKey));
            builder.AddAttribute(13, "Value", this.model.SecretAccessKey);
            builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => this.model.SecretAccessKey = value));
            builder.AddAttribute(15, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => this.model.SecretAccessKey));
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(16);
            builder.AddAttribute(17, "Id", "BucketName");
            builder.AddAttribute(18, "Field", "BucketName");
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(19);
            builder.AddAttribute(20, "Id", "UserName");
            builder.AddAttribute(21, "Field", "UserName");
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(22);
            builder.AddAttribute(23, "Id", "BackupDirectory");
            builder.AddAttribute(24, "Field", "BackupDirectory");
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(25);
            builder.AddAttribute(26, "Id", "Domain");
            builder.AddAttribute(27, "Field", "Domain");
            builder.CloseComponent();

            builder.OpenComponent<FormItem>(28);
            builder.AddAttribute(29, "Id", "MachineName");
            builder.AddAttribute(30, "Field", "MachineName");
            builder.CloseComponent();

            // The encryption key and its confirmation are bound to two separate model properties,
            // and each keeps its own typed value.
            builder.OpenComponent<PasswordFormItem>(31);
            builder.AddAttribute(32, "Id", "EncryptionKey");
            builder.AddAttribute(33, "Field", "EncryptionKey");
            builder.AddAttribute(34, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => this.model.EncryptionKey));
            builder.AddAttribute(35, "Value", this.model.EncryptionKey);
            builder.AddAttribute(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => this.model.EncryptionKey = value));
            builder.AddAttribute(37, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => this.model.EncryptionKey));
            builder.CloseComponent();

            builder.OpenComponent<PasswordFormItem>(38);
            builder.AddAttribute(39, "Id", "ConfirmEncryptionKey");
            builder.AddAttribute(40, "Field", "ConfirmEncryptionKey");
            builder.AddAttribute(41, "For", (System.Linq.Expressions.Expression<Func<string>>)(() => this.model.ConfirmEncryptionKey));
            builder.AddAttribute(42, "Value", this.model.ConfirmEncryptionKey);
            builder.AddAttribute(43, "ValueChanged", EventCallback.Factory.Create<string>(this, value => this.model.ConfirmEncryptionKey = value));
            builder.AddAttribute(44, "ValueExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => this.model.ConfirmEncryptionKey));
            builder.CloseComponent();

            // A template is used here because the quota needs a nullable numeric editor with its
            // own label, not a text field.
            builder.OpenComponent<FormItem>(45);
            builder.AddAttribute(46, "Template", (RenderFragment)(templateBuilder =>
            {
                templateBuilder.OpenComponent<Label<int?>>(0);
                templateBuilder.AddAttribute(1, "For", (System.Linq.Expressions.Expression<Func<int?>>)(() => this.model.QuotaInGigabytes));
                templateBuilder.CloseComponent();

                templateBuilder.OpenComponent<TelerikNumericTextBox<int?>>(2);
                templateBuilder.AddAttribute(3, "Id", "QuotaInGigabytes");
                templateBuilder.AddAttribute(4, "Arrows", true);
                // Min 0 and Max int.MaxValue keep the quota non-negative and within int, and a
                // null value leaves the box empty.
                templateBuilder.AddAttribute(5, "Min", (int?)0);
                templateBuilder.AddAttribute(6, "Max", (int?)int.MaxValue);
                templateBuilder.AddAttribute(7, "Class", "window-form-inline-textbox");
                templateBuilder.AddAttribute(8, "Value", this.model.QuotaInGigabytes);
                templateBuilder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => this.model.QuotaInGigabytes = value));
                templateBuilder.AddAttribute(10, "ValueExpression", (System.Linq.Expressions.Expression<Func<int?>>)(() => this.model.QuotaInGigabytes));
                templateBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// As an async void method wrapped in an EventCallback, it hands control back to the form
        /// at its first await. The framework's re-render at that point is what shows the overlay
        /// after isSaving turns true.
        /// </summary>
        private async void OnValidSubmitHandler()
        {
            try
            {
                this.isSaving = true;

                using (var apiClient = this.ApiClientFactory.CreateClient(this.BaseAddressProvider, this.CookieProvider))
                {
                    var createdDevice = await apiClient.CreateDeviceAsync(this.AgentId, null, this.model);

                    // Both a pending add and a success count as a created device, and they lead to
                    // the devices tab with a notification flag.
                    if (createdDevice.StatusType == DeviceStatusType.AddDevicePending || createdDevice.StatusType == DeviceStatusType.Success)
                    {
                        this.NavigationManager.NavigateToWithQueryString(
                            this.BaseAddressProvider.ToAbsoluteUri($"Agents/Details/{this.AgentId}#DevicesTab"),
                            new NameValueCollection
                            {
                                { "NotifyDeviceCreatedSuccessfully", "true" },
                            },
                            true);
                    }
                    else
                    {
                        // Any other status is shown in an alert first, and then the user is sent
                        // to the new device's page using the AgentDeviceId returned.
                        await this.Dialogs.AlertAsync(createdDevice.Status, createdDevice.StatusType);
                        this.NavigationManager.NavigateTo(this.BaseAddressProvider.ToBaseRelativePath($"Agents/{this.AgentId}/AmazonS3CompatibleDevice/{createdDevice.AgentDeviceId}"));
                    }
                }
            }
            catch (Exception ex)
            {
                await ErrorHandler.ProcessErrorAsync(ex);
            }
            finally
            {
                // Because the framework does not await this handler, the overlay is cleared and
                // the re-render requested here, and that happens on success, on failure and on an
                // exception.
                this.isSaving = false;
                this.StateHasChanged();
            }
        }
    }
}
