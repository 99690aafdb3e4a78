/*
 * Runs the web host as a Windows service: on start it redirects console output to log writers,
 * moves the working directory to the executable's folder, reads ApplicationSettings and, if
 * enabled, starts a CassiniDev server on all network interfaces; on stop it stops that server. The
 * two writers are created with the service and released in Dispose.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceProcess;
using CassiniDev;
using EntLib5Logging;

namespace ManagementServer.WebServer.WindowsServiceHost
{
    public class Service1 : ServiceBase
    {
        private readonly ConsoleRedirectLogWriter consoleOut;
        private readonly ConsoleRedirectLogWriter consoleError;
        private CassiniDevServer webApplicationServer;

        public Service1()
        {
            ServiceName = "Management Web Server";
           
            consoleOut = new ConsoleRedirectLogWriter();
            consoleError = new ConsoleRedirectLogWriter();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                consoleOut?.Dispose();
                consoleError?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                // Asks the service controller for 30000 ms more before the start is treated as
                // timed out.
                RequestAdditionalTime(30000);
                Log.Info("Starting Web Server Service...");

                Console.SetOut(consoleOut);
                Console.SetError(consoleError);

                // Services usually start with a system working directory, so this makes relative
                // paths, such as a relative RootDir, resolve against the folder holding the
                // executable.
                string assemblyLocation = Assembly.GetExecutingAssembly().Location;
                string locationPath = Path.GetDirectoryName(assemblyLocation);
                if (locationPath == null)
                {
                    throw new Exception($"Failed to get directory name from executing assembly location: '{assemblyLocation}'");
                }
                Directory.SetCurrentDirectory(locationPath);

                var settings = new ApplicationSettings();
                if (settings.EnableWebServer)
                {
                    // When the server is disabled this field stays null, which OnStop tolerates.
                    webApplicationServer = new CassiniDevServer();
                    webApplicationServer.StartServer(
                        settings.RootDir,
                        IPAddress.Any,
                        settings.Port,
                        "/",
                        null);
                }

                Log.Info("Web Server Service started.");
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        protected override void OnStop()
        {
            webApplicationServer?.StopServer();
        }
    }
}
