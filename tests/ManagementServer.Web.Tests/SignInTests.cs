/*
 * Drives the cookie sign-in, sign-out, return-URL and must-change-password flows through a browser
 * client. The client keeps its session across requests and does not follow redirects, so each
 * redirect is checked by its status and Location header. The last test checks the API's token
 * endpoint for both an accepted and a refused sign-in.
 */
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>The cookie sign-in page, the API token, sign-out, the must-change-password redirect.</summary>
    public class SignInTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public SignInTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task CookieSignInLandsOnTheDashboardAndSignOutEndsIt()
        {
            var browser = factory.CreateBrowser();

            // A page asked for without a session sends the browser to the sign-in page.
            var anonymous = await browser.GetAsync("Dashboard");
            Assert.Equal(HttpStatusCode.Redirect, anonymous.StatusCode);
            Assert.Contains("/Account/Login", anonymous.Headers.Location.ToString());

            // SignInAsync reads the login page for its antiforgery token and posts the form. A
            // correct password answers with a redirect to the dashboard rather than with the page
            // itself.
            var signIn = await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            Assert.Equal(HttpStatusCode.Redirect, signIn.StatusCode);
            Assert.EndsWith("/Dashboard", signIn.Headers.Location.ToString());

            var dashboard = await browser.GetAsync("Dashboard");
            Assert.Equal(HttpStatusCode.OK, dashboard.StatusCode);
            Assert.Contains("management hub", await dashboard.Content.ReadAsStringAsync());

            // The dashboard is fetched again to read the antiforgery token in its sign-out form,
            // because LogOff is a POST that requires one.
            var page = await browser.GetStringAsync("Dashboard");
            var token = System.Text.RegularExpressions.Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            var signOut = await browser.PostAsync("Account/LogOff", new System.Net.Http.FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("__RequestVerificationToken", token) }));
            Assert.Equal(HttpStatusCode.Redirect, signOut.StatusCode);
            // After sign-out, the same browser is redirected again, so the session ended rather
            // than the request only being redirected.
            Assert.Equal(HttpStatusCode.Redirect, (await browser.GetAsync("Dashboard")).StatusCode);
        }

        [Fact]
        public async Task UserWhoMustChangeThePasswordIsSentToChangeItUntilChanged()
        {
            var api = await factory.CreateApiClientAsync();
            // The user is created with RequireSetPasswordOnNextLogin set, which is the flag that
            // the redirect below depends on.
            Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"newcomer\",\"Password\":\"Newcomer-Pass1\",\"EmailAddress\":\"newcomer@example.com\",\"RoleId\":2,\"RequireSetPasswordOnNextLogin\":true}"))).StatusCode);

            var browser = factory.CreateBrowser();
            await browser.SignInAsync("newcomer", "Newcomer-Pass1");
            var redirected = await browser.GetAsync("Dashboard");
            // ReturnUrl carries the requested page, encoded as %2f, so that the change-password
            // page can send the user back to it.
            Assert.EndsWith("/Manage/ChangePassword?ReturnUrl=%2fDashboard", redirected.Headers.Location.ToString());
            // The redirect ends the request: the page's action does not run behind it.
            Assert.DoesNotContain("management hub", await redirected.Content.ReadAsStringAsync());

            // OldPassword must match the password set at creation. After the change, the dashboard
            // answers 200 instead of redirecting.
            var changed = await browser.PostFormAsync("Manage/ChangePassword", ("OldPassword", "Newcomer-Pass1"), ("NewPassword", "Newcomer-Pass2"), ("ConfirmPassword", "Newcomer-Pass2"));
            Assert.EndsWith("/Manage/ChangePasswordSuccess", changed.Headers.Location.ToString());
            Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync("Dashboard")).StatusCode);
        }

        [Fact]
        public async Task SignInWithAReturnUrlKeepsTheRequestsValueOfAQueryKeyBothHave()
        {
            var browser = factory.CreateBrowser();
            // ReturnUrl decodes to /Dashboard?page=1, and the login URL itself also carries
            // page=2. The redirect keeps the return path but takes page from the request, giving
            // /Dashboard?page=2.
            var signIn = await browser.PostFormAsync("Account/Login?ReturnUrl=%2FDashboard%3Fpage%3D1&page=2", ("UserName", WebServerFactory.AdminUserName), ("Password", WebServerFactory.AdminPassword));
            Assert.Equal(HttpStatusCode.Redirect, signIn.StatusCode);
            Assert.Equal("/Dashboard?page=2", signIn.Headers.Location.ToString());
        }

        [Fact]
        public async Task WrongPasswordStaysOnTheSignInPage()
        {
            var browser = factory.CreateBrowser();
            // A wrong password answers 200 with the sign-in page again instead of a redirect.
            var signIn = await browser.SignInAsync("admin", "not-the-password");
            Assert.Equal(HttpStatusCode.OK, signIn.StatusCode);
            Assert.Contains("Sign in", await signIn.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task AuthenticateGivesABearerTokenOrAProblem()
        {
            var api = await factory.CreateApiClientAsync();
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/Roles")).StatusCode);

            // A fresh client without a bearer token posts JSON credentials. The refusal is a 401
            // problem document, and its detail field carries the message.
            var refused = await factory.CreateBrowser().PostAsync("api/Account/Authenticate", TestHelpers.Json("{\"UserName\":\"admin\",\"Password\":\"wrong\"}"));
            Assert.Equal(HttpStatusCode.Unauthorized, refused.StatusCode);
            Assert.Equal("application/problem+json", refused.Content.Headers.ContentType.MediaType);
            Assert.Equal("The user name or password provided is incorrect.", (string)(await refused.ReadJsonAsync())["detail"]);
        }
    }
}
