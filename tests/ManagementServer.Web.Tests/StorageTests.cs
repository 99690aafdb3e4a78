/*
 * Starts a moto_server S3 emulator on a free port for each test and kills it in Dispose, because
 * xUnit builds a new instance of the class for every test. The Amazon S3 client creates the
 * buckets and objects that the management API then reads. The tests register S3-compatible storage
 * servers and cloud storage accounts, recalculate used space, and check OData type-cast filters
 * and routes. One test launches the separately built BackupServer program to register an ObnoLor
 * storage server, edit one of its groups and export the groups as CSV and PDF.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Amazon.S3;
using Amazon.S3.Model;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>
    /// An S3-compatible storage server (moto_server, Python moto) with a cloud
    /// storage account whose used space is recalculated; an ObnoLor storage server (the
    /// backup-server stand-in) with its groups updated and exported as CSV and PDF; the installers' list.
    /// </summary>
    public class StorageTests : IClassFixture<WebServerFactory>, IDisposable
    {
        /// <summary>
        /// The same key pair goes to both the SDK client and the storage server requests, so the
        /// registered server addresses the buckets that the test created.
        /// </summary>
        private const string AccessKey = "AKIATEST";
        private const string SecretKey = "secretsecretsecret";
        private readonly WebServerFactory factory;
        /// <summary>
        /// This port is used both for moto's -p argument and in every URL that the test sends to
        /// moto.
        /// </summary>
        private readonly int s3Port = TestHelpers.FreePort();
        private readonly Process moto;

        public StorageTests(WebServerFactory factory)
        {
            this.factory = factory;
            // StartProcess returns only once the port accepts connections, so the constructor
            // blocks until moto listens or throws after its retries.
            moto = TestHelpers.StartProcess("moto_server", s3Port, "-H", "127.0.0.1", "-p", s3Port.ToString());
        }

        public void Dispose()
        {
            // Each test has its own instance and therefore its own moto process, which is killed
            // here and its handle released.
            moto.Kill();
            moto.Dispose();
        }

        [Fact]
        public async Task CloudStorageAccountOnAnS3ServerHasItsUsedSpaceRecalculated()
        {
            using (var s3 = new AmazonS3Client(AccessKey, SecretKey, new AmazonS3Config { ServiceURL = $"http://127.0.0.1:{s3Port}", ForcePathStyle = true }))
            {
                await s3.PutBucketAsync("backups");
                // One 4096-byte object is stored under a key containing carol and laptop, the user
                // name and backup directory used below. Both the server's total and the account's
                // usage are therefore expected to be 4096.
                await s3.PutObjectAsync(new PutObjectRequest { BucketName = "backups", Key = "Appl carol/laptop/file.bin", ContentBody = new string('x', 4096) });
            }

            var api = await factory.CreateApiClientAsync();
            Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"carol\",\"Password\":\"Carol-Pass1\",\"EmailAddress\":\"carol@example.com\",\"RoleId\":1}"))).StatusCode);

            // The @odata.type annotation selects which derived create request the body binds to.
            // IsDefault marks this server as the default.
            var server = await api.PostAsync("api/StorageServers", TestHelpers.Json($"{{\"@odata.type\":\"#StorageServer.CreateAmazonS3CompatibleStorageServerRequest\",\"Name\":\"Moto\",\"Url\":\"http://127.0.0.1:{s3Port}\",\"AccessKeyId\":\"{AccessKey}\",\"SecretAccessKey\":\"{SecretKey}\",\"BucketName\":\"backups\",\"IsDefault\":true}}"));
            Assert.Equal(HttpStatusCode.Created, server.StatusCode);
            var serverJson = await server.ReadJsonAsync();
            // UsedBytes is already 4096 in the create response, so the server's usage is measured
            // when the server is registered.
            Assert.Equal(4096, (long)serverJson["UsedBytes"]);
            var serverId = (long)serverJson["StorageServerId"];

            var account = await api.PostAsync("api/CloudStorageAccounts", TestHelpers.Json($"{{\"@odata.type\":\"#CloudStorageAccount.CreateAmazonS3CompatibleCloudStorageAccountRequest\",\"StorageServerId\":{serverId},\"UserName\":\"carol\",\"BackupDirectory\":\"laptop\",\"QuotaInGigabytes\":5}}"));
            Assert.Equal(HttpStatusCode.Created, account.StatusCode);

            // RecalculateUsedSpace takes an empty JSON body and answers 204. The account's usage
            // is then read back with $select.
            Assert.Equal(HttpStatusCode.NoContent, (await api.PostAsync("api/CloudStorageAccounts/RecalculateUsedSpace", TestHelpers.Json("{}"))).StatusCode);
            var accounts = await (await api.GetAsync("api/CloudStorageAccounts?$select=UserName,UsedBytes,QuotaStatus")).ReadJsonAsync();
            Assert.Equal(4096, (long)accounts["value"][0]["UsedBytes"]);
            // 4096 bytes against a 5 gigabyte quota gives BelowQuota.
            Assert.Equal("BelowQuota", (string)accounts["value"][0]["QuotaStatus"]);

            // The type-cast segment addresses the server as the S3-compatible type, so that its
            // CloudStorageAccounts navigation can be followed.
            var ofServer = await (await api.GetAsync($"api/StorageServers/StorageServer.AmazonS3CompatibleStorageServer({serverId})/CloudStorageAccounts")).ReadJsonAsync();
            Assert.Equal("carol", (string)ofServer["value"][0]["UserName"]);

            Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/BackupClientSetupInstallers")).StatusCode);
        }

        [Fact]
        public async Task TheCloudStorageAccountsPagesFilterOnEnabledObnoLorServersKeepsAnS3Server()
        {
            using (var s3 = new AmazonS3Client(AccessKey, SecretKey, new AmazonS3Config { ServiceURL = $"http://127.0.0.1:{s3Port}", ForcePathStyle = true }))
            {
                await s3.PutBucketAsync("offsite");
            }

            var api = await factory.CreateApiClientAsync();
            Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("api/StorageServers", TestHelpers.Json($"{{\"@odata.type\":\"#StorageServer.CreateAmazonS3CompatibleStorageServerRequest\",\"Name\":\"Offsite\",\"Url\":\"http://127.0.0.1:{s3Port}\",\"AccessKeyId\":\"{AccessKey}\",\"SecretAccessKey\":\"{SecretKey}\",\"BucketName\":\"offsite\"}}"))).StatusCode);

            // An S3 server's ObnoLor-cast Enabled is null, and null ne false holds.
            var servers = await (await api.GetAsync("api/StorageServers?$filter=StorageServer.ObnoLorStorageServer/Enabled ne false")).ReadJsonAsync();
            Assert.Contains(servers["value"], x => (string)x["Name"] == "Offsite");
        }

        [Fact]
        public async Task AUserOfTheDefaultRoleGetsTheS3ServersTheCreatePageAsksFor()
        {
            var api = await factory.CreateApiClientAsync();
            Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"dora\",\"Password\":\"Dora-Pass1\",\"EmailAddress\":\"dora@example.com\",\"RoleId\":1}"))).StatusCode);
            // A second API client signs in as the new user, so the request below runs with that
            // user's rights rather than the admin's.
            var user = await factory.CreateApiClientAsync("dora", "Dora-Pass1");
            // The request carries the same include option that the create page sends. Only the 200
            // status is checked, not the rows.
            Assert.Equal(HttpStatusCode.OK, (await user.GetAsync("api/StorageServers/StorageServer.AmazonS3CompatibleStorageServer?includeDefaultStorageServerWithLimitedFieldsEvenIfNotAccessible=true&$select=StorageServerId")).StatusCode);
        }

        [Fact]
        public async Task ObnoLorStorageServerGroupsAreUpdatedAndExportedAsCsvAndPdf()
        {
            var port = TestHelpers.FreePort();
            // The BackupServer dll is taken from the repository's stubs folder, in the output
            // directory for the build configuration that the tests themselves run under.
            var standIn = Path.Combine(TestHelpers.RepositoryRoot, "stubs", "BackupServer", "bin", TestHelpers.Configuration, "net10.0", "BackupServer.dll");
            // The using declaration disposes the process handle when the method ends, while the
            // finally block kills the process itself. The API key and storage path are repeated in
            // the registration below.
            using var backupServer = TestHelpers.StartProcess("dotnet", port, standIn, "--urls", $"http://127.0.0.1:{port}", "--apikey", "KEY123", "--storage", "/srv/backup/storage1");
            try
            {
                var api = await factory.CreateApiClientAsync();
                // The registration names the same URL, port, API key and primary storage path that
                // the program was started with.
                var created = await api.PostAsync("api/StorageServers", TestHelpers.Json($"{{\"@odata.type\":\"#StorageServer.CreateObnoLorStorageServerRequest\",\"Url\":\"http://127.0.0.1:{port}\",\"ApiKey\":\"KEY123\",\"ServerAddress\":\"127.0.0.1\",\"ServerPort\":{port},\"Enabled\":true,\"Group\":\"Everyone\",\"PrimaryStoragePath\":\"/srv/backup/storage1\",\"NearQuotaPercent\":90,\"OverQuotaPercent\":110,\"GroupNearQuotaPercent\":90,\"GroupOverQuotaPercent\":110,\"TermsAndConditions\":\"terms\",\"RestoreWindowLength\":1}}"));
                Assert.Equal(HttpStatusCode.Created, created.StatusCode);
                Assert.Equal(HttpStatusCode.OK, (await api.GetAsync("api/StorageServerGroups")).StatusCode);

                // A storage server group (made on the backup server with a new user) is replaced through PUT.
                Assert.Equal(HttpStatusCode.Created, (await api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"seller\",\"Password\":\"Seller-Pass1\",\"EmailAddress\":\"seller@example.com\",\"RoleId\":2,\"CreateStorageServerGroupForUser\":true,\"StorageServerGroup\":\"Sales\"}"))).StatusCode);
                var groupId = (long)(await (await api.GetAsync("api/StorageServerGroups?$filter=Name eq 'Sales'")).ReadJsonAsync())["value"][0]["GroupId"];
                // PUT replaces the whole group, so the body repeats the id and name along with the
                // new description and the 500 MB quota. The following GET must return that quota.
                Assert.Equal(HttpStatusCode.NoContent, (await api.PutAsync($"api/StorageServerGroups({groupId})", TestHelpers.Json($"{{\"GroupId\":{groupId},\"Name\":\"Sales\",\"Description\":\"Sales team\",\"QuotaInMegabytes\":500}}"))).StatusCode);
                Assert.Equal(500, (int)(await (await api.GetAsync($"api/StorageServerGroups({groupId})")).ReadJsonAsync())["QuotaInMegabytes"]);

                var browser = factory.CreateBrowser();
                await browser.SignInAsync(WebServerFactory.AdminUserName, WebServerFactory.AdminPassword);
                // The exports are MVC pages, so they use the signed-in browser rather than the API
                // client. The CSV must begin with its header and the PDF with the %PDF- signature.
                var csv = await browser.GetAsync("StorageServer/ExportToCsv");
                Assert.Equal("text/csv", csv.Content.Headers.ContentType.MediaType);
                Assert.StartsWith("Name,Description", await csv.Content.ReadAsStringAsync());
                var pdf = await browser.GetAsync("StorageServer/ExportToPdf");
                Assert.Equal("application/pdf", pdf.Content.Headers.ContentType.MediaType);
                Assert.StartsWith("%PDF-", await pdf.Content.ReadAsStringAsync());
            }
            finally
            {
                // Kill runs even when an assertion fails, so the program does not outlive the
                // test.
                backupServer.Kill();
            }
        }
    }
}
