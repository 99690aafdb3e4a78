using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Job 11: backup client setup installers uploaded (by the built-in admin only), listed, given to a group, downloaded and deleted.</summary>
    public class InstallersTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public InstallersTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task InstallerIsUploadedGivenToAGroupDownloadedAndDeleted()
        {
            var content = new byte[] { 0x4d, 0x5a, 1, 2, 3 };
            HttpContent Upload()
            {
                var form = new MultipartFormDataContent();
                form.Add(new ByteArrayContent(content), "File", "BackupSetup.exe");
                return form;
            }

            // The upload's "admin" policy: the operator (Administrator role) sets the built-in admin's password and is refused itself.
            var operatorApi = await factory.CreateApiClientAsync();
            Assert.Equal(HttpStatusCode.NoContent, (await operatorApi.PatchAsync("api/Users(1)", TestHelpers.Json("{\"Password\":\"Admin-Passw0rd2\",\"EmailAddress\":\"admin@example.com\"}"))).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await operatorApi.PostAsync("api/BackupClientSetupInstallers", Upload())).StatusCode);

            var api = await factory.CreateApiClientAsync("admin", "Admin-Passw0rd2");
            var created = await api.PostAsync("api/BackupClientSetupInstallers", Upload());
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            var id = (string)(await created.ReadJsonAsync())["BackupClientSetupInstallerId"];
            Assert.Equal(HttpStatusCode.BadRequest, (await api.PostAsync("api/BackupClientSetupInstallers", Upload())).StatusCode);
            Assert.Equal(1, (int)(await (await api.GetAsync("api/BackupClientSetupInstallers?$filter=Name eq 'BackupSetup.exe'&$orderby=Name&$top=5&$count=true")).ReadJsonAsync())["@odata.count"]);

            Assert.Equal(HttpStatusCode.NoContent, (await api.PostAsync("api/Groups(1)/BackupClientSetupInstallers/$ref", TestHelpers.Json($"{{\"@odata.id\":\"http://localhost/api/BackupClientSetupInstallers({id})\"}}"))).StatusCode);
            Assert.Contains(id, await api.GetStringAsync("api/Groups(1)/BackupClientSetupInstallers"));
            Assert.Equal(content, await api.GetByteArrayAsync($"api/BackupClientSetupInstallers({id})/Download"));

            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/BackupClientSetupInstallers({id})")).StatusCode);
            Assert.Equal(0, (int)(await (await api.GetAsync("api/BackupClientSetupInstallers?$count=true")).ReadJsonAsync())["@odata.count"]);
        }
    }
}
