/*
 * Reads the web server's on/off switch, root directory and port from the appSettings section of
 * the configuration file, writing any failure to the console instead of throwing.
 */
using System;
using System.Configuration;

namespace ManagementServer.WebServer.WindowsServiceHost
{
    /// <summary>
    /// Responsible for reading the settings our application is dependent on.
    /// </summary>
    public class ApplicationSettings
    {
        public ApplicationSettings()
        {
            try
            {
                // A missing or non-boolean value throws here, which skips the rest, leaving
                // RootDir null and Port 0 rather than 80.
                EnableWebServer = bool.Parse(ConfigurationManager.AppSettings["EnableWebServer"]);
                RootDir = ConfigurationManager.AppSettings["RootDir"];

                Port = 80;
                bool success = int.TryParse(ConfigurationManager.AppSettings["Port"], out int port);
                if (success)
                {
                    Port = port;
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Exception caught when reading the configuration file: " + e);
            }
        }

        public bool EnableWebServer { get; set; }
        public string RootDir { get; set; }
        public int Port { get; set; }
    }
}
