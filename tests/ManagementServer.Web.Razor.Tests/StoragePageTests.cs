/*
 * Tests the S3-compatible storage server and cloud storage account pages against a local
 * moto_server process. xUnit constructs this class for each test, so every test starts its own
 * process on a free port, creates the bucket "backups" on it and kills it in Dispose, while the
 * WebServerFactory fixture and its database stay shared. The storage servers the tests save point
 * at that port with the same key pair the S3 client uses.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using Amazon.S3;
using Bunit;
using ManagementServer.Web.Tests;
using Xunit;

namespace ManagementServer.Web.Razor.Tests
{
    /// <summary>The storage server and cloud storage account pages over an S3-compatible server (moto_server, Python moto).</summary>
    public class StoragePageTests : IClassFixture<WebServerFactory>, IDisposable
    {
        private readonly WebServerFactory server;
        /// <summary>
        /// Field initializers run before the constructor, so the port is chosen before the process
        /// starts; the process, the S3 client and the forms all use it.
        /// </summary>
        private readonly int s3Port = TestHelpers.FreePort();
        private readonly Process moto;

        public StoragePageTests(WebServerFactory server)
        {
            this.server = server;
            moto = TestHelpers.StartProcess("moto_server", s3Port, "-H", "127.0.0.1", "-p", s3Port.ToString());
            using var s3 = new AmazonS3Client("AKIATEST", "secretsecretsecret", new AmazonS3Config { ServiceURL = $"http://127.0.0.1:{s3Port}", ForcePathStyle = true });
            // The bucket must exist before a form or API call saves a server that names it.
            s3.PutBucketAsync("backups").Wait();
        }

        public void Dispose()
        {
            // Process.Dispose only releases the handle, so the process is killed first.
            moto.Kill();
            moto.Dispose();
        }

        [Fact]
        public void StorageServerIsCreatedThroughTheFormAndListed()
        {
            using var ui = new UiContext(server);
            // The BucketName input's id in the markup shows the form has rendered.
            var page = ui.Open("StorageServers/CreateAmazonS3CompatibleStorageServer", "id=\"BucketName\"");
            page.Find("#Name").Change("Moto");
            page.Find("#Url").Change($"http://127.0.0.1:{s3Port}");
            page.Find("#AccessKeyId").Change("AKIATEST");
            page.Find("#SecretAccessKey").Change("secretsecretsecret");
            page.Find("#BucketName").Change("backups");
            page.Find("form").Submit();
            UiContext.WaitFor(page, () => server.WithDatabase(database => database.amazon_s3_compatible_storage_servers.Any()), "saved");

            using var list = new UiContext(server);
            list.Open("StorageServers", "Moto");
        }

        [Fact]
        public void CloudStorageAccountIsCreatedThroughTheFormAndListed()
        {
            var api = server.CreateApiClientAsync().Result;
            // The account needs an existing user, created here with role 1.
            Assert.Equal(HttpStatusCode.Created, api.PostAsync("api/Users", TestHelpers.Json("{\"UserName\":\"carol\",\"Password\":\"Carol-Pass1\",\"EmailAddress\":\"carol@example.com\",\"RoleId\":1}")).Result.StatusCode);
            // The storage server is created through the API and marked default, pointing at this
            // test's port and bucket.
            Assert.Equal(HttpStatusCode.Created, api.PostAsync("api/StorageServers", TestHelpers.Json($"{{\"@odata.type\":\"#StorageServer.CreateAmazonS3CompatibleStorageServerRequest\",\"Name\":\"Default\",\"Url\":\"http://127.0.0.1:{s3Port}\",\"AccessKeyId\":\"AKIATEST\",\"SecretAccessKey\":\"secretsecretsecret\",\"BucketName\":\"backups\",\"IsDefault\":true}}")).Result.StatusCode);

            using var ui = new UiContext(server);
            // Waits for the add button's id followed by its class attribute.
            var page = ui.Open("CloudStorageAccounts/CreateAmazonS3CompatibleCloudStorageAccount", "id=\"AddCloudStorageAccount\" class");
            page.Find("#UserName").Change("carol");
            page.Find("#BackupDirectory").Change("laptop");
            page.Find("form").Submit();
            UiContext.WaitFor(page, () => server.WithDatabase(database => database.AmazonS3CompatibleCloudStorageAccounts.Any(x => x.BackupDirectory == "laptop")), "saved");

            using var list = new UiContext(server);
            // The accounts list has to show the account's user.
            list.Open("CloudStorageAccounts", "carol");

            // The storage server's row opens onto the accounts it holds.
            using var servers = new UiContext(server);
            // Opens the storage server list in its own context once the server named Default is
            // shown.
            var serverList = servers.Open("StorageServers", "Default");
            // The list may render again between finding the row and clicking it: find it anew then.
            for (var attempt = 0; ; attempt++)
                try { serverList.FindAll("tr.k-master-row").First(row => row.TextContent.Contains("Default")).QuerySelector("td.k-hierarchy-cell a").Click(); break; }
                catch (Bunit.Rendering.UnknownEventHandlerIdException) when (attempt < 5) { }
            // Expanding the server's row must show the backup directory of the account just
            // created.
            UiContext.WaitFor(serverList, "laptop");
        }
    }
}
