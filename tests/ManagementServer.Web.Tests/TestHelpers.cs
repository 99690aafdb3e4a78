/*
 * Helpers shared by the web tests. They build JSON request bodies and parse responses, and they
 * post forms the way a browser does, with the page's antiforgery token. They also work on the
 * database in a dependency-injection scope of the running server, find a free loopback port,
 * launch an external program and wait for its port, and locate the repository root and build
 * configuration from the test output directory. Several are extension methods on HttpClient,
 * HttpResponseMessage or WebServerFactory, so the tests read as chains of calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Database.Model;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace ManagementServer.Web.Tests
{
    internal static class TestHelpers
    {
        public static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");

        /// <summary>
        /// Parses the whole body as one JSON object. A body that is an array, or not JSON at all,
        /// makes JObject.Parse throw.
        /// </summary>
        public static async Task<JObject> ReadJsonAsync(this HttpResponseMessage response) => JObject.Parse(await response.Content.ReadAsStringAsync());

        /// <summary>Signs in through the cookie sign-in page (the form and its antiforgery token), as a browser does.</summary>
        public static Task<HttpResponseMessage> SignInAsync(this HttpClient browser, string userName, string password) =>
            browser.PostFormAsync("Account/Login", ("UserName", userName), ("Password", password));

        /// <summary>Posts a page's form (its antiforgery token with the given fields) as a browser does.</summary>
        public static async Task<HttpResponseMessage> PostFormAsync(this HttpClient browser, string path, params (string Name, string Value)[] fields)
        {
            // The GET goes to the same path that is then posted to, so the token comes from the
            // form the server has just rendered for this client.
            var page = await browser.GetStringAsync(path);
            // If no hidden token field matches, Groups[1].Value is empty and the post is sent
            // without a usable token.
            var token = Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            // The token is appended after the caller's fields, which keep the order in which they
            // were given.
            var form = fields.Select(x => new System.Collections.Generic.KeyValuePair<string, string>(x.Name, x.Value)).Append(new System.Collections.Generic.KeyValuePair<string, string>("__RequestVerificationToken", token));
            return await browser.PostAsync(path, new FormUrlEncodedContent(form));
        }

        /// <summary>Works with the program's own database (012's model) in a scope of the server.</summary>
        public static T WithDatabase<T>(this WebServerFactory factory, Func<ManagementServerDatabase, T> action)
        {
            // The database instance belongs to this scope and is disposed with it when the action
            // returns. The action should therefore return a value or an already loaded entity, not
            // a deferred query.
            using var scope = factory.Services.CreateScope();
            return action(scope.ServiceProvider.GetRequiredService<ManagementServerDatabase>());
        }

        /// <summary>An agent record as the management service stores it when an agent subscribes.</summary>
        public static long AddAgent(this WebServerFactory factory, string name, long groupId = 1)
        {
            // SaveChanges must run before AgentId is read, because the insert fills in the id.
            // groupId defaults to 1.
            return factory.WithDatabase(database =>
            {
                var agent = new agent
                {
                    AgentGuid = Guid.NewGuid(), MachineName = name, FriendlyName = name, GroupId = groupId,
                    CreationDate = DateTime.UtcNow, LastActivityDate = DateTime.UtcNow, OSName = "Windows 11", OSArchitecture = 64,
                    BackupClientVersionNumber = "21.0.306"
                };
                database.agents.Add(agent);
                database.SaveChanges();
                return agent.AgentId;
            });
        }

        public static int FreePort()
        {
            // Binding to port 0 makes the operating system choose a free loopback port. The
            // listener is stopped at once so that the caller can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Starts a program and waits until it listens on the port.</summary>
        public static Process StartProcess(string fileName, int port, params string[] arguments)
        {
            // Output and error are redirected and drained asynchronously by empty handlers, so the
            // child does not block when a pipe buffer fills.
            var startInfo = new ProcessStartInfo(fileName) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            foreach (var argument in arguments)
            {
                // ArgumentList passes each argument as a separate item, so values are not re-split
                // on spaces.
                startInfo.ArgumentList.Add(argument);
            }

            var process = Process.Start(startInfo);
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // At most 150 attempts spaced 200 ms apart give the program about 150 × 200 ms = 30
            // seconds to start listening.
            for (var i = 0; i < 150; i++)
            {
                try
                {
                    // The connection is closed straight away, because it only proves that
                    // something listens on the port.
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return process;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(200);
                }
            }

            // On timeout, the process is killed before the exception is thrown, so a program that
            // never listens is not left running.
            process.Kill();
            throw new TimeoutException(fileName + " did not start");
        }

        /// <summary>The repository root (tests/ManagementServer.Web.Tests/bin/&lt;configuration&gt;/net10.0 is four levels below).</summary>
        public static string RepositoryRoot
        {
            get
            {
                // For a base directory such as
                // /repo/tests/ManagementServer.Web.Tests/bin/Debug/net10.0/, the trailing slash is
                // trimmed and the split gives ["", repo, tests, ManagementServer.Web.Tests, bin,
                // Debug, net10.0]. The last bin is at index 4, and taking 4 − 2 = 2 parts joins to
                // /repo.
                var parts = AppContext.BaseDirectory.TrimEnd('/').Split('/');
                var binIndex = Array.LastIndexOf(parts, "bin");
                return string.Join("/", parts.Take(binIndex - 2));
            }
        }

        public static string Configuration
        {
            get
            {
                var parts = AppContext.BaseDirectory.TrimEnd('/').Split('/');
                // The configuration is the folder right after the last bin, which is Debug in the
                // example above.
                return parts[Array.LastIndexOf(parts, "bin") + 1];
            }
        }
    }
}
