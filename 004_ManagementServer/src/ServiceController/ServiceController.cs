using System;
using System.ServiceProcess;

namespace ServiceController {
    /// <summary>
    /// A service controller that adds the service configuration the service manager keeps (binary path, log-on
    /// account, start type) and a restart to the framework's controller.
    /// </summary>
    public class ServiceController : System.ServiceProcess.ServiceController {
        private readonly WindowsServiceApi windowsServiceApi;

        public ServiceController(string serviceName)
            : this(serviceName, ".", null, null, null) {
        }

        /// <summary>
        /// The domain, user name and password are used only to read the log-on account of a service on another
        /// machine.
        /// </summary>
        public ServiceController(string serviceName, string machineName, string domain, string userName, string password)
            : base(serviceName, machineName) {
            windowsServiceApi = new WindowsServiceApi(machineName == "." ? null : machineName, serviceName, domain, userName, password);
        }

        public string LogOnUserName {
            get { return windowsServiceApi.GetLogOnUserName(); }
        }

        public string GetBinaryFilePath() {
            return windowsServiceApi.GetBinaryPathName();
        }

        public void SetStartupType(WindowsServiceStartupChangeTypes startupType) {
            windowsServiceApi.SetStartupType(startupType);
        }

        /// <summary>
        /// Stops the service if it runs and starts it again, waiting for each state.
        /// </summary>
        public void Restart() {
            Refresh();
            if (Status != ServiceControllerStatus.Stopped) {
                Stop();
                WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMinutes(1));
            }
            Start();
            WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
        }
    }

    /// <summary>
    /// The start types the service manager reports for a service.
    /// </summary>
    public enum WindowsServiceStartupTypes {
        Boot,
        System,
        Auto,
        AutoDelayed,
        Manual,
        Disabled
    }

    /// <summary>
    /// The start types a service can be changed to. SERVICE_AUTO_START_DELAYED is the installer's name for the
    /// delayed automatic start.
    /// </summary>
    public enum WindowsServiceStartupChangeTypes {
        Automatic,
        AutomaticDelayedStart,
        Manual,
        Disabled,
        SERVICE_AUTO_START_DELAYED = AutomaticDelayedStart
    }
}
