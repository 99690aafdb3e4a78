/*
 * Helpers shared by the BLL tests. Create gives each caller its own initialized and seeded SQLite
 * file in the temp folder and returns the context, which the caller disposes. FreePort asks the
 * operating system for an unused loopback port. StartStandIn runs a built helper project with
 * dotnet and polls until its port accepts connections.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL.Tests
{
    /// <summary>A fresh SQLite database made by 012's Initializer; the stand-ins started as processes.</summary>
    internal static class TestDatabase
    {
        public static ManagementServerDatabase Create()
        {
            var path = Path.Combine(Path.GetTempPath(), "bll-tests-" + Guid.NewGuid().ToString("N") + ".sqlite");
            // BinaryGUID=True makes the provider store Guid values such as AgentGuid as binary
            // rather than as text.
            var context = new ManagementServerDatabase(new SQLiteConnection("Data Source=" + path + ";BinaryGUID=True"));
            context.InitializeDatabase();
            return context;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            // Port 0 lets the operating system choose a port. Stopping the listener releases it
            // for the helper process.
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs stubs/name (built beside the tests in the same configuration) and waits until it listens on port.</summary>
        public static Process StartStandIn(string name, string arguments, int port)
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            var parts = baseDirectory.Split('/');
            var binIndex = Array.LastIndexOf(parts, "bin");
            // Path parts are split on '/'. For /r/tests/X/bin/Debug/tfm, "bin" is at index 4 of
            // ["", "r", "tests", "X", "bin", "Debug", "tfm"]. Taking two parts gives the root
            // "/r", and the part after "bin" gives the configuration, "Debug".
            var root = string.Join("/", parts.Take(binIndex - 2));
            var dll = Path.Combine(root, "stubs", name, "bin", parts[binIndex + 1], "net10.0", name + ".dll");
            var process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            // Up to 150 attempts 200 ms apart allow roughly 30 seconds for the process to start
            // listening.
            for (var i = 0; i < 150; i++)
            {
                try
                {
                    // A successful connection means the process is listening; the probe client is
                    // closed at once.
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

            // The process is killed before throwing, so no helper is left running after a failed
            // start.
            process.Kill();
            throw new TimeoutException(name + " did not start");
        }
    }
}
