/*
 * Exercises application settings, notifications, lookup tables and view states through the OData
 * API and the signed-in MVC pages of the server that WebServerFactory runs. Each test gets an
 * admin API client from CreateApiClientAsync. Where pages are involved, it also uses a cookie
 * browser signed in as the admin. Some tests write straight to the database, through WithDatabase
 * or a raw SQLite connection, to create rows that the API must then see. xUnit gives every test in
 * the class the same factory instance, so each test picks out its rows by ids, names or filters
 * that it controls.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Application settings (OData and the MVC settings pages), notifications, lookups, view states.</summary>
    public class SettingsAndLookupsTests : IClassFixture<WebServerFactory>
    {
        /// <summary>
        /// This is the shared server fixture, which xUnit passes to the constructor because the
        /// class implements IClassFixture.
        /// </summary>
        private readonly WebServerFactory factory;

        public SettingsAndLookupsTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task SettingsAreListedAndTheirPagesRender()
        {
            var api = await factory.CreateApiClientAsync();
            // The $filter narrows the list to one setting by name, and the test reads its value
            // from the first element of the value array.
            var settings = await (await api.GetAsync("api/ApplicationSettings?$filter=SettingName eq 'Default Group'")).ReadJsonAsync();
            Assert.Equal("1", (string)settings["value"][0]["SettingValue"]);

            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            // Each listed page must answer 200 to the signed-in admin. The browser does not follow
            // redirects, so a bounce to sign-in would fail this check.
            foreach (var page in new[] { "Settings", "Settings/Agent", "Settings/Notification", "Settings/Security", "Settings/UserRegistration", "Settings/Update", "Settings/WebHook", "Settings/Database", "Settings/Logging", "Notifications", "Notifications/Triggers" })
            {
                Assert.Equal(HttpStatusCode.OK, (await browser.GetAsync(page)).StatusCode);
            }
        }

        [Fact]
        public async Task DatabaseTablePageClearsTheCacheOfTheTableItOffers()
        {
            var api = await factory.CreateApiClientAsync();
            const string query = "api/Roles?$filter=RoleId eq 4&$select=Description";
            // This read comes before the direct update. If a later read still showed the old
            // description, it would be a cached answer rather than the table's.
            await api.GetStringAsync(query);
            // The row changes behind EF (and its cache).
            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + factory.DatabaseFile))
            using (var command = new System.Data.SQLite.SQLiteCommand("update roles set Description = @description where RoleId = 4", connection))
            {
                // The new description is bound as a parameter. It is the text that the final
                // assertion looks for in the API's answer.
                command.Parameters.AddWithValue("@description", "changed behind EF");
                connection.Open();
                command.ExecuteNonQuery();
            }

            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            var page = await browser.GetStringAsync("Settings/DatabaseTable");
            // The form posts the option's value attribute, not its visible text, so the regex
            // captures the value of the option labelled roles.
            var table = Regex.Match(page, "<option value=\"([^\"]+)\">roles</option>").Groups[1].Value;
            // PostFormAsync fetches the page again for a fresh antiforgery token and then posts
            // the chosen table.
            var cleared = await browser.PostFormAsync("Settings/DatabaseTable", ("Table", table));
            Assert.Contains("The cache of the table was cleared.", await cleared.Content.ReadAsStringAsync());
            // The API shows the directly written description only after the clear, which ties the
            // page's action to the cache of that table.
            Assert.Contains("changed behind EF", await api.GetStringAsync(query));
        }

        [Fact]
        public async Task SettingIsCreatedChangedAndDeleted()
        {
            var api = await factory.CreateApiClientAsync();
            var created = await api.PostAsync("api/ApplicationSettings", TestHelpers.Json("{\"SettingName\":\"Qa Setting\",\"SettingValue\":\"one\"}"));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            // POST answers 201 with the created entity. Its SettingId keys the later PATCH, read
            // and DELETE.
            var id = (long)(await created.ReadJsonAsync())["SettingId"];
            Assert.Equal(HttpStatusCode.NoContent, (await api.PatchAsync($"api/ApplicationSettings({id})", TestHelpers.Json("{\"SettingValue\":\"two\"}"))).StatusCode);
            // The PATCH sends only SettingValue. The route by setting name then returns the bare
            // value as text, which must now be two.
            Assert.Equal("two", await api.GetStringAsync("api/ApplicationSettings/Qa Setting/Value"));
            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/ApplicationSettings({id})")).StatusCode);
            // A 404 on the key after deletion shows that the row itself is gone.
            Assert.Equal(HttpStatusCode.NotFound, (await api.GetAsync($"api/ApplicationSettings({id})")).StatusCode);
        }

        [Fact]
        public async Task CertificateErrorSettingRefusesAValueThatIsNotTrueOrFalse()
        {
            var api = await factory.CreateApiClientAsync();
            // The id is looked up by setting name because the test does not fix this setting's
            // key.
            var id = (long)(await (await api.GetAsync("api/ApplicationSettings?$filter=SettingName eq 'IgnoreSSLCertificateErrors'")).ReadJsonAsync())["value"][0]["SettingId"];
            Assert.Equal(HttpStatusCode.BadRequest, (await api.PutAsync($"api/ApplicationSettings({id})", TestHelpers.Json($"{{\"SettingId\":{id},\"SettingName\":\"IgnoreSSLCertificateErrors\",\"SettingValue\":\"yes\"}}"))).StatusCode);
            Assert.Equal(HttpStatusCode.BadRequest, (await api.PatchAsync($"api/ApplicationSettings({id})", TestHelpers.Json("{\"SettingValue\":\"yes\"}"))).StatusCode);
            // The value still reads false, which shows that neither the refused PUT nor the
            // refused PATCH wrote anything.
            Assert.Equal("false", await api.GetStringAsync("api/ApplicationSettings/IgnoreSSLCertificateErrors/Value"));
        }

        [Fact]
        public async Task CertificateErrorSettingChangedByPatchTakesEffectAtOnce()
        {
            var api = await factory.CreateApiClientAsync();
            var id = (long)(await (await api.GetAsync("api/ApplicationSettings?$filter=SettingName eq 'IgnoreSSLCertificateErrors'")).ReadJsonAsync())["value"][0]["SettingId"];
            Assert.Equal(HttpStatusCode.NoContent, (await api.PatchAsync($"api/ApplicationSettings({id})", TestHelpers.Json("{\"SettingValue\":\"true\"}"))).StatusCode);
            // Setting true must install the process-wide validation callback at once. The callback
            // is invoked with a chain error and must return true. If the callback is missing, the
            // ?. yields null, and Assert.True fails on null.
            Assert.True(System.Net.ServicePointManager.ServerCertificateValidationCallback?.Invoke(null, null, null, System.Net.Security.SslPolicyErrors.RemoteCertificateChainErrors));
            Assert.Equal(HttpStatusCode.NoContent, (await api.PatchAsync($"api/ApplicationSettings({id})", TestHelpers.Json("{\"SettingValue\":\"false\"}"))).StatusCode);
            // Setting false must remove the callback entirely rather than replace it. This also
            // returns the process to its previous state for other tests.
            Assert.Null(System.Net.ServicePointManager.ServerCertificateValidationCallback);
        }

        [Fact]
        public async Task NotificationIsQueriedAndDeleted()
        {
            var api = await factory.CreateApiClientAsync();
            // The trigger targets group 1 with no agents. Its ActionId links it to the
            // notification row written below.
            var trigger = await api.PostAsync("api/Triggers", TestHelpers.Json("{\"NotificationIntervalType\":\"Immediate\",\"RecipientTo\":\"ops@example.com\",\"Subject\":\"s\",\"Body\":\"b\",\"Agents\":[],\"Groups\":[{\"GroupId\":1}]}"));
            Assert.Equal(HttpStatusCode.Created, trigger.StatusCode);
            var actionId = (long)(await trigger.ReadJsonAsync())["ActionId"];
            Assert.Equal("Send Email", (string)(await (await api.GetAsync($"api/Triggers?$filter=ActionId eq {actionId}&$select=ActionTypeName")).ReadJsonAsync())["value"][0]["ActionTypeName"]);
            // AddAgent puts the agent in group 1 by default and returns the AgentId that the
            // database generated, which the job history row needs.
            var agentId = factory.AddAgent("Desktop 11");
            // What the scheduled task's notification pass stores for a failed job.
            factory.WithDatabase(database =>
            {
                var history = new ManagementServer.Database.Model.job_history { AgentId = agentId, JobName = "Docs", JobType = 0, Status = 3, StartDateTime = System.DateTime.UtcNow };
                database.job_history.Add(history);
                // This save must come before the notification is built, because history.JobId is
                // filled in only by the insert.
                database.SaveChanges();
                database.notifications.Add(new ManagementServer.Database.Model.notification { JobId = history.JobId, ActionId = actionId, Subject = "Job failed", RecipientTo = "ops@example.com", CreatedDate = System.DateTime.UtcNow });
                return database.SaveChanges();
            });

            // Ordering by CreatedDate descending with $top=1 picks the newest notification for the
            // trigger's recipient, which is the row just written unless a newer one exists.
            var list = await (await api.GetAsync("api/Notifications?$filter=RecipientTo eq 'ops@example.com'&$orderby=CreatedDate desc&$top=1&$count=true")).ReadJsonAsync();
            Assert.Equal("Job failed", (string)list["value"][0]["Subject"]);
            var id = (long)list["value"][0]["NotificationId"];
            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/Notifications({id})")).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, (await api.GetAsync($"api/Notifications({id})")).StatusCode);
        }

        [Fact]
        public async Task LookupsAndViewStatesAnswer()
        {
            var api = await factory.CreateApiClientAsync();
            // Ordered by key and limited to one row, the first day of the week must be Sunday and
            // the first day of the month must be 1.
            Assert.Equal("Sunday", (string)(await (await api.GetAsync("api/DaysOfTheWeek?$orderby=DayOfTheWeekId&$top=1")).ReadJsonAsync())["value"][0]["Name"]);
            Assert.Equal(1, (int)(await (await api.GetAsync("api/DaysOfTheMonth?$orderby=Day&$top=1")).ReadJsonAsync())["value"][0]["Day"]);
            // Assert.Contains with a predicate passes when any element of the value array has the
            // named entry.
            Assert.Contains((await (await api.GetAsync("api/EmailServerTypes")).ReadJsonAsync())["value"], x => (string)x["Name"] == "Custom");
            Assert.Contains((await (await api.GetAsync("api/NotificationIntervalTypes")).ReadJsonAsync())["value"], x => (string)x["Name"] == "Daily");
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/Notifications")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/Triggers")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/Cultures?$top=1")).StatusCode);
            // Countries and time zones are checked only as raw text that contains a code or a zone
            // prefix.
            Assert.Contains("\"AF\"", await api.GetStringAsync("api/Countries"));
            Assert.Contains("Europe/", await api.GetStringAsync("api/TimeZones"));

            // The first view state for a page and component pair answers 201. A second post for
            // the same pair answers 409 even though its page size differs.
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
