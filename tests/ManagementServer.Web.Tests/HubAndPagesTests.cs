using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Jobs 15 and 16: the SignalR management hub, the OpenAPI document and its UI, the MVC pages.</summary>
    public class HubAndPagesTests : IClassFixture<WebServerFactory>
    {
        private const char RecordSeparator = '\u001e';
        private readonly WebServerFactory factory;

        public HubAndPagesTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task HubAnswersASignedInPageAndRefusesAnAnonymousOne()
        {
            factory.AddAgent("Desktop 9");
            var anonymous = await factory.CreateBrowser().PostAsync("signalr/negotiate?negotiateVersion=1", new StringContent(string.Empty));
            Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);

            var browser = factory.CreateBrowser();
            await browser.SignInAsync("admin", WebServerFactory.AdminPassword);
            var negotiation = await (await browser.PostAsync("signalr/negotiate?negotiateVersion=1", new StringContent(string.Empty))).ReadJsonAsync();
            var connection = "signalr?id=" + (string)negotiation["connectionToken"];

            // Long polling (the in-memory test server has no WebSockets): the first poll opens the
            // connection; then the handshake and an invocation, whose answers come on later polls.
            Assert.Equal(string.Empty, await browser.GetStringAsync(connection));
            await browser.PostAsync(connection, new StringContent("{\"protocol\":\"json\",\"version\":1}" + RecordSeparator, Encoding.UTF8));
            await browser.PostAsync(connection, new StringContent("{\"type\":1,\"invocationId\":\"1\",\"target\":\"GetAgentTotalsByConnectedStatus\",\"arguments\":[]}" + RecordSeparator, Encoding.UTF8));
            var received = string.Empty;
            for (var i = 0; i < 5 && !received.Contains("\"invocationId\":\"1\""); i++)
            {
                received += await browser.GetStringAsync(connection);
            }

            var messages = received.Split(RecordSeparator, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("{}", messages[0]);
            var completion = JObject.Parse(System.Linq.Enumerable.Single(messages, x => x.Contains("\"invocationId\":\"1\"")));
            Assert.Equal(3, (int)completion["type"]);
            Assert.Contains(completion["result"], x => (string)x["status"] == "Disconnected" && (int)x["total"] == 1);
        }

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
            await browser.SignInAsync("admin", WebServerFactory.AdminPassword);
            foreach (var page in new[] { "Home/About", "Home/Help", "Home/Error?statusCode=404", "Dashboard", "Jobs", "Users", "Roles", "StorageServer", "Billing", "Invoice", "Manage", "Manage/ChangePassword", "Users/Details/1" })
            {
                var response = await browser.GetAsync(page);
                Assert.True(response.StatusCode == HttpStatusCode.OK, page + ": " + response.StatusCode);
            }

            Assert.Contains("/css/site.css", await browser.GetStringAsync("Dashboard"));
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("css/site.css")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await anonymous.GetAsync("js/hub.js")).StatusCode);
        }
    }
}
