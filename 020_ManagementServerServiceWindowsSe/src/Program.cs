using System.ServiceProcess;

namespace ManagementServer.Service.WindowsServiceHost
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        public static void Main()
        {
            // ServiceBase.Run blocks until the service stops and only works when the service
            // control manager starts the process.
            var servicesToRun = new ServiceBase[]
            {
                new ManagementWindowsService()
            };

            ServiceBase.Run(servicesToRun);
        }
    }
}
