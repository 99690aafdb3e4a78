/*
 * Builds a minimal setup executable that holds a cabinet of two empty MSI databases in a named
 * resource, then drives the installers API with it. The upload is refused to an Administrator-role
 * operator and accepted from the built-in admin, and a duplicate upload is refused. The test then
 * counts the installers, links one to group 1, downloads it plain and customized, and deletes it.
 * The customized download is unpacked the same way it was packed, from resource to cabinet to MSI
 * files, so the properties the server wrote can be read back.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Vestris.ResourceLib;
using WixToolset.Dtf.WindowsInstaller;
using WixToolset.Dtf.WindowsInstaller.Linq;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>Backup client setup installers uploaded (by the built-in admin only), listed, given to a group, downloaded (as stored and customized) and deleted.</summary>
    public class InstallersTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public InstallersTests(WebServerFactory factory) => this.factory = factory;

        [Fact]
        public async Task InstallerIsUploadedGivenToAGroupDownloadedAndDeleted()
        {
            // A setup executable as 016's customization reads it, written through the same stand-ins: resource
            // RES_CAB/SETUP_BACKUP_CLIENT_1.CAB, a cabinet holding both MSI files.
            var directory = Directory.CreateTempSubdirectory().FullName;
            // The cabinet keeps these relative paths, so the same list finds the files again after
            // extraction.
            var msiFiles = new[] { Path.Combine("x64", "BackupClient64.msi"), Path.Combine("x86", "BackupClient.msi") };
            foreach (var msiFile in msiFiles)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(directory, "msi", msiFile)));
                // Create mode makes an empty database, and Commit writes it to disk so the file
                // exists for compression.
                new QDatabase(Path.Combine(directory, "msi", msiFile), DatabaseOpenMode.Create).Commit();
            }

            // The %d in the name takes the cabinet number, so the single cabinet comes out as
            // SETUP_BACKUP_CLIENT_1.CAB, the file read next.
            new CabLib.Compress().CompressFolder(Path.Combine(directory, "msi"), Path.Combine(directory, "SETUP_BACKUP_CLIENT_%d.CAB"), null, true, true, 0);
            var setupExe = Path.Combine(directory, "setup.exe");
            // A tiny body starting with MZ, the executable signature; the cabinet is attached to
            // it as a resource next.
            File.WriteAllBytes(setupExe, new byte[] { 0x4d, 0x5a, 1, 2, 3 });
            var cabinet = File.ReadAllBytes(Path.Combine(directory, "SETUP_BACKUP_CLIENT_1.CAB"));
            var update = WindowsAPI.WindowsAPI.BeginUpdateResource(setupExe, false);
            // The cabinet is stored under resource type RES_CAB with the name
            // SETUP_BACKUP_CLIENT_1.CAB; passing false to EndUpdateResource writes the change into
            // the file.
            WindowsAPI.WindowsAPI.UpdateResource(update, new ResourceId("RES_CAB").Id, new ResourceId("SETUP_BACKUP_CLIENT_1.CAB").Id, 0, cabinet, (uint)cabinet.Length);
            WindowsAPI.WindowsAPI.EndUpdateResource(update, false);
            var content = File.ReadAllBytes(setupExe);
            // Each call builds a new multipart form with the same bytes, under the field File and
            // the file name BackupSetup.exe, which the count query filters on.
            HttpContent Upload()
            {
                var form = new MultipartFormDataContent();
                form.Add(new ByteArrayContent(content), "File", "BackupSetup.exe");
                return form;
            }

            // The upload's "admin" policy: the operator (Administrator role) sets the built-in admin's password and is refused itself.
            var operatorApi = await factory.CreateApiClientAsync();
            // The operator sets the password of user 1, the built-in admin, which the admin client
            // then signs in with.
            Assert.Equal(HttpStatusCode.NoContent, (await operatorApi.PatchAsync("api/Users(1)", TestHelpers.Json("{\"Password\":\"Admin-Passw0rd2\",\"EmailAddress\":\"admin@example.com\"}"))).StatusCode);
            Assert.Equal(HttpStatusCode.Forbidden, (await operatorApi.PostAsync("api/BackupClientSetupInstallers", Upload())).StatusCode);

            var api = await factory.CreateApiClientAsync("admin", "Admin-Passw0rd2");
            var created = await api.PostAsync("api/BackupClientSetupInstallers", Upload());
            Assert.Equal(HttpStatusCode.Created, created.StatusCode);
            var id = (string)(await created.ReadJsonAsync())["BackupClientSetupInstallerId"];
            // Uploading the same file again is rejected with 400.
            Assert.Equal(HttpStatusCode.BadRequest, (await api.PostAsync("api/BackupClientSetupInstallers", Upload())).StatusCode);
            // $count=true adds @odata.count, which counts every filtered row regardless of $top.
            Assert.Equal(1, (int)(await (await api.GetAsync("api/BackupClientSetupInstallers?$filter=Name eq 'BackupSetup.exe'&$orderby=Name&$top=5&$count=true")).ReadJsonAsync())["@odata.count"]);

            // The $ref body links the installer to group 1 through the installer's entity URL.
            Assert.Equal(HttpStatusCode.NoContent, (await api.PostAsync("api/Groups(1)/BackupClientSetupInstallers/$ref", TestHelpers.Json($"{{\"@odata.id\":\"http://localhost/api/BackupClientSetupInstallers({id})\"}}"))).StatusCode);
            Assert.Contains(id, await api.GetStringAsync("api/Groups(1)/BackupClientSetupInstallers"));
            // Without query parameters, Download returns the stored bytes unchanged.
            Assert.Equal(content, await api.GetByteArrayAsync($"api/BackupClientSetupInstallers({id})/Download"));

            // Customized: both MSI files of the downloaded executable's cabinet carry the server and the group.
            File.WriteAllBytes(setupExe, await api.GetByteArrayAsync($"api/BackupClientSetupInstallers({id})/Download?ManagementServerDefaultGroupId=1&ManagementServerUrl=http://backup.example.test:4443/"));
            using (var resources = new ResourceInfo())
            {
                resources.Load(setupExe);
                // The single RES_CAB resource's data is written over the earlier cabinet file.
                File.WriteAllBytes(Path.Combine(directory, "SETUP_BACKUP_CLIENT_1.CAB"), ((GenericResource)resources["RES_CAB"].Single()).Data);
            }

            new CabLib.Extract().ExtractFile(Path.Combine(directory, "SETUP_BACKUP_CLIENT_1.CAB"), Path.Combine(directory, "customized"));
            foreach (var msiFile in msiFiles)
            {
                var properties = new QDatabase(Path.Combine(directory, "customized", msiFile), DatabaseOpenMode.ReadOnly).Properties.ToDictionary(x => x.Property, x => x.Value);
                // The URL's host and port land in separate properties, and group 1 comes out as
                // Pending in both MSI files.
                Assert.Equal(("backup.example.test", "4443", "Pending"), (properties["MANAGEMENT_SERVER_PUBLIC_SERVER_ADDRESS"], properties["MANAGEMENT_SERVER_PORT"], properties["MANAGEMENT_SERVER_AGENT_SERVICE_DEFAULT_SUBSCRIPTION_GROUP"]));
            }

            Directory.Delete(directory, true);

            Assert.Equal(HttpStatusCode.NoContent, (await api.DeleteAsync($"api/BackupClientSetupInstallers({id})")).StatusCode);
            // A count of 0 after the delete shows that no installer remains.
            Assert.Equal(0, (int)(await (await api.GetAsync("api/BackupClientSetupInstallers?$count=true")).ReadJsonAsync())["@odata.count"]);
        }
    }
}
