using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Xunit;

namespace ManagementServer.Web.Tests
{
    /// <summary>
    /// The web server with the management service (020's exe under mono-service, on free ports and the test's database)
    /// and an agent that is not connected to it.
    /// </summary>
    public class ManagementServiceTests : IClassFixture<WebServerFactory>, IDisposable
    {
        private readonly WebServerFactory factory;
        private readonly Process service;

        public ManagementServiceTests(WebServerFactory factory)
        {
            this.factory = factory;
            var directory = Directory.CreateDirectory(Path.Combine(factory.Directory, "service")).FullName;
            var source = Path.Combine(TestHelpers.RepositoryRoot, "020_ManagementServerServiceWindowsSe");
            foreach (var file in Directory.GetFiles(Path.Combine(source, "bin", TestHelpers.Configuration, "net48", "linux-x64")))
            {
                File.Copy(file, Path.Combine(directory, Path.GetFileName(file)), true);
            }

            // Its configuration as the part ships it (the copies beside a built exe may be edited), on free ports and the test's database.
            var ports = new[] { TestHelpers.FreePort(), TestHelpers.FreePort(), TestHelpers.FreePort(), TestHelpers.FreePort() };
            File.WriteAllText(Path.Combine(directory, "system.serviceModel.services.config"), File.ReadAllText(Path.Combine(source, "system.serviceModel.services.config"))
                .Replace(":8731/", $":{ports[0]}/").Replace(":8732/", $":{ports[1]}/").Replace(":8733/", $":{ports[2]}/").Replace(":8734/", $":{ports[3]}/"));
            File.WriteAllText(Path.Combine(directory, "ManagementServer.Service.WindowsServiceHost.exe.config"), File.ReadAllText(Path.Combine(source, "App.config"))
                .Replace("/var/lib/ManagementServer/ManagementServer.db", factory.DatabaseFile).Replace("127.0.0.1:5199", "127.0.0.1:1"));
            factory.Settings["ManagementServiceClient:EndpointAddressUri"] = $"net.tcp://127.0.0.1:{ports[0]}/ManagementService";
            // Its update check at start reads the seeded update-server address: nothing listens at the one given here.
            factory.WithDatabase(database => database.Database.ExecuteSqlCommand("UPDATE application_settings SET SettingValue = @p0 WHERE SettingName = 'ApplicationUpdateServerUrl'", "http://127.0.0.1:1/api/ProductUpdates"));
            service = TestHelpers.StartProcess("mono-service", ports[0], "--no-daemon", "-l:" + Path.Combine(directory, "service.lock"), "-d:" + directory, "ManagementServer.Service.WindowsServiceHost.exe");
        }

        public void Dispose()
        {
            service.Kill(true);
            service.Dispose();
        }

        [Fact]
        public async Task AnAgentThatIsNotConnectedAnswersTheDocumentedNotFound()
        {
            var agentId = factory.AddAgent("Laptop 3");
            var api = await factory.CreateApiClientAsync();

            var response = await api.GetAsync($"api/Agents({agentId})/RestoreMedia");
            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Equal("The agent with the specified identifier was not found or is unavailable.", (string)(await response.ReadJsonAsync())["detail"]);
        }
    }
}
