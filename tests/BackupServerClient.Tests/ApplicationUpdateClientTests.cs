/*
 * Starts the update server in-process on a free local port over a JSON file of two releases, then
 * checks Client.GetLatestProductUpdate against it. InitializeAsync writes the file, builds and
 * starts the server and takes its bound address; DisposeAsync stops the server and then deletes
 * the file. One test also starts a bare web app whose routes answer only with error statuses, to
 * show that such answers raise ApiException.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ManagementServer.ApplicationUpdateServerClient;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Xunit;

namespace BackupServerClient.Tests
{
    /// <summary>
    /// 003's update check against the update-server stand-in, given two releases of the product.
    /// </summary>
    public class ApplicationUpdateClientTests : IAsyncLifetime
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own file and server.
        /// </summary>
        private readonly string updatesFile = Path.GetTempFileName();
        private Microsoft.AspNetCore.Builder.WebApplication server;
        private Uri url;

        public async Task InitializeAsync()
        {
            File.WriteAllText(updatesFile, @"[
 { ""ReleaseChannel"": ""Stable"", ""ProductCompanyName"": ""Acme"", ""ProductName"": ""Management Server"", ""ProductVersion"": ""19.3.0.0"", ""ProductReleasedDate"": ""2024-05-01T00:00:00Z"", ""ProductDownloadUrl"": ""http://127.0.0.1/download/19.3"", ""ProductInformationUrl"": ""http://127.0.0.1/info/19.3"" },
 { ""ReleaseChannel"": ""Beta"", ""ProductCompanyName"": ""Acme"", ""ProductName"": ""Management Server"", ""ProductVersion"": ""20.0.0.0"", ""ProductReleasedDate"": ""2024-06-01T00:00:00Z"", ""ProductDownloadUrl"": ""http://127.0.0.1/download/20.0"", ""ProductInformationUrl"": ""http://127.0.0.1/info/20.0"" }
]");
            // Port 0 lets the system pick a free port; the real port is read back from Urls after
            // the start.
            server = ApplicationUpdateServer.Program.Build(new[] { "--urls", "http://127.0.0.1:0", "--updates", updatesFile, "--Logging:LogLevel:Default=Warning" });
            await server.StartAsync();
            url = new Uri(server.Urls.First() + "/api/ProductUpdates");
        }

        public async Task DisposeAsync()
        {
            await server.DisposeAsync();
            File.Delete(updatesFile);
        }

        private static Product Product(string version)
        {
            return new Product { CompanyName = "Acme", Name = "Management Server", Version = new Version(version) };
        }

        [Fact]
        public void UpdateCheckReadsTheNewestUpdateOfTheReleaseChannels()
        {
            var client = new Client(url, false);

            var update = client.GetLatestProductUpdate(new[] { "Stable" }, Product("19.2.0.0"));
            Assert.Equal(new Version(19, 3, 0, 0), update.ProductVersion);
            Assert.Equal("http://127.0.0.1/download/19.3", update.ProductDownloadUrl);

            Assert.Equal(new Version(20, 0, 0, 0), client.GetLatestProductUpdate(new[] { "Stable", "Beta" }, Product("19.2.0.0")).ProductVersion);
            Assert.Null(client.GetLatestProductUpdate(new[] { "Stable" }, Product("19.3.0.0")));
        }

        [Fact]
        public void RefusedUpdateCheckRaisesApiExceptionWithTheServersErrors()
        {
            var client = new Client(url, false);

            // The product has no Name, so the server refuses the request, and the exception
            // carries its errors, one of which names that field.
            var ex = Assert.Throws<ApiException>(() => client.GetLatestProductUpdate(new[] { "Stable" }, new Product { CompanyName = "Acme", Version = new Version(1, 0) }));

            Assert.Contains(ex.Errors, x => x.Contains("Name"));
        }

        [Fact]
        public async Task UpdateCheckAnsweredWithAnEmptyOrHtmlErrorRaisesApiException()
        {
            // A second local server whose routes answer with a 502 and no body, and with a 503 and
            // an HTML page.
            await using var errorServer = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" }).Build();
            errorServer.MapGet("/empty", () => Results.StatusCode(502));
            errorServer.MapGet("/page", () => Results.Content("<html><body>Service Unavailable</body></html>", "text/html", statusCode: 503));
            await errorServer.StartAsync();

            foreach (var path in new[] { "/empty", "/page" })
            {
                // Each client points straight at one error route; both answers must surface as
                // ApiException and not as some other failure.
                var client = new Client(new Uri(errorServer.Urls.First() + path), false);
                Assert.Throws<ApiException>(() => client.GetLatestProductUpdate(new[] { "Stable" }, Product("19.2.0.0")));
            }
        }
    }
}
