/*
 * Tests the group, agent and agents-and-groups endpoints of the shared web server through its REST
 * API, its MVC pages and, in one test, an endpoint object built by hand. No management service
 * runs, so the calls that have to reach an agent are expected to answer with the title "The
 * management service is unavailable." or, for the hand-built endpoint, to throw a
 * CommunicationException after it has assembled the device it would send. Data the API cannot
 * make, such as agents and local devices, goes straight into the database through AddAgent and raw
 * SQL.
 */
using ManagementServer.Web.ApiEndpoints.Devices.Update;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using ManagementServer.Web.Common.Models.Jobs.Settings;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNet.OData;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.ServiceModel;
using System.Threading.Tasks;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Groups (notes, users) and the agents-and-groups tree, agents' details and notes.</summary>
    public class GroupsAndAgentsTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public GroupsAndAgentsTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task GroupWithNoteAndUserIsListedInTheTreeAndDeleted()
        {
            var api = await factory.CreateApiClientAsync();
            var created = await api.PostAsync("api/Groups", TestHelpers.Json("{\"Name\":\"Branch\",\"Description\":\"branch office\"}"));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            // The new group's id is read from the body of the Created response.
            var groupId = (long)(await created.ReadJsonAsync())["GroupId"];

            Assert.Equal(HttpStatusCode.Created, (await api.PostAsync($"api/Groups({groupId})/Notes", TestHelpers.Json("{\"Note\":\"first note\"}"))).StatusCode);
            Assert.Equal("first note", (string)(await (await api.GetAsync($"api/Groups({groupId})/Notes")).ReadJsonAsync())["value"][0]["Note"]);

            // Links user 1 to the group through an OData $ref whose @odata.id names the user.
            Assert.Equal(HttpStatusCode.NoContent, (await api.PostAsync($"api/Groups({groupId})/Users/$ref", TestHelpers.Json("{\"@odata.id\":\"http://localhost/api/Users(1)\"}"))).StatusCode);
            // User 1 is the admin, so the group's first user must be named admin.
            Assert.Equal("admin", (string)(await (await api.GetAsync($"api/Groups({groupId})/Users?$select=UserName")).ReadJsonAsync())["value"][0]["UserName"]);

            // The tree is filtered to groups, and only their names are selected.
            var tree = await (await api.GetAsync("api/AgentsAndGroups?$filter=Type eq 'Group'&$select=Name")).ReadJsonAsync();
            Assert.Contains(tree["value"], x => (string)x["Name"] == "Branch");

            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/Groups({groupId})/Users(1)/$ref")).StatusCode);
            // The tree's key is a string, so the group id is quoted in the route.
            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/AgentsAndGroups('{groupId}')")).StatusCode);
            // The default group stays: refusing to delete it is a validation problem.
            Assert.Equal(HttpStatusCode.BadRequest, (await api.DeleteAsync("api/AgentsAndGroups('1')")).StatusCode);
        }

        [Fact]
        public async Task GroupIsRenamedAndDeletedThroughTheMvcPagesTheDetailsPageLeadsTo()
        {
            // A group under the default group 1, read back by its id once SaveChanges has assigned
            // it.
            var groupId = factory.WithDatabase(database => { var g = database.groups.Add(new Database.Model.group { GroupName = "Depot", ParentGroupId = 1 }); database.SaveChanges(); return g.GroupId; });
            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            // Posts the edit form's two fields with parent group 1; the delete posts reuse it with
            // no name.
            Task<HttpResponseMessage> Post(string path, string name) => browser.PostFormAsync(path, ("GroupName", name), ("ParentGroupId", "1"));

            // An empty name re-renders the form with the required-field message instead of
            // redirecting.
            Assert.Contains("The Name field is required.", await (await Post($"Groups/Edit/{groupId}", "")).Content.ReadAsStringAsync());
            // A valid rename redirects to the group's page, and the new name is in the database.
            Assert.Equal($"/Groups/{groupId}", (await Post($"Groups/Edit/{groupId}", "Main depot")).Headers.Location.OriginalString);
            Assert.Equal("Main depot", factory.WithDatabase(database => database.groups.Find(groupId).GroupName));

            // Deleting the default group re-renders the page with the refusal instead of
            // redirecting.
            Assert.Contains("The default group cannot be deleted.", await (await Post("Groups/Delete/1", null)).Content.ReadAsStringAsync());
            // Any other group is deleted and the browser is sent back to the tree.
            Assert.Equal("/AgentsAndGroups", (await Post($"Groups/Delete/{groupId}", null)).Headers.Location.OriginalString);
            Assert.Null(factory.WithDatabase(database => database.groups.Find(groupId)));
        }

        [Fact]
        public async Task AgentIsListedPatchedAndNotedWhileItsJobsWaitForTheManagementService()
        {
            // AddAgent returns the new agent's id for the routes below.
            var agentId = factory.AddAgent("Workstation 7");
            var api = await factory.CreateApiClientAsync();

            var agents = await (await api.GetAsync("api/Agents?$select=AgentId,FriendlyName&$expand=Group($select=GroupName)")).ReadJsonAsync();
            // The list expands each agent's group, and the first agent's group is named Pending.
            Assert.Equal("Pending", (string)agents["value"][0]["Group"]["GroupName"]);

            // The PATCH body holds only FriendlyName, and the next GET must show the new name.
            Assert.Equal(HttpStatusCode.NoContent, (await api.PatchAsync($"api/Agents({agentId})", TestHelpers.Json("{\"FriendlyName\":\"Workstation Seven\"}"))).StatusCode);
            Assert.Equal("Workstation Seven", (string)(await (await api.GetAsync($"api/Agents({agentId})?$select=FriendlyName")).ReadJsonAsync())["FriendlyName"]);

            Assert.Equal(HttpStatusCode.Created, (await api.PostAsync($"api/Agents({agentId})/Notes", TestHelpers.Json("{\"Note\":\"new disk\"}"))).StatusCode);

            // Jobs, devices and restore media live on the agent: with no management service the
            // answer is its "unavailable" problem, not a server error.
            foreach (var path in new[] { $"api/Agents({agentId})/Jobs", $"api/Agents({agentId})/Devices", $"api/Agents({agentId})/RestoreMedia" })
            {
                var unavailable = await api.GetAsync(path);
                Assert.Equal(HttpStatusCode.ServiceUnavailable, unavailable.StatusCode);
                Assert.Equal("The management service is unavailable.", (string)(await unavailable.ReadJsonAsync())["title"]);
            }

            // Creating a device also has to go through the management service, so it answers 503
            // too.
            var device = await api.PostAsync($"api/Agents({agentId})/Devices", TestHelpers.Json("{\"@odata.type\":\"#Devices.CreateLocalDeviceRequest\",\"Name\":\"Local backups\",\"Path\":\"D:\\\\Backups\"}"));
            Assert.Equal(HttpStatusCode.ServiceUnavailable, device.StatusCode);
            // Test credentials names its agent in the route only (the body's AgentId is not needed).
            Assert.Equal(HttpStatusCode.ServiceUnavailable, (await api.PostAsync($"api/Agents({agentId})/TestCredentials", TestHelpers.Json("{\"UserName\":\"dom\\\\user\",\"Password\":\"p\"}"))).StatusCode);

            // An agent id the tests never create answers 404.
            Assert.Equal(HttpStatusCode.NotFound, (await api.GetAsync("api/Agents(999)")).StatusCode);
        }

        [Fact]
        public void PatchOfALocalDevicesDomainHandsTheManagementServiceTheDeviceWithItsPassword()
        {
            var agentId = factory.AddAgent("Workstation 9");
            var deviceId = factory.WithDatabase(database =>
            {
                // The password is stored encrypted, as the server stores it; @p0, @p1 and @p2 take
                // the arguments in order.
                database.Database.ExecuteSqlCommand("INSERT INTO agent_local_devices (AgentId, Name, Path, UserName, Password) VALUES (@p0, 'Dev1', @p1, 'u1', @p2)",
                    agentId, @"D:\Backups", Encryption.EncryptionUtility.Encrypt("my password"));
                return database.AgentLocalDevices.Single(d => d.AgentId == agentId).AgentLocalDeviceId;
            });
            // The endpoint as the server builds it for the operator's request; the body {"Domain":"DOM1"} is this delta.
            using var scope = factory.Services.CreateScope();
            // A hand-built HttpContext with the admin's name claim goes into the scope's accessor,
            // so services resolved from that scope see the signed-in user.
            var httpContext = new DefaultHttpContext { RequestServices = scope.ServiceProvider, User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, WebServerFactory.AdminUserName) }, "Bearer")) };
            scope.ServiceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext = httpContext;
            // ActivatorUtilities takes the endpoint's constructor arguments from the same scope,
            // so it shares that scope's database context.
            var endpoint = ActivatorUtilities.CreateInstance<PatchLocalDeviceEndpoint>(scope.ServiceProvider);
            endpoint.ControllerContext = new ControllerContext { HttpContext = httpContext };
            // The delta carries only Domain, as a PATCH body of {"Domain":"DOM1"} would.
            var request = new Delta<LocalDevice>();
            request.TrySetPropertyValue(nameof(LocalDevice.Domain), "DOM1");

            // With no management service the call fails after the endpoint built the device it hands on.
            Assert.ThrowsAny<CommunicationException>(() => endpoint.Handle(deviceId, request));
            // The scope's context still tracks the device the endpoint loaded, and Local reads it
            // without a query.
            var device = scope.ServiceProvider.GetRequiredService<Database.Model.ManagementServerDatabase>().AgentLocalDevices.Local.Single();
            // Domain has the new value, the user name is kept, and the password is the plain text
            // rather than the encrypted value written above.
            Assert.Equal(("DOM1", "u1", "my password"), (device.Domain, device.UserName, device.Password));
        }

        [Fact]
        public async Task FileBackupJobIsCheckedAgainstTheAgentsDevicesThenSentToTheManagementService()
        {
            var agentId = factory.AddAgent("Workstation 8");
            // Gives the agent a local device at C:\My Backups for the job to be checked against.
            factory.WithDatabase(database => database.Database.ExecuteSqlCommand(
                "INSERT INTO agent_local_devices (AgentId, Name, Path) VALUES (@p0, 'C:', @p1)", agentId, @"C:\My Backups"));
            var api = await factory.CreateApiClientAsync();

            // Builds the job from the API's example request with no schedule.
            var job = new CreateFileBackupJobRequestExample("http://localhost", ScheduleType.None);
            job.Settings.Retention = new InfiniteRetention();
            var created = await api.PostAsync($"api/Agents({agentId})/Jobs", TestHelpers.Json(JsonConvert.SerializeObject(job)));
            // The answer carries the management service's unavailable title, so the request got
            // past its earlier checks.
            Assert.Equal("The management service is unavailable.", (string)(await created.ReadJsonAsync())["title"]);
        }
    }
}
