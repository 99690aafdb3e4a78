/*
 * Drives the web server through its in-memory test host: SignalR hubs over long polling, the
 * OpenAPI document, static files and the MVC and Blazor pages. Every test gets its HTTP clients
 * from the WebServerFactory fixture. For the hubs, a test negotiates a connection token, opens the
 * poll, sends the JSON handshake and invocations as separator-terminated frames, then gathers
 * answers with repeated GET polls. OpenHubAsync and PollUntilAsync wrap these steps for the later
 * tests. xUnit shares one fixture instance across the class, so agents and jobs added by one test
 * stay in the database the others read.
 */
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>The SignalR management hub and the management service's agent hub, the OpenAPI document and its UI, the MVC pages.</summary>
    public class HubAndPagesTests : IClassFixture<WebServerFactory>
    {
        /// <summary>
        /// ASCII record separator (0x1E), which ends every SignalR JSON protocol message; requests
        /// append it to each frame and the collected answers are split on it.
        /// </summary>
        private const char RecordSeparator = '\u001e';
        private readonly WebServerFactory factory;

        public HubAndPagesTests(WebServerFactory factory) => this.factory = factory;

        /// <summary>
        /// The negotiate endpoint answers 401 to a request with no sign-in cookie. A signed-in
        /// browser invokes two hub methods, and their completions are matched by invocationId
        /// because they may arrive on any later poll.
        /// </summary>
        [Fact]
        public async Task HubAnswersASignedInPageAndRefusesAnAnonymousOne()
        {
            factory.AddAgent("Desktop 9");
            // negotiateVersion=1 makes the server answer with a connectionToken, which the
            // connection address then uses as its id.
            var anonymous = await factory.CreateBrowser().PostAsync("signalr/negotiate?negotiateVersion=1", new StringContent(string.Empty));
            Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);

            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            var negotiation = await (await browser.PostAsync("signalr/negotiate?negotiateVersion=1", new StringContent(string.Empty))).ReadJsonAsync();
            // Every later request names the connection by this token in the id parameter: GET
            // polls for messages and POST sends them.
            var connection = "signalr?id=" + (string)negotiation["connectionToken"];

            // Long polling (the in-memory test server has no WebSockets): the first poll opens the
            // connection; then the handshake and an invocation, whose answers come on later polls.
            Assert.Equal(string.Empty, await browser.GetStringAsync(connection));
            // Handshake frame; the server acknowledges it with an empty JSON object, which is why
            // the first split message must be {}.
            await browser.PostAsync(connection, new StringContent("{\"protocol\":\"json\",\"version\":1}" + RecordSeparator, Encoding.UTF8));
            // Type 1 is an invocation; the server answers with a type 3 completion carrying the
            // same invocationId and the method's return value in result.
            await browser.PostAsync(connection, new StringContent("{\"type\":1,\"invocationId\":\"1\",\"target\":\"GetAgentTotalsByConnectedStatus\",\"arguments\":[]}" + RecordSeparator, Encoding.UTF8));
            // The dashboard's job totals: a KendoNET.DynamicLinq request grouped by a field.
            await browser.PostAsync(connection, new StringContent("{\"type\":1,\"invocationId\":\"2\",\"target\":\"GetJobTotalsByStatus\",\"arguments\":[{\"take\":0,\"skip\":0,\"group\":[{\"field\":\"Status\",\"dir\":\"asc\"}]}]}" + RecordSeparator, Encoding.UTF8));
            var received = string.Empty;
            // Polls at most five times and stops early once completions for both ids have been
            // seen; frames can be split across polls in any way, so the text is joined before it
            // is split.
            for (var i = 0; i < 5 && !(received.Contains("\"invocationId\":\"1\"") && received.Contains("\"invocationId\":\"2\"")); i++)
            {
                received += await browser.GetStringAsync(connection);
            }

            // RemoveEmptyEntries drops the empty piece after the final separator, so messages
            // holds only whole frames.
            var messages = received.Split(RecordSeparator, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("{}", messages[0]);
            // Single throws if the completion for id 1 appears twice or not at all.
            var completion = JObject.Parse(System.Linq.Enumerable.Single(messages, x => x.Contains("\"invocationId\":\"1\"")));
            Assert.Equal(3, (int)completion["type"]);
            // The added agent has never connected, so the result must hold a Disconnected entry
            // with a total of 1.
            Assert.Contains(completion["result"], x => (string)x["status"] == "Disconnected" && (int)x["total"] == 1);
            var totals = JObject.Parse(System.Linq.Enumerable.Single(messages, x => x.Contains("\"invocationId\":\"2\"")));
            // Only the presence of the groups collection in the grouped result is checked, not its
            // contents.
            Assert.NotNull(totals["result"]["groups"]);
        }

        /// <summary>
        /// A signed-in page connects to the management hub. An anonymous client then opens the
        /// agent hub for the new agent's guid and reports AgentDisconnected, and the page must
        /// receive the resulting pushes. A client whose address is outside the safe list gets a
        /// close message instead.
        /// </summary>
        [Fact]
        public async Task AgentHubReportsReachTheSignedInPagesAndOnlySafeListedAddressesConnect()
        {
            var agentId = factory.AddAgent("Desktop 10");
            // The agent hub names the agent by its guid, read straight from the database, not by
            // the numeric id.
            var agentGuid = factory.WithDatabase(database => System.Linq.Enumerable.Single(database.agents, x => x.AgentId == agentId).AgentGuid);

            // A signed-in page with an agent grid request on the management hub.
            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            var page = await OpenHubAsync(browser, "signalr");
            await browser.PostAsync(page, new StringContent("{\"type\":1,\"invocationId\":\"1\",\"target\":\"GetAgents\",\"arguments\":[{\"take\":50,\"skip\":0}]}" + RecordSeparator, Encoding.UTF8));
            // Waiting for this completion shows the page's connection is live before the agent's
            // report is sent.
            Assert.Contains("\"invocationId\":\"1\"", await PollUntilAsync(browser, page, "\"invocationId\":\"1\""));

            // The management service's connection for the agent (anonymous, from this machine).
            var service = factory.CreateBrowser();
            // The hub path already carries agentGuid in its query, so OpenHubAsync joins the id to
            // it with & and keeps agentGuid on the negotiate request.
            var agentHub = await OpenHubAsync(service, "AgentHub?agentGuid=" + agentGuid);
            await service.PostAsync(agentHub, new StringContent("{\"type\":1,\"invocationId\":\"2\",\"target\":\"AgentDisconnected\",\"arguments\":[]}" + RecordSeparator, Encoding.UTF8));
            Assert.Contains("\"invocationId\":\"2\"", await PollUntilAsync(service, agentHub, "\"invocationId\":\"2\""));

            // Polls until the totals push appears; AgentUpdated is checked in the same collected
            // text, so it must arrive no later than that push.
            var pushed = await PollUntilAsync(browser, page, "AgentTotalsByConnectedStatusUpdated");
            Assert.Contains("\"target\":\"AgentUpdated\"", pushed);
            Assert.Contains("Desktop 10", pushed);

            // From an address outside AdminSafeList the connection is closed at once.
            var stranger = factory.CreateBrowser();
            // This header gives the client a remote address outside the safe list.
            stranger.DefaultRequestHeaders.Add("X-Test-Remote-Ip", "192.0.2.7");
            var refused = await OpenHubAsync(stranger, "AgentHub?agentGuid=" + agentGuid);
            // Type 7 is the SignalR Close message, which the server sends when it ends the
            // connection.
            var answer = await PollUntilAsync(stranger, refused, "\"type\":7");
            Assert.Contains("\"type\":7", answer);
        }

        /// <summary>
        /// Deleting a job and then its agent through the authenticated API must push JobDeleted and
        /// AgentDeleted to a page connection that was opened beforehand.
        /// </summary>
        [Fact]
        public async Task DeletingAJobOrAnAgentReachesTheSignedInPages()
        {
            var agentId = factory.AddAgent("Desktop 11");
            // The job row is inserted directly, and SaveChanges fills its generated JobId, which
            // the delete URL needs.
            var jobId = factory.WithDatabase(database =>
            {
                var job = database.job_history.Add(new Database.Model.job_history { AgentId = agentId, JobName = "Documents", Status = 1, StartDateTime = System.DateTime.UtcNow });
                database.SaveChanges();
                return job.JobId;
            });
            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            var page = await OpenHubAsync(browser, "signalr");
            // The API client authenticates separately from the browser's cookie; the page
            // connection already exists, so it can receive the pushes the deletes cause.
            var api = await factory.CreateApiClientAsync();

            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/JobHistories({jobId})")).StatusCode);
            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/Agents({agentId})")).StatusCode);
            // AgentDeleted follows the later delete, so once it appears, JobDeleted is expected to
            // be in the collected text already.
            var pushed = await PollUntilAsync(browser, page, "\"target\":\"AgentDeleted\"");
            Assert.Contains("\"target\":\"JobDeleted\"", pushed);
            Assert.Contains("\"target\":\"AgentDeleted\"", pushed);
        }

        /// <summary>Negotiates and opens a long-polling connection, sends the handshake and reads its answer; returns the connection's address.</summary>
        private static async Task<string> OpenHubAsync(HttpClient client, string hub)
        {
            // A hub address that already has a query takes further parameters after &, otherwise
            // after ?. For example, AgentHub?agentGuid=g negotiates at
            // AgentHub/negotiate?agentGuid=g&negotiateVersion=1 and connects at
            // AgentHub?agentGuid=g&id=token.
            var separator = hub.Contains('?') ? "&" : "?";
            // The hub's own query stays on the negotiate request and ends with &, so
            // negotiateVersion can follow; a hub with no query gets just ?.
            var query = hub.Contains('?') ? hub.Substring(hub.IndexOf('?')) + "&" : "?";
            var negotiation = await (await client.PostAsync(hub.Split('?')[0] + "/negotiate" + query + "negotiateVersion=1", new StringContent(string.Empty))).ReadJsonAsync();
            var connection = hub + separator + "id=" + (string)negotiation["connectionToken"];
            // The first GET opens the long-polling transport and returns an empty body.
            Assert.Equal(string.Empty, await client.GetStringAsync(connection));
            await client.PostAsync(connection, new StringContent("{\"protocol\":\"json\",\"version\":1}" + RecordSeparator, Encoding.UTF8));
            return connection;
        }

        /// <summary>
        /// Joins up to five poll bodies, stopping as soon as the text contains expected, on a poll
        /// that times out, or on any status other than 200. It returns whatever it has collected
        /// and never throws for a missing message, so callers assert on the returned text.
        /// </summary>
        private static async Task<string> PollUntilAsync(HttpClient client, string connection, string expected)
        {
            // Each poll waits at most 10 s (the server holds an empty poll for 90 s).
            var received = string.Empty;
            for (var i = 0; i < 5 && !received.Contains(expected); i++)
            {
                // A new token for each poll, disposed at the end of each pass, so one slow poll
                // cannot shorten the next.
                using var timeout = new System.Threading.CancellationTokenSource(System.TimeSpan.FromSeconds(10));
                HttpResponseMessage response;
                try
                {
                    response = await client.GetAsync(connection, timeout.Token);
                }
                catch (System.OperationCanceledException)
                {
                    // Nothing arrived in time; polling ends and the text gathered so far is
                    // returned.
                    break;
                }

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // Any status other than 200 ends polling without reading the body.
                    break;
                }

                received += await response.Content.ReadAsStringAsync();
            }

            return received;
        }

        /// <summary>
        /// The OpenAPI document, its UI and the static files are fetched without signing in; the
        /// MVC pages use the admin cookie.
        /// </summary>
        [Fact]
        public async Task OpenApiDocumentAndPagesAreServed()
        {
            var anonymous = factory.CreateBrowser();
            var document = await (await anonymous.GetAsync("swagger/v1/swagger.json")).ReadJsonAsync();
            Assert.NotNull(document["paths"]["/api/Account/Authenticate"]);
            // The OData actions are described too, with their query options.
            Assert.Contains(document["paths"]["/api/Users"]["get"]["parameters"], x => (string)x["name"] == "$filter");
            Assert.NotNull(document["paths"]["/api/Users({key})"]["patch"]);
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("swagger/index.html")).StatusCode);

            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            // Each page must answer 200; the message names the page and its status, so a failure
            // shows which page broke.
            foreach (var page in new[] { "Home/About", "Home/Help", "Home/Error?statusCode=404", "Dashboard", "Jobs", "Users", "Roles", "StorageServer", "Billing", "Invoice", "Manage", "Manage/ChangePassword", "Users/Details/1" })
            {
                var response = await browser.GetAsync(page);
                Assert.True(response.StatusCode == HttpStatusCode.OK, page + ": " + response.StatusCode);
            }

            // The Dashboard page must link the stylesheet, and the linked file must be served
            // without a sign-in.
            Assert.Contains("/css/site.css", await browser.GetStringAsync("Dashboard"));
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("css/site.css")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("js/hub.js")).StatusCode);
            // The Blazor page's framework and package files (static web assets).
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("_framework/blazor.server.js")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("_content/MudBlazor/MudBlazor.min.js")).StatusCode);
        }

        /// <summary>
        /// A signed-in browser still gets 404 for unknown paths under api/, while a path like
        /// AgentsAndGroups returns the Blazor host page, recognized by its script reference.
        /// </summary>
        [Fact]
        public async Task UnknownApiPathsAnswerNotFoundAndOtherPathsTheBlazorPage()
        {
            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            Assert.Equal(HttpStatusCode.NotFound, (await browser.GetAsync("api/NoSuchThing")).StatusCode);
            // api/Account/Authenticate takes POST only.
            Assert.Equal(HttpStatusCode.NotFound, (await browser.GetAsync("api/Account/Authenticate")).StatusCode);
            Assert.Contains("_framework/blazor.server.js", await browser.GetStringAsync("AgentsAndGroups"));
        }

        /// <summary>
        /// Each list page names the address its grid reads in a data-odata-url attribute; the test
        /// requests that address with the same cookie, and it must answer 200.
        /// </summary>
        [Fact]
        public async Task ListPagesNameCollectionsTheirSignedInCookieReads()
        {
            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            foreach (var page in new[] { "Roles", "Roles/Users/2", "Jobs", "Notifications", "Notifications/History", "Notifications/Triggers", "Settings/Application" })
            {
                // The capture drops the leading slash so the address is relative to the client's
                // base address, and HtmlDecode turns entities such as &amp; back into URL
                // characters. If a page lacks the attribute, the group is empty and the base
                // address is requested.
                var url = WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Match(await browser.GetStringAsync(page), "data-odata-url=\"/([^\"]+)\"").Groups[1].Value);
                var rows = await browser.GetAsync(url);
                Assert.True(rows.StatusCode == HttpStatusCode.OK, page + " " + url + ": " + rows.StatusCode);
                // The rows must contain the admin user name only for Roles/Users/2; for every
                // other page the expression is true.
                Assert.True(page != "Roles/Users/2" || (await rows.Content.ReadAsStringAsync()).Contains(WebServerFactory.AdminUserName), url);
            }
        }
    }
}
