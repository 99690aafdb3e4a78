/*
 * Exercises the MVC pages for the backup-server kind of storage server and cloud storage account
 * against a separate process that BackupServerStandIn starts: the built BackupServer.dll under
 * dotnet, on a free port, with an API key, two storage paths and backup port 2000. Each test
 * starts its own process, signs a browser client in, posts forms as the pages would, then checks
 * redirects, the database, the rendered HTML or the process's own records through
 * BackupServerClient. The finally blocks kill the process whether the assertions pass or not.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ManagementServer.Common;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>
    /// The MVC pages the Blazor /StorageServers and /CloudStorageAccounts pages lead to for the company's own backup
    /// server (the backup-server stand-in, started as its own process with its ini file's backup port).
    /// </summary>
    internal static class BackupServerStandIn
    {
        /// <summary>
        /// The key the process is started with; the wizard, the API request and the client all send
        /// this same value.
        /// </summary>
        public const string ApiKey = "KEY123";

        /// <summary>
        /// The DLL is taken from the repository's build output for the current configuration and
        /// net10.0, so it has to be built before these tests run; the first storage path is what
        /// the wizard later offers as primary.
        /// </summary>
        public static Process Start(int port) => TestHelpers.StartProcess("dotnet", port,
            Path.Combine(TestHelpers.RepositoryRoot, "stubs", "BackupServer", "bin", TestHelpers.Configuration, "net10.0", "BackupServer.dll"),
            "--urls", $"http://127.0.0.1:{port}", "--apikey", ApiKey, "--storage", "/srv/backup/storage1;/srv/backup/storage2", "--backup-port", "2000");
    }

    public class BackupServerStorageServerTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public BackupServerStorageServerTests(WebServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task StorageServerIsCreatedThroughTheWizardAndEdited()
        {
            var port = TestHelpers.FreePort();
            // The using disposes the Process object, while the finally block stops the process
            // itself.
            using var backupServer = BackupServerStandIn.Start(port);
            try
            {
                var browser = factory.CreateBrowser();
                await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);

                // Step 1 reaches the backup server: step 2 shows the port of its ini file, step 5 its first storage.
                var step2 = await browser.PostFormAsync("StorageServers/Create", ("Url", $"http://127.0.0.1:{port}"), ("ApiKey", BackupServerStandIn.ApiKey), ("CurrentStepIndex", "0"), ("nextButton", "Next"));
                var page = await step2.Content.ReadAsStringAsync();
                // The backup port passed on the command line, 2000, comes back prefilled in the
                // form.
                Assert.Contains("name=\"ServerPort\" type=\"number\" value=\"2000\"", page);
                Assert.Contains("name=\"PrimaryStoragePath\" type=\"hidden\" value=\"/srv/backup/storage1\"", page);

                // Posting step index 5 with saveButton saves the whole wizard in one request, here
                // with the second storage path as primary.
                var saved = await browser.PostFormAsync("StorageServers/Create", ("Url", $"http://127.0.0.1:{port}"), ("ApiKey", BackupServerStandIn.ApiKey), ("ServerAddress", "127.0.0.1"), ("ServerPort", "2000"),
                    ("PrimaryStoragePath", "/srv/backup/storage2"), ("RestrictBackupsToPrimaryStorage", "false"), ("QuotaSetting", "Group"), ("RestoreWindowType", "Weeks"), ("CurrentStepIndex", "5"), ("saveButton", "Save"));
                // A successful save redirects to the list with IsSaved=True.
                Assert.Equal("/StorageServers?IsSaved=True", saved.Headers.Location.OriginalString);
                // Single expects exactly one storage server row in the database.
                var server = factory.WithDatabase(database => database.storage_servers.Single());
                // RestrictBackupsToPrimaryStorage false is saved as MultipleStorageEnabled true,
                // and the quota and restore window types come through as posted.
                Assert.Equal((true, QuotaSetting.Group, RestoreWindowType.Weeks), (server.MultipleStorageEnabled, server.QuotaSetting, server.PreviousRestoreWindowType));
                // The details page shows the primary path that was saved.
                Assert.Contains("/srv/backup/storage2", await browser.GetStringAsync($"StorageServers/Details/{server.StorageServerId}"));

                // The edit posts the same fields, but restricts backups to the primary storage and
                // switches the restore window to days.
                await browser.PostFormAsync($"StorageServers/Edit/{server.StorageServerId}", ("Url", $"http://127.0.0.1:{port}"), ("ApiKey", BackupServerStandIn.ApiKey), ("ServerAddress", "127.0.0.1"), ("ServerPort", "2000"),
                    ("PrimaryStoragePath", "/srv/backup/storage2"), ("RestrictBackupsToPrimaryStorage", "true"), ("RestoreWindowType", "Days"), ("CurrentStepIndex", "5"), ("saveButton", "Save"));
                server = factory.WithDatabase(database => database.storage_servers.Single());
                // Restricting backups turns MultipleStorageEnabled off: the saved flag is the
                // inverse of the posted one.
                Assert.Equal((false, RestoreWindowType.Days), (server.MultipleStorageEnabled, server.PreviousRestoreWindowType));
            }
            finally
            {
                // Runs even when an assertion fails, so the process does not outlive the test.
                backupServer.Kill();
            }
        }
    }

    public class BackupServerCloudStorageAccountTests : IClassFixture<WebServerFactory>
    {
        private readonly WebServerFactory factory;

        public BackupServerCloudStorageAccountTests(WebServerFactory factory)
        {
            this.factory = factory;
        }

        [Fact]
        public async Task CloudStorageAccountIsCreatedShownWithItsComputersAndDeleted()
        {
            var port = TestHelpers.FreePort();
            using var backupServer = BackupServerStandIn.Start(port);
            try
            {
                var api = await factory.CreateApiClientAsync();
                // Creates the storage server through the API with a three-week restore window,
                // which the account's details page later shows as "3 weeks".
                Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("api/StorageServers", TestHelpers.Json($"{{\"@odata.type\":\"#StorageServer.CreateObnoLorStorageServerRequest\",\"Url\":\"http://127.0.0.1:{port}\",\"ApiKey\":\"{BackupServerStandIn.ApiKey}\",\"ServerAddress\":\"127.0.0.1\",\"ServerPort\":2000,\"Enabled\":true,\"Group\":\"Everyone\",\"PrimaryStoragePath\":\"/srv/backup/storage1\",\"NearQuotaPercent\":90,\"OverQuotaPercent\":110,\"GroupNearQuotaPercent\":90,\"GroupOverQuotaPercent\":110,\"TermsAndConditions\":\"terms\",\"RestoreWindowLength\":3,\"RestoreWindowType\":\"Weeks\"}}"))).StatusCode);
                var browser = factory.CreateBrowser();
                await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);

                // Creating the account answers with a redirect whose last path segment is the new
                // account's id.
                var created = await browser.PostFormAsync("CloudStorageAccounts/Create", ("Username", "alice"), ("Password", "Alice-Pass1"), ("ConfirmPassword", "Alice-Pass1"));
                // The id is taken from the Location first so the whole path can then be checked
                // against it.
                var id = created.Headers.Location.OriginalString.Split('/').Last();
                Assert.Equal($"/CloudStorageAccounts/Created/{id}", created.Headers.Location.OriginalString);

                // The account is a user of the backup server; a computer backing up into it is listed with the account.
                var backupServerClient = new ManagementServer.BackupServerClient.BackupServerClient($"http://127.0.0.1:{port}", BackupServerStandIn.ApiKey);
                // The account exists on the backup server as a user with the same name.
                var user = backupServerClient.GetUser("alice");
                // A computer row is added for that user; SaveChanges sends it to the backup
                // server.
                backupServerClient.AddToApfComputerAccounts(new ManagementServer.BackupServerClient.WebApplication.Models.ApfComputerAccount { UserId = user.UserId, ComputerName = "LAPTOP-ALICE" });
                backupServerClient.SaveChanges();
                Assert.Contains("3 weeks", await browser.GetStringAsync($"CloudStorageAccounts/Details/{id}"));
                // The OData route expands the account's computers, which have to include the one
                // just added.
                Assert.Contains("LAPTOP-ALICE", await browser.GetStringAsync($"api/CloudStorageAccounts({id})/CloudStorageAccount.ObnoLorCloudStorageAccount?$expand=Computers"));

                // The operator (EditStorageServers) deletes the computer through its account's owner.
                var computerId = backupServerClient.GetComputerAccounts(user.UserId).Single().ComputerAccId;
                // The delete page's GET shows the computer before anything is removed.
                Assert.Contains("LAPTOP-ALICE", await browser.GetStringAsync($"CloudStorageAccountComputers/Delete/{computerId}"));
                // Posting the delete redirects, and the backup server then lists no computers for
                // the user.
                Assert.Equal(HttpStatusCode.Redirect, (await browser.PostFormAsync($"CloudStorageAccountComputers/Delete/{computerId}")).StatusCode);
                Assert.Empty(backupServerClient.GetComputerAccounts(user.UserId));

                Assert.Equal(HttpStatusCode.Redirect, (await browser.PostFormAsync($"CloudStorageAccounts/Delete/{id}")).StatusCode);
                // The backup server's user is still found after the account is deleted, now with
                // the status "DELETED".
                Assert.Equal("DELETED", backupServerClient.GetUser("alice").AccountStatus);
            }
            finally
            {
                backupServer.Kill();
            }
        }
    }
}
