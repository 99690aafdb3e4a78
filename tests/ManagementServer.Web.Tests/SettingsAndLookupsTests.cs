using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Jobs 12 and 13: application settings (OData and the MVC settings pages), notifications, lookups, view states.</summary>
    public class SettingsAndLookupsTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public SettingsAndLookupsTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task SettingsAreListedAndTheirPagesRender()
        {
            var api = await factory.CreateApiClientAsync();
            var settings = await (await api.GetAsync("api/ApplicationSettings?$filter=SettingName eq 'Default Group'")).ReadJsonAsync();
            Assert.Equal("1", (string)settings["value"][0]["SettingValue"]);

            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            foreach (var page in new[] { "Settings", "Settings/Agent", "Settings/Notification", "Settings/Security", "Settings/UserRegistration", "Settings/Update", "Settings/WebHook", "Settings/Database", "Settings/Logging", "Notifications", "Notifications/Triggers" })
            {
                Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync(page)).StatusCode);
            }
        }

        [Fact]
        public async Task LookupsAndViewStatesAnswer()
        {
            var api = await factory.CreateApiClientAsync();
            Assert.Equal("Sunday", (string)(await (await api.GetAsync("api/DaysOfTheWeek?$orderby=DayOfTheWeekId&$top=1")).ReadJsonAsync())["value"][0]["Name"]);
            Assert.Equal(1, (int)(await (await api.GetAsync("api/DaysOfTheMonth?$orderby=Day&$top=1")).ReadJsonAsync())["value"][0]["Day"]);
            Assert.Contains((await (await api.GetAsync("api/EmailServerTypes")).ReadJsonAsync())["value"], x => (string)x["Name"] == "Custom");
            Assert.Contains((await (await api.GetAsync("api/NotificationIntervalTypes")).ReadJsonAsync())["value"], x => (string)x["Name"] == "Daily");
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/Notifications")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/Triggers")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/Cultures?$top=1")).StatusCode);
            Assert.Contains("\"AF\"", await api.GetStringAsync("api/Countries"));
            Assert.Contains("Europe/", await api.GetStringAsync("api/TimeZones"));

            var viewState = await api.PostAsync("api/ViewStates", TestHelpers.Json("{\"Page\":\"AgentsAndGroups\",\"Component\":\"TreeList\",\"PageSize\":50}"));
            Assert.Equal(HttpStatusCode.Created, viewState.StatusCode);
            Assert.Equal(HttpStatusCode.Conflict, (await api.PostAsync("api/ViewStates", TestHelpers.Json("{\"Page\":\"AgentsAndGroups\",\"Component\":\"TreeList\",\"PageSize\":25}"))).StatusCode);
            // A page the table's CHECK does not list: the database's refusal is a problem response, not a crash.
            var refused = await api.PostAsync("api/ViewStates", TestHelpers.Json("{\"Page\":\"NoSuchPage\",\"Component\":\"Grid\",\"PageSize\":25}"));
            Assert.Equal(HttpStatusCode.Conflict, refused.StatusCode);
            Assert.Equal("application/problem+json", refused.Content.Headers.ContentType.MediaType);
        }
    }
}
