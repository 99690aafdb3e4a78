/*
 * Builds the application's root component. Before the first render, it works out the page URL and
 * sign-in state, loads the user's time zone and culture preferences through an API client, and
 * falls back to values read from the browser by JavaScript when a preference is empty. The render
 * tree nests the MudBlazor theme, the authentication state, the Telerik root and a custom error
 * boundary around the notification popup, tooltips and a chain of cascading values that ends in
 * the router. Fields set during initialization feed the cascades and the router's not-found and
 * not-authorized error views, so they are read on every render.
 */
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Razor.Components;
using ManagementServer.Web.Razor.Models;
using ManagementServer.Web.Razor.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.JSInterop;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using TimeZoneConverter;

using ErrorViewModel = ManagementServer.Web.Razor.Models.ErrorViewModel;
namespace ManagementServer.Web.Razor;

public class App : ComponentBase
{
    #region Inject properties
    [Inject]
    private IJSRuntime JSRuntime { get; set; }
    [Inject]
    public IApiClientFactory ApiClientFactory { get; set; }
    [Inject]
    public NavigationManager NavigationManager { get; set; }
    [Inject]
    private IUserTimeZoneProvider UserTimeZoneProvider { get; set; }
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }
    [Inject]
    private IWebHostEnvironment webHostEnvironment { get; set; }
    #endregion

    /// <summary>
    /// Both providers arrive as parameters. Each is handed to the API client factory during
    /// initialization and is also cascaded as a fixed value to every descendant.
    /// </summary>
    [Parameter]
    public ICookieProvider CookieProvider { get; set; }
    [Parameter]
    public IBaseAddressProvider BaseAddressProvider { get; set; }
    [Parameter]
    public string ErrorContactUrl { get; set; }
    /// <summary>
    /// Copied into both error view models so that error pages can show it.
    /// </summary>
    [Parameter]
    public string RequestId { get; set; }

    /// <summary>
    /// Assigned by the reference capture on the CustomErrorBoundary when the tree is rendered. The
    /// catch in OnInitializedAsync reports failures through it.
    /// </summary>
    private IErrorHandler errorHandler;
    /// <summary>
    /// One instance per App. Its Instance property is filled by the reference capture of the
    /// TelerikNotification, and the service is cascaded so that pages can show popups through it.
    /// </summary>
    private NotificationService NotificationService { get; set; } = new NotificationService();
    /// <summary>
    /// Built in OnInitializedAsync and passed to the router's NotFound and NotAuthorized branches.
    /// </summary>
    private ErrorViewModel pageNotFoundErrorViewModel;
    private ErrorViewModel notAuthorizedErrorViewModel;

    /// <summary>
    /// Both stay null until initialization finishes. They are cascaded without IsFixed, so
    /// descendants receive the loaded values when the component re-renders.
    /// </summary>
    private TimeZoneInfo userTimeZoneInfo;
    private CultureInfo userCultureInfo;

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // The current URI is first made relative to NavigationManager's base, and then passed
            // through the base address provider's own conversion.
            string originalUrl = BaseAddressProvider.ToBaseRelativePath(NavigationManager.ToBaseRelativePath(NavigationManager.Uri));

            AuthenticationState authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            bool isAuthenticated = authState.User.Identity.IsAuthenticated;

            pageNotFoundErrorViewModel = new ErrorViewModel
            {
                ErrorStatusCode = 404,
                RequestId = RequestId,
                OriginalURL = originalUrl
            };

            // A signed-in user who lacks access gets 403. An anonymous visitor gets 401.
            notAuthorizedErrorViewModel = new ErrorViewModel
            {
                ErrorStatusCode = isAuthenticated ? 403 : 401,
                RequestId = RequestId,
                OriginalURL =  originalUrl
            };

            // The client is disposed as soon as the preferences have been read.
            using (IApiClient apiClient = ApiClientFactory.CreateClient(BaseAddressProvider, CookieProvider))
            {
                UserPreference userPreference = await apiClient.GetUserPreferenceAsync();

                string timeZone = userPreference.TimeZone;
                if (string.IsNullOrEmpty(timeZone)) // First time login
                {
                    timeZone = await JSRuntime.InvokeAsync<string>("BlazorGuessTimeZone"); // Sets timezone TZDB format
                }

                string userCulture = userPreference.Culture;
                if (string.IsNullOrEmpty(userCulture)) // First time login
                {
                    userCulture = await JSRuntime.InvokeAsync<string>("BlazorDetectCulture"); // Gets browser culture e.g. en-US
                }

                // TZConvert accepts both IANA and Windows zone IDs. An unknown ID throws, and the
                // outer catch handles it.
                userTimeZoneInfo = TZConvert.GetTimeZoneInfo(timeZone);
                // Publishes the same zone through the injected provider for code that does not use
                // the cascade.
                UserTimeZoneProvider.UserTimeZoneInfo = userTimeZoneInfo;

                // An unrecognised culture name throws CultureNotFoundException, which reaches the
                // catch below.
                userCultureInfo = CultureInfo.GetCultureInfo(userCulture);
            }

            // Only the not-found view model gets the referrer. An empty referrer leaves it null,
            // and a non-absolute string makes the Uri constructor throw into the catch.
            string jsRefererUrl = await JSRuntime.InvokeAsync<string>("BlazorGetDocumentReferrer");
            Uri pageReferer = null;
            if (!string.IsNullOrEmpty(jsRefererUrl))
            {
                pageReferer = new Uri(jsRefererUrl);
            }
            pageNotFoundErrorViewModel.Referer = pageReferer;
        }
        catch (Exception ex)
        {
            // Any failure in the steps above is sent to the captured error boundary.
            await errorHandler.ProcessErrorAsync("Failed to initialize app.", ex);
        }
    }

    /// <summary>
    /// Sequence numbers must stay unique and constant for each builder, because Blazor uses them to
    /// diff renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudBlazor.MudThemeProvider>(0);
        builder.CloseComponent();

        builder.OpenComponent<CascadingAuthenticationState>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(authBuilder =>
        {
            authBuilder.OpenComponent<TelerikRootComponent>(5);
            authBuilder.AddAttribute(6, "IconType", IconType.Svg);
            authBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(rootBuilder =>
            {
                rootBuilder.OpenComponent<CustomErrorBoundary>(9);
                rootBuilder.AddAttribute(10, "ContactUrl", ErrorContactUrl);
                // Detailed error output is enabled only when the host runs in the Development
                // environment.
                rootBuilder.AddAttribute(11, "DetailedErrors", webHostEnvironment.IsDevelopment());
                rootBuilder.AddAttribute(12, "ChildContent", (RenderFragment)BuildErrorBoundaryContent);
                // Gives OnInitializedAsync an error handler.
                rootBuilder.AddComponentReferenceCapture(74, component => errorHandler = (CustomErrorBoundary)component);
                rootBuilder.CloseComponent();
            }));
            authBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildErrorBoundaryContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TelerikNotification>(14);
        builder.AddAttribute(15, "HorizontalPosition", NotificationHorizontalPosition.Right);
        builder.AddAttribute(16, "VerticalPosition", NotificationVerticalPosition.Top);
        builder.AddAttribute(17, "Class", "notification");
        // Connects the rendered popup to the shared NotificationService so that pages calling Show
        // reach it.
        builder.AddComponentReferenceCapture(18, component => NotificationService.Instance = (TelerikNotification)component);
        builder.CloseComponent();

        builder.OpenComponent<TelerikTooltip>(20);
        builder.AddAttribute(21, "TargetSelector", ".tooltip-target");
        builder.CloseComponent();

        builder.OpenComponent<CascadingValue<NotificationService>>(23);
        builder.AddAttribute(24, "Value", NotificationService);
        // IsFixed tells Blazor the value never changes, so subscribers are not tracked. The two
        // providers below are marked the same way.
        builder.AddAttribute(25, "IsFixed", true);
        builder.AddAttribute(26, "ChildContent", (RenderFragment)(notificationBuilder =>
        {
            notificationBuilder.OpenComponent<CascadingValue<IBaseAddressProvider>>(28);
            notificationBuilder.AddAttribute(29, "Value", BaseAddressProvider);
            notificationBuilder.AddAttribute(30, "IsFixed", true);
            notificationBuilder.AddAttribute(31, "ChildContent", (RenderFragment)(addressBuilder =>
            {
                addressBuilder.OpenComponent<CascadingValue<ICookieProvider>>(33);
                addressBuilder.AddAttribute(34, "Value", CookieProvider);
                addressBuilder.AddAttribute(35, "IsFixed", true);
                addressBuilder.AddAttribute(36, "ChildContent", (RenderFragment)(cookieBuilder =>
                {
                    cookieBuilder.OpenComponent<CascadingValue<CultureInfo>>(38);
                    // Not fixed, because this value is replaced after initialization.
                    cookieBuilder.AddAttribute(39, "Value", userCultureInfo);
                    cookieBuilder.AddAttribute(40, "ChildContent", (RenderFragment)(cultureBuilder =>
                    {
                        cultureBuilder.OpenComponent<CascadingValue<TimeZoneInfo>>(42);
                        cultureBuilder.AddAttribute(43, "Value", userTimeZoneInfo);
                        cultureBuilder.AddAttribute(44, "ChildContent", (RenderFragment)BuildRouter);
                        cultureBuilder.CloseComponent();
                    }));
                    cookieBuilder.CloseComponent();
                }));
                addressBuilder.CloseComponent();
            }));
            notificationBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildRouter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(46);
        // The router finds routable components by scanning this assembly.
        builder.AddAttribute(47, "AppAssembly", typeof(App).Assembly);
        builder.AddAttribute(48, "Found", (RenderFragment<RouteData>)(routeData => foundBuilder =>
        {
            foundBuilder.OpenComponent<AuthorizeRouteView>(50);
            foundBuilder.AddAttribute(51, "RouteData", routeData);
            // Shown when authorization for a matched route fails. It uses the 401 or 403 model
            // built during initialization.
            foundBuilder.AddAttribute(52, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorizedBuilder =>
            {
                notAuthorizedBuilder.OpenComponent<CustomError>(54);
                notAuthorizedBuilder.AddAttribute(55, "BaseAddressProvider", BaseAddressProvider);
                notAuthorizedBuilder.AddAttribute(56, "ErrorViewModel", notAuthorizedErrorViewModel);
                notAuthorizedBuilder.CloseComponent();
            }));
            foundBuilder.CloseComponent();
        }));
        // Used for URLs with no matching route. It sets the page title and shows the 404 model.
        builder.AddAttribute(59, "NotFound", (RenderFragment)(notFoundBuilder =>
        {
            notFoundBuilder.OpenComponent<CustomPageTitle>(61);
            notFoundBuilder.AddAttribute(62, "Value", "Page not found");
            notFoundBuilder.CloseComponent();

            notFoundBuilder.OpenComponent<CustomError>(64);
            notFoundBuilder.AddAttribute(65, "BaseAddressProvider", BaseAddressProvider);
            notFoundBuilder.AddAttribute(66, "ErrorViewModel", pageNotFoundErrorViewModel);
            notFoundBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
