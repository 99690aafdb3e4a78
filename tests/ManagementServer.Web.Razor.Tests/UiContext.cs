using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using BlazorPro.BlazorSize;
using Bunit;
using ManagementServer.EFProviders.Security;
using ManagementServer.Web.ApiClient;
using ManagementServer.Web.Providers;
using ManagementServer.Web.Razor;
using ManagementServer.Web.Razor.Abstractions;
using ManagementServer.Web.Tests;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace ManagementServer.Web.Razor.Tests
{
    /// <summary>
    /// 023's root component App as _Host.cshtml renders it, in bUnit: the services are the web server's own (Startup's, one
    /// scope per page like a circuit's), the signed-in user is the test user with the principal the sign-in gives, and the
    /// pages' API client is the generated ApiClient calling the in-memory server with that user's token.
    /// </summary>
    public sealed class UiContext : BunitContext
    {
        private readonly IServiceScope scope;

        public UiContext(WebServerFactory server, string userName = WebServerFactory.AdminUserName, string password = WebServerFactory.AdminPassword)
        {
            scope = server.Services.CreateScope();
            Services.AddFallbackServiceProvider(scope.ServiceProvider);
            // The services that call the browser take bUnit's JS runtime.
            Services.AddMudServices();
            Services.AddResizeListener();
            Services.AddSingleton<IApiClientFactory>(new TestApiClientFactory(server, userName, password));
            Services.AddSingleton(scope.ServiceProvider.GetRequiredService<IAuthorizationService>());
            Services.AddSingleton(scope.ServiceProvider.GetRequiredService<IAuthorizationPolicyProvider>());
            var authentication = scope.ServiceProvider.GetRequiredService<AuthenticationStateProvider>();
            var user = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>().FindByNameAsync(userName).Result;
            var principal = scope.ServiceProvider.GetRequiredService<IUserClaimsPrincipalFactory<ApplicationUser>>().CreateAsync(user).Result;
            ((IHostEnvironmentAuthenticationStateProvider)authentication).SetAuthenticationState(Task.FromResult(new AuthenticationState(principal)));
            Services.AddSingleton(authentication);
            JSInterop.Mode = JSRuntimeMode.Loose;
            JSInterop.Setup<string>("BlazorGuessTimeZone").SetResult("UTC");
            JSInterop.Setup<string>("BlazorDetectCulture").SetResult("en-US");
        }

        /// <summary>Opens a page by its address, as the browser does, and waits until it shows <paramref name="text"/>.</summary>
        public IRenderedComponent<App> Open(string path, string text)
        {
            Services.GetRequiredService<NavigationManager>().NavigateTo(path);
            var baseAddress = new BaseAddressProvider { BasePath = "/", BaseAddress = new Uri("http://localhost/") };
            var app = Render<App>(parameters => parameters
                .Add(x => x.BaseAddressProvider, baseAddress)
                .Add(x => x.CookieProvider, new CookieProvider()));
            WaitFor(app, text);
            return app;
        }

        /// <summary>Waits until the page shows the text; else fails with the page as it stands (its styles left out).</summary>
        public static void WaitFor(IRenderedComponent<App> app, string text) => WaitFor(app, () => app.Markup.Contains(text), text);

        public static void WaitFor(IRenderedComponent<App> app, Func<bool> condition, string what)
        {
            try
            {
                app.WaitForState(condition, TimeSpan.FromSeconds(20));
            }
            catch (Bunit.Extensions.WaitForHelpers.WaitForFailedException)
            {
                throw new Xunit.Sdk.XunitException($"Not reached: {what}. The page: " + System.Text.RegularExpressions.Regex.Replace(app.Markup, "(?s)<style.*?</style>", ""));
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            scope.Dispose();
        }

        private sealed class TestApiClientFactory : IApiClientFactory
        {
            private readonly WebServerFactory server;
            private readonly string token;

            public TestApiClientFactory(WebServerFactory server, string userName, string password)
            {
                this.server = server;
                token = server.CreateApiClientAsync(userName, password).Result.DefaultRequestHeaders.Authorization.Parameter;
            }

            public IApiClient CreateClient(IBaseAddressProvider baseAddressProvider, ICookieProvider cookieProvider)
            {
                var client = server.CreateClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                return new ApiClient.ApiClient(client);
            }
        }
    }
}
