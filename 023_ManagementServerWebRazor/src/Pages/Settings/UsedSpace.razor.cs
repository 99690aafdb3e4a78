/*
 * Loads one application setting, the used-space recalculation interval stored as a tick count, and
 * lets the user edit it as an on/off switch plus a day/hour/minute interval before writing it back
 * through the API. OnInitializedAsync fetches and parses the setting, builds the view model and
 * its EditContext, and only then flips the load flag that BuildRenderTree checks to swap the
 * skeleton for the form. A tick count equal to Timeout.InfiniteTimeSpan means recalculation is
 * off. The switch handler swaps the visible interval with a remembered one. OnSaveAsync validates,
 * turns the view model back into ticks and updates the same setting record.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Blazored.FluentValidation;
using Humanizer;
using Humanizer.Localisation;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Exceptions;
using ManagementServer.Web.Razor.Models.Settings;
using ManagementServer.Web.Razor.Models.Users;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Services;
using MudBlazor;
using Telerik.Blazor;
using Telerik.Blazor.Components;

using ButtonType = Telerik.Blazor.ButtonType;
namespace ManagementServer.Web.Razor.Pages.Settings
{
    /// <summary>
    /// Viewing needs the CanViewSettings policy; editing is further limited at render time by
    /// canEditSettings.
    /// </summary>
    [Authorize(Policy = "CanViewSettings")]
    [Route("/Settings/UsedSpace")]
    public class UsedSpace
        : ComponentBase
    {
        /// <summary>
        /// Set only at the end of a fully successful load, so any load error leaves the page on the
        /// skeleton placeholder.
        /// </summary>
        private bool isInitialDataLoadComplete;
        /// <summary>
        /// Drives the Enabled state of the switch, the interval editor and the Save button alike.
        /// </summary>
        private bool canEditSettings;
        private UsedSpaceSettingsViewModel viewModel;
        /// <summary>
        /// Built over viewModel once it exists; OnSaveAsync calls Validate on it, and the form
        /// binds to it.
        /// </summary>
        private EditContext editContext;
        /// <summary>
        /// Shows the loader overlay while a save is in flight.
        /// </summary>
        private bool isSaving;
        /// <summary>
        /// The fetched setting record, kept so that saving can overwrite its SettingValue and send
        /// it back under the same SettingId.
        /// </summary>
        private ApplicationSetting applicationSetting;
        /// <summary>
        /// Interval put back into the editor when the switch is turned on again; holds a default
        /// when the stored setting is off.
        /// </summary>
        private TimeSpan previousInterval;
        
        /// <summary>
        /// BaseAddressProvider and CookieProvider are passed together to every API client that this
        /// page creates.
        /// </summary>
        [CascadingParameter] private IBaseAddressProvider BaseAddressProvider { get; set; }
        [Inject] private IApiClientFactory ApiClientFactory { get; set; }
        [CascadingParameter] private Task<AuthenticationState> AuthenticationState { get; set; }
        [CascadingParameter] private IErrorHandler ErrorHandler { get; set; }
        [CascadingParameter] private NotificationService NotificationService { get; set; }
        [CascadingParameter] private ICookieProvider CookieProvider { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                var authenticationState = await AuthenticationState;
                var identity = authenticationState.User;
            
                var authenticatedUser = new AuthenticatedUser(identity);
                // Read once at load; later permission changes are not picked up until the page
                // initializes again.
                canEditSettings = authenticatedUser.CanEditSettings;

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // Single throws when the filter matches no setting or more than one; that
                    // exception goes to the catch below like any other load error.
                    this.applicationSetting = (await apiClient.GetApplicationSettingsAsync(filter: "SettingName eq 'PeriodicallyRecalculateUsedSpaceIntervalInTicks'")).Value.Single();
                }

                // An empty or non-numeric stored value cannot become ticks, so loading stops with
                // a dedicated exception instead of showing a wrong interval.
                if (!Int64.TryParse(this.applicationSetting.SettingValue, out var periodicallyRecalculateUsedSpaceIntervalInTicks))
                {
                    throw new InvalidApplicationSettingFormatException("PeriodicallyRecalculateUsedSpaceIntervalInTicks");
                }

                // Example: stored ticks equal to Timeout.InfiniteTimeSpan.Ticks (a TimeSpan of -1
                // ms) give a switch that is off; 432000000000 ticks give a switch that is on and a
                // 12-hour interval.
                this.viewModel = new UsedSpaceSettingsViewModel
                {
                    PeriodicallyRecalculateUsedSpace = periodicallyRecalculateUsedSpaceIntervalInTicks != Timeout.InfiniteTimeSpan.Ticks,
                    Interval = TimeSpan.FromTicks(periodicallyRecalculateUsedSpaceIntervalInTicks)
                };

                // Interval was just set from the parsed ticks, so Value is present here.
                this.previousInterval = this.viewModel.Interval.Value;

                // to keep clean settings data, we have to emulate previous interval with some default value
                if (!this.viewModel.PeriodicallyRecalculateUsedSpace)
                {
                    // 12 hours
                    this.previousInterval = TimeSpan.FromHours(12);
                }

                // Created after the view model is filled so validation sees the loaded values.
                this.editContext = new EditContext(this.viewModel);
            
                isInitialDataLoadComplete = true;
            }
            catch (Exception e)
            {
                // Load failures are handed to the cascaded error handler instead of escaping the
                // lifecycle method.
                await this.ErrorHandler.ProcessErrorAsync(e);
            }
            finally
            {
                // Re-renders on both success and failure, so the form or the still-pending
                // skeleton appears without waiting for the framework.
                StateHasChanged();
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Ignores its argument and reads the flag on the view model. Turning the switch on
        /// restores the remembered interval; turning it off saves the current one, so toggling off
        /// and on again brings the same interval back.
        /// </summary>
        private void OnPeriodicallyRecalculateUsedSpaceChange(object input)
        {
            if (this.viewModel.PeriodicallyRecalculateUsedSpace)
            {
                this.viewModel.Interval = this.previousInterval;
            }
            else
            {
                this.previousInterval = this.viewModel.Interval.Value;
            }
        }

        private async Task OnSaveAsync()
        {
            // Raised before validation, so the overlay covers validation and the API call alike;
            // the finally block always lowers it.
            this.isSaving = true;

            try
            {
                if (this.editContext.Validate() == false)
                {
                    // An invalid form just returns, with no API call and no notification; the
                    // finally still clears isSaving.
                    return;
                }

                // When the switch is off, the edited interval is ignored and -1 ms is stored, the
                // same value that loading reads as off.
                var interval = this.viewModel.PeriodicallyRecalculateUsedSpace ? this.viewModel.Interval.Value : Timeout.InfiniteTimeSpan;
                this.applicationSetting.SettingValue = interval.Ticks.ToString();

                using (var apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
                {
                    // Sends back the whole record fetched at load, with only SettingValue changed.
                    await apiClient.UpdateApplicationSettingAsync(this.applicationSetting.SettingId, applicationSetting: this.applicationSetting);
                }

                // Reached only if the update call did not throw; failures go to the error handler
                // with no success message.
                NotifySettingsUpdated();
            }
            catch (Exception e)
            {
                await this.ErrorHandler.ProcessErrorAsync(e);
            }
            finally
            {
                this.isSaving = false;
                StateHasChanged();
            }
        }

        /// <summary>
        /// Clears any earlier notifications first, so repeated saves show one message; it closes
        /// itself after 6000 ms.
        /// </summary>
        private void NotifySettingsUpdated()
        {
            this.NotificationService.Instance.HideAll();
            this.NotificationService.Instance.Show(new NotificationModel
            {
                Text = "Settings updated successfully.",
                ThemeColor = ThemeConstants.Notification.ThemeColor.Success,
                ShowIcon = true,
                CloseAfter = 6000
            });
        }

        /// <summary>
        /// The render tree is built by hand, so each sequence number must stay a fixed constant for
        /// diffing to keep working; new nodes need new unique numbers.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CustomPageTitle>(0);
            builder.AddAttribute(1, "Value", (object)"Used Space and Backup Client License Storage Settings");
            builder.CloseComponent();

            builder.OpenComponent<Breadcrumbs>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(breadcrumbsBuilder =>
            {
                breadcrumbsBuilder.OpenComponent<Breadcrumb>(4);
                // Links the first breadcrumb to the Settings page through the same base-address
                // provider used for API calls.
                breadcrumbsBuilder.AddAttribute(5, "Uri", (object)BaseAddressProvider.ToAbsoluteUri("Settings"));
                breadcrumbsBuilder.AddAttribute(6, "Title", (object)"Settings");
                breadcrumbsBuilder.CloseComponent();

                breadcrumbsBuilder.OpenComponent<Breadcrumb>(7);
                breadcrumbsBuilder.AddAttribute(8, "Title", (object)"Used Space");
                breadcrumbsBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "id", "BlazorBody");
            builder.AddMarkupContent(11, "<h3>Used Space and Backup Client License Storage Settings</h3>");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "style", "position: relative; width: 100%; height: 100%;");

            // The overlay is always present in the tree; only its Visible attribute follows
            // isSaving.
            builder.OpenComponent<TelerikLoaderContainer>(14);
            builder.AddAttribute(15, "OverlayThemeColor", (object)"light");
            builder.AddAttribute(16, "Visible", (object)isSaving);
            builder.AddAttribute(17, "Text", (object)null);
            builder.AddAttribute(18, "Class", (object)"initial-data-loader");
            builder.AddAttribute(19, "Template", (RenderFragment)(loaderBuilder =>
            {
                loaderBuilder.OpenComponent<TelerikLoader>(20);
                loaderBuilder.AddAttribute(21, "Type", (object)LoaderType.InfiniteSpinner);
                loaderBuilder.AddAttribute(22, "Size", (object)"lg");
                loaderBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            // Until loading completes the view model and EditContext are null, so only the
            // skeleton may be rendered here.
            if (!isInitialDataLoadComplete)
            {
                builder.OpenComponent<MudSkeleton>(23);
                builder.AddAttribute(24, "Height", (object)"120px");
                builder.AddAttribute(25, "Width", (object)"100%");
                builder.AddAttribute(26, "SkeletonType", (object)SkeletonType.Rectangle);
                builder.AddAttribute(27, "Animation", (object)Animation.Pulse);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<TelerikForm>(28);
                builder.AddAttribute(29, "EditContext", (object)editContext);
                // Inline messages are off; validation errors show only through the summary
                // component below.
                builder.AddAttribute(30, "ValidationMessageType", (object)FormValidationMessageType.None);
                builder.AddAttribute(31, "FormValidation", (RenderFragment)(validationBuilder =>
                {
                    validationBuilder.OpenComponent<FluentValidationValidator>(32);
                    // Assembly scanning is turned off for the FluentValidation validator.
                    validationBuilder.AddAttribute(33, "DisableAssemblyScanning", (object)true);
                    validationBuilder.CloseComponent();

                    validationBuilder.OpenComponent<DistinctValidationSummary>(34);
                    validationBuilder.CloseComponent();
                }));
                builder.AddAttribute(35, "FormItems", (RenderFragment)(itemsBuilder =>
                {
                    itemsBuilder.OpenComponent<SwitchFormItem>(36);
                    itemsBuilder.AddAttribute(37, "Id", (object)"PeriodicallyRecalculateUsedSpace");
                    itemsBuilder.AddAttribute(38, "Field", (object)"PeriodicallyRecalculateUsedSpace");
                    itemsBuilder.AddAttribute(39, "For", (object)(Expression<Func<bool>>)(() => viewModel.PeriodicallyRecalculateUsedSpace));
                    itemsBuilder.AddAttribute(40, "Enabled", (object)canEditSettings);
                    // Changing the switch raises both OnChange and ValueChanged; the ValueChanged
                    // lambda is what stores the new flag on the view model.
                    itemsBuilder.AddAttribute(41, "OnChange", (object)EventCallback.Factory.Create<object>(this, new Action<object>(OnPeriodicallyRecalculateUsedSpaceChange)));
                    itemsBuilder.AddAttribute(42, "Value", (object)viewModel.PeriodicallyRecalculateUsedSpace);
                    itemsBuilder.AddAttribute(43, "ValueChanged", (object)EventCallback.Factory.Create<bool>(this, new Action<bool>(value => viewModel.PeriodicallyRecalculateUsedSpace = value)));
                    itemsBuilder.AddAttribute(44, "ValueExpression", (object)(Expression<Func<bool>>)(() => viewModel.PeriodicallyRecalculateUsedSpace));
                    itemsBuilder.CloseComponent();

                    // The interval editor exists only while the switch is on, so a disabled
                    // setting shows no interval at all.
                    if (viewModel.PeriodicallyRecalculateUsedSpace)
                    {
                        itemsBuilder.OpenComponent<TimeSpanFormItem>(45);
                        itemsBuilder.AddAttribute(46, "Id", (object)"Interval");
                        itemsBuilder.AddAttribute(47, "Field", (object)"Interval");
                        itemsBuilder.AddAttribute(48, "For", (object)(Expression<Func<TimeSpan?>>)(() => viewModel.Interval));
                        itemsBuilder.AddAttribute(49, "DisplaySeconds", (object)false);
                        // Days 0 to 99, hours 0 to 23 and minutes 0 to 59, with seconds hidden and
                        // the minute as the smallest unit.
                        itemsBuilder.AddAttribute(50, "MinimumDays", (object)0);
                        itemsBuilder.AddAttribute(51, "MaximumDays", (object)99);
                        itemsBuilder.AddAttribute(52, "MinimumHours", (object)0);
                        itemsBuilder.AddAttribute(53, "MaximumHours", (object)23);
                        itemsBuilder.AddAttribute(54, "MinimumMinutes", (object)0);
                        itemsBuilder.AddAttribute(55, "MaximumMinutes", (object)59);
                        itemsBuilder.AddAttribute(56, "MinimumUnit", (object)TimeUnit.Minute);
                        itemsBuilder.AddAttribute(57, "MaximumUnit", (object)TimeUnit.Day);
                        itemsBuilder.AddAttribute(58, "DisplayEmptyStringWhenZero", (object)false);
                        itemsBuilder.AddAttribute(59, "Enabled", (object)canEditSettings);
                        itemsBuilder.AddAttribute(60, "Value", (object)viewModel.Interval);
                        itemsBuilder.AddAttribute(61, "ValueChanged", (object)EventCallback.Factory.Create<TimeSpan?>(this, new Action<TimeSpan?>(value => viewModel.Interval = value)));
                        itemsBuilder.AddAttribute(62, "ValueExpression", (object)(Expression<Func<TimeSpan?>>)(() => viewModel.Interval));
                        itemsBuilder.CloseComponent();
                    }
                }));
                builder.AddAttribute(63, "FormButtons", (RenderFragment)(buttonsBuilder =>
                {
                    buttonsBuilder.OpenComponent<TelerikButton>(64);
                    buttonsBuilder.AddAttribute(65, "Id", (object)"Save");
                    buttonsBuilder.AddAttribute(66, "ThemeColor", (object)"primary");
                    buttonsBuilder.AddAttribute(67, "ButtonType", (object)ButtonType.Submit);
                    buttonsBuilder.AddAttribute(68, "Enabled", (object)canEditSettings);
                    // Clicking Save runs OnSaveAsync, which does its own validation before calling
                    // the API.
                    buttonsBuilder.AddAttribute(69, "OnClick", (object)EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(OnSaveAsync)));
                    buttonsBuilder.AddAttribute(70, "ChildContent", (RenderFragment)(buttonContentBuilder =>
                    {
                        buttonContentBuilder.AddContent(71, "Save");
                    }));
                    buttonsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }

            // The first close ends the relative-positioned wrapper and the second ends the
            // BlazorBody div.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
