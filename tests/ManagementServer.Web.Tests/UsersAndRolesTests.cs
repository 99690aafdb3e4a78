/*
 * Checks the user and role endpoints and the rules they enforce. A user is created, patched and
 * queried with OData options, and a user without the right to list users gets 403. A user is saved
 * through the MVC edit form, and bad and duplicate users return validation errors. A role is
 * created, changed and deleted, and deleting the default role is refused. The tests use the admin
 * API client from the shared WebServerFactory and read rows back through WithDatabase where the
 * API does not expose what is checked.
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
    /// <summary>Users and roles through the API endpoints and OData, with the rules they rest on.</summary>
    public class UsersAndRolesTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public UsersAndRolesTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task UserIsCreatedUpdatedAndQueried()
        {
            var api = await factory.CreateApiClientAsync();

            // GroupIds [1] puts the new user in group 1, which the $expand below must report as
            // Pending.
            var created = await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"alice\",\"Password\":\"Alice-Pass1\",\"EmailAddress\":\"alice@example.com\",\"RoleId\":1,\"GroupIds\":[1]}"));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            var userId = (long)(await created.ReadJsonAsync())["UserId"];

            Assert.Equal(HttpStatusCode.NoContent, (await api.PatchAsync($"api/Users({userId})", TestHelpers.Json("{\"Description\":\"accounts\"}"))).StatusCode);

            // @odata.count must be 1, so no other user name may begin with al. $select keeps only
            // the name and the patched description.
            var query = await (await api.GetAsync("api/Users?$filter=startswith(UserName,'al')&$orderby=UserName desc&$top=5&$count=true&$select=UserName,Description")).ReadJsonAsync();
            Assert.Equal(1, (int)query["@odata.count"]);
            Assert.Equal("accounts", (string)query["value"][0]["Description"]);

            // $expand with a nested $select follows the user's Groups navigation and returns only
            // each group's name.
            var groups = await (await api.GetAsync($"api/Users({userId})?$expand=Groups($select=GroupName)&$select=UserName")).ReadJsonAsync();
            Assert.Equal("Pending", (string)groups["Groups"][0]["GroupName"]);

            // The new user (role User) signs in but may not list users: 403 as problem details.
            var alice = await factory.CreateApiClientAsync("alice", "Alice-Pass1");
            var forbidden = await alice.GetAsync("api/Users");
            Assert.Equal(HttpStatusCode.Forbidden, forbidden.StatusCode);
            Assert.Equal("application/problem+json", forbidden.Content.Headers.ContentType.MediaType);
        }

        [Fact]
        public async Task MvcEditSavesAUserWhoseCommentIsEmpty()
        {
            var api = await factory.CreateApiClientAsync();
            var created = await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"carol\",\"Password\":\"Carol-Pass1\",\"EmailAddress\":\"carol@example.com\",\"RoleId\":1}"));
            var userId = (long)(await created.ReadJsonAsync())["UserId"];

            // The edit form posted as a browser posts it (checked boxes only, the first value of each name), with the description changed.
            var browser = factory.CreateBrowser();
            await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
            var page = await browser.GetStringAsync($"Users/Edit/{userId}");
            // The regex relies on name, type and value appearing in that order in each input tag.
            // Group 1 holds any attributes before name and is used to tell whether a checkbox is
            // checked.
            var form = Regex.Matches(page, "<input ([^>]*)name=\"([^\"]+)\" type=\"(\\w+)\" value=\"([^\"]*)\"")
                .Where(m => m.Groups[3].Value != "checkbox" || m.Groups[1].Value.Contains("checked"))
                .Select(m => new KeyValuePair<string, string>(m.Groups[2].Value, m.Groups[2].Value == "Description" ? "edited" : WebUtility.HtmlDecode(m.Groups[4].Value)))
                .DistinctBy(field => field.Key);
            // The save answers with a redirect, and the row is then read straight from the
            // database to check both columns.
            Assert.Equal(HttpStatusCode.Redirect, (await browser.PostAsync($"Users/Edit/{userId}", new FormUrlEncodedContent(form))).StatusCode);

            var user = factory.WithDatabase(database => database.users.Single(x => x.UserId == userId));
            Assert.Equal("edited", user.Description);
            // The user was created without a comment, and the saved row must hold an empty string
            // there rather than null.
            Assert.Equal("", user.Comment);
        }

        [Fact]
        public async Task InvalidAndDuplicateUsersAreValidationProblems()
        {
            var api = await factory.CreateApiClientAsync();
            // The empty user name, the one-character password and the address without @ each break
            // their own rule, so all three keys appear under errors.
            var invalid = await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"\",\"Password\":\"x\",\"EmailAddress\":\"not-an-address\",\"RoleId\":1}"));
            Assert.Equal(HttpStatusCode.BadRequest, invalid.StatusCode);
            var errors = (await invalid.ReadJsonAsync())["errors"];
            Assert.NotNull(errors["UserName"]);
            Assert.NotNull(errors["Password"]);
            Assert.NotNull(errors["EmailAddress"]);

            // The name admin is already taken by the signed-in admin account, so the first
            // UserName error is the duplicate-name message.
            var duplicate = await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"admin\",\"Password\":\"Admin-Pass2\",\"EmailAddress\":\"a@example.com\",\"RoleId\":1}"));
            Assert.Equal(HttpStatusCode.BadRequest, duplicate.StatusCode);
            Assert.Equal("The username already exists.", (string)(await duplicate.ReadJsonAsync())["errors"]["UserName"][0]);
        }

        [Fact]
        public async Task RoleIsCreatedChangedAndDeletedButNotTheDefault()
        {
            var api = await factory.CreateApiClientAsync();
            // The new role gets ViewUsers, and its generated RoleId keys the later PATCH, GET and
            // DELETE.
            var created = await api.PostAsync("api/Roles", TestHelpers.Json("{\"RoleName\":\"Auditors\",\"Description\":\"read only\",\"ViewUsers\":true}"));
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            var roleId = (long)(await created.ReadJsonAsync())["RoleId"];

            var duplicate = await api.PostAsync("api/Roles", TestHelpers.Json("{\"RoleName\":\"Auditors\"}"));
            // A second role with the same name is refused with a message under RoleName. Only the
            // message is checked here, not the status.
            Assert.Equal("The role name already exists.", (string)(await duplicate.ReadJsonAsync())["errors"]["RoleName"][0]);

            Assert.Equal(HttpStatusCode.NoContent, (await api.PatchAsync($"api/Roles({roleId})", TestHelpers.Json("{\"ViewAlerts\":true}"))).StatusCode);
            // The PATCH changed ViewAlerts alone, and reading it back with $select shows the
            // change was stored.
            Assert.True((bool)(await (await api.GetAsync($"api/Roles({roleId})?$select=ViewAlerts")).ReadJsonAsync())["ViewAlerts"]);
            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/Roles({roleId})")).StatusCode);

            // The default role's id is read from the database because the test does not fix it.
            // Deleting that role must then answer 400.
            var defaultRoleId = factory.WithDatabase(database => database.roles.Single(x => x.Default).RoleId);
            var refused = await api.DeleteAsync($"api/Roles({defaultRoleId})");
            Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
        }
    }
}
