using System.ServiceProcess;

namespace ManagementServer.WebServer.WindowsServiceHost
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        public static void Main(string[] args)
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new Service1()
            };
            // Blocks until the service stops, and works only when started by the service control
            // manager.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
