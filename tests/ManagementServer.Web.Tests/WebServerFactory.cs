using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Tests
{
    /// <summary>
    /// The web server as Program.Main builds it (configuration, NLog, Startup), served in memory,
    /// over a database of its own: made by tools/CreateDatabase (012's InitializeDatabase, Mono)
    /// and a user <see cref="AdminUserName"/> with the seeded Administrator role, created by the program's own user store.
    /// </summary>
    public class WebServerFactory : WebApplicationFactory<Startup>
    {
        public const string AdminUserName = "operator";

        public const string AdminPassword = "Admin-Passw0rd";

        static WebServerFactory()
        {
            // The test host's configuration file is the web server's (Enterprise Library logging):
            // the test host would otherwise look for testhost.dll.config.
            AppContext.SetData("APP_CONFIG_FILE", Path.Combine(AppContext.BaseDirectory, "ManagementServer.Web.Tests.dll.config"));
        }

        public WebServerFactory()
        {
            Directory = Path.Combine(Path.GetTempPath(), "web-tests-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(Directory);
            DatabaseFile = Path.Combine(Directory, "ManagementServer.db");
            CreateDatabase(DatabaseFile, AdminUserName, AdminPassword);
        }

        public string Directory { get; }

        public string DatabaseFile { get; }

        /// <summary>Settings a test class puts over appsettings.json (before the first request).</summary>
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            builder.UseEnvironment("Production");
            // The in-memory server has no client address: requests come from 127.0.0.1 unless a
            // test names another in X-Test-Remote-Ip (the client-IP filter's safe list is 127.0.0.1 and ::1).
            builder.ConfigureServices(services => services.AddSingleton<Microsoft.AspNetCore.Hosting.IStartupFilter>(new RemoteIpStartupFilter()));
            builder.ConfigureAppConfiguration((context, configuration) =>
            {
                var settings = new Dictionary<string, string>
                {
                    ["ConnectionStrings:ManagementServerDatabase"] = "Data Source=" + DatabaseFile + ";BinaryGUID=True",
                    // Nothing listens there: the management service is unavailable in these tests.
                    ["ManagementServiceClient:EndpointAddressUri"] = "net.tcp://127.0.0.1:1/ManagementService",
                    ["LicenseServerUri"] = "http://127.0.0.1:1/LicenseServer/"
                };
                foreach (var setting in Settings)
                {
                    settings[setting.Key] = setting.Value;
                }

                configuration.AddInMemoryCollection(settings);
            });
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try
            {
                System.IO.Directory.Delete(Directory, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>A client that keeps cookies and does not follow redirects.</summary>
        public HttpClient CreateBrowser() => CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false, HandleCookies = true });

        /// <summary>A client carrying the bearer token api/Account/Authenticate gives the user.</summary>
        public async Task<HttpClient> CreateApiClientAsync(string userName = AdminUserName, string password = AdminPassword)
        {
            var client = CreateBrowser();
            var response = await client.PostAsync("api/Account/Authenticate", new StringContent($"{{\"UserName\":\"{userName}\",\"Password\":\"{password}\"}}", Encoding.UTF8, "application/json"));
            var token = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException($"Authenticate answered {(int)response.StatusCode}: {token}");
            }

            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return client;
        }

        /// <summary>Runs tools/CreateDatabase (built beside the tests' configuration) under Mono.</summary>
        public static void CreateDatabase(string databaseFile, string userName, string password)
        {
            var baseDirectory = AppContext.BaseDirectory.TrimEnd('/');
            var parts = baseDirectory.Split('/');
            var binIndex = Array.LastIndexOf(parts, "bin");
            var root = string.Join("/", parts.Take(binIndex - 2));
            var tool = Path.Combine(root, "021_ManagementServerWeb", "tools", "CreateDatabase", "bin", parts[binIndex + 1], "net48", "linux-x64", "CreateDatabase.exe");
            var startInfo = new ProcessStartInfo("mono") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            startInfo.ArgumentList.Add(tool);
            startInfo.ArgumentList.Add(databaseFile);
            startInfo.ArgumentList.Add("--user");
            startInfo.ArgumentList.Add(userName);
            startInfo.ArgumentList.Add("--password");
            startInfo.ArgumentList.Add(password);
            using var process = Process.Start(startInfo);
            var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
            {
                throw new InvalidOperationException("CreateDatabase failed: " + output);
            }
        }
    }

    internal class RemoteIpStartupFilter : Microsoft.AspNetCore.Hosting.IStartupFilter
    {
        public Action<Microsoft.AspNetCore.Builder.IApplicationBuilder> Configure(Action<Microsoft.AspNetCore.Builder.IApplicationBuilder> next) => app =>
        {
            app.Use(nextMiddleware => context =>
            {
                var named = context.Request.Headers["X-Test-Remote-Ip"].ToString();
                context.Connection.RemoteIpAddress = string.IsNullOrEmpty(named) ? System.Net.IPAddress.Loopback : System.Net.IPAddress.Parse(named);
                return nextMiddleware(context);
            });
            next(app);
        };
    }
}
