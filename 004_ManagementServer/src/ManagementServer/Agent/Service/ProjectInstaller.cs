/*
 * Registers the agent as an automatically starting Windows service that runs as LocalSystem by
 * default. The service is set to restart after a failure. The constructor builds a service
 * installer and a process installer with defaults. OnBeforeInstall then overrides the start mode,
 * account, credentials and dependencies from installer context parameters. An AfterInstall handler
 * runs once registration is done. It reads the startupType field that OnBeforeInstall may have
 * changed and switches the service to delayed automatic start when that type is selected.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.ServiceProcess;

namespace ManagementServer.Agent.Service
{
  /// <summary>
  /// RunInstaller(true) lets installer tools find and run this class when they process the
  /// assembly.
  /// </summary>
  [RunInstaller(true)]
  public class ProjectInstaller : Installer
  {
    /// <summary>
    ///       Private field serviceProcessInstaller is used to define configuration for
    ///       service process. Configuration includes what account name will be used
    ///       for login whwn the service start.
    ///     </summary>
    private ServiceProcessInstaller
      serviceProcessInstaller;

    /// <summary>
    ///       Private field serviceInstaller is used to define configuration
    ///       for your service. Service configuration includes service startup type,
    ///       service name and other parameters which you can set while installing your
    ///       service application.
    ///     </summary>
    private ServiceInstallerEx.ServiceInstallerEx serviceInstaller;

    /// <summary>
    /// Defaults to delayed automatic start. OnBeforeInstall overwrites it whenever a startMode
    /// parameter is given, and the AfterInstall handler reads it.
    /// </summary>
    private ServiceController.WindowsServiceStartupChangeTypes startupType =
      ServiceController.WindowsServiceStartupChangeTypes.SERVICE_AUTO_START_DELAYED;

    public ProjectInstaller()
    {
      serviceInstaller = new ServiceInstallerEx.ServiceInstallerEx();
      serviceInstaller.StartType = ServiceStartMode.Automatic;
      serviceInstaller.ServiceName = BackupClientAgentService.Name;
      serviceInstaller.DisplayName = BackupClientAgentService.Name;
      serviceInstaller.Description = BackupClientAgentService.Name;

      //// Service Recovery
      var restartServiceAfter = Convert.ToUInt32(TimeSpan.FromMinutes(1).TotalMilliseconds);
      // restartServiceAfter is TimeSpan.FromMinutes(1) in milliseconds, which is 60000. The same
      // restart action with this delay is defined three times, once per call.
      serviceInstaller.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART,
        restartServiceAfter);

      serviceInstaller.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART,
        restartServiceAfter);

      serviceInstaller.DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE.SC_ACTION_RESTART,
        restartServiceAfter);
      // The handler runs only after the service is registered, so it sees the startupType chosen
      // in OnBeforeInstall. It applies delayed start through a ServiceController, because
      // StartType was set only to plain Automatic.
      serviceInstaller.AfterInstall += (sender, e) =>
      {
        if (startupType == ServiceController.WindowsServiceStartupChangeTypes
              .SERVICE_AUTO_START_DELAYED)
        {
          var os = Environment.OSVersion;
          // The delayed change is applied only on the Windows NT platform with a major version of
          // 6 or higher; on other systems the service stays plain Automatic.
          if (os.Platform == PlatformID.Win32NT && os.Version.Major >= 6)
          {
            var serviceController = new ServiceController.ServiceController(BackupClientAgentService.Name);
            serviceController.SetStartupType(startupType);
          }
        }
      };
      Installers.Add(serviceInstaller);

      // service process installer initialization
      serviceProcessInstaller = new ServiceProcessInstaller();
      serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
      Installers.Add(serviceProcessInstaller);
    }


    /// <summary>
    /// Returns the named installer parameter with surrounding whitespace trimmed, or null when the
    /// key is absent. For example, " Manual " becomes "Manual".
    /// </summary>
    public string
      GetContextParameter(
        string key)
    {
      var parameter =
        Context.Parameters[key];
      return parameter == null
        ? null
        : parameter.Trim();
    }

    /// <summary>
    /// Runs before registration, so the values read here override the constructor defaults. Each
    /// parameter is optional; an empty or missing one keeps the default.
    /// </summary>
    protected override void OnBeforeInstall(IDictionary savedState)
    {
      base.OnBeforeInstall(savedState);

      var serviceStartMode = ServiceStartMode.Automatic;
      var strStartMode = GetContextParameter("startMode");
      if (!string.IsNullOrEmpty(strStartMode))
      {
        // For startMode "SERVICE_AUTO_START_DELAYED", StartType becomes Automatic, and startupType
        // stays delayed for the AfterInstall step. For a value such as "manual", Enum.Parse
        // ignores case and gives Manual. Because startupType then holds a different value, the
        // delayed change is skipped. Enum.Parse throws ArgumentException on a name it does not
        // recognise.
        if (strStartMode == ServiceController.WindowsServiceStartupChangeTypes.SERVICE_AUTO_START_DELAYED.ToString())
          serviceStartMode = ServiceStartMode.Automatic;
        else
          serviceStartMode = (ServiceStartMode)Enum.Parse(typeof(ServiceStartMode), strStartMode, true);

        // The same startMode string is parsed a second time into startupType, so the AfterInstall
        // handler sees what was chosen.
        startupType = (ServiceController.WindowsServiceStartupChangeTypes)Enum.Parse(
          typeof(ServiceController.WindowsServiceStartupChangeTypes),
          strStartMode, true);
      }

      serviceInstaller.StartType = serviceStartMode;


      var serviceAccount =
        ServiceAccount.LocalSystem;
      var strServiceAccount =
        GetContextParameter("account");
      // Parsed case-insensitively, so "localservice" gives ServiceAccount.LocalService. When no
      // account is given, the LocalSystem default is kept.
      if (!string.IsNullOrEmpty(strServiceAccount))
        serviceAccount =
          (ServiceAccount)Enum
            .Parse(
              typeof(ServiceAccount),
              strServiceAccount,
              true);
      serviceProcessInstaller.Account =
        serviceAccount;


      var
        username =
          GetContextParameter("username");
      // Username and password are set only when supplied; otherwise they are left as they were.
      if (!string.IsNullOrEmpty(username))
        serviceProcessInstaller.Username =
          username;

      var
        password =
          GetContextParameter("password");
      if (!string.IsNullOrEmpty(password))
        serviceProcessInstaller.Password =
          password;

      var serviceDependsOn = GetContextParameter("depends");
      if (!string.IsNullOrEmpty(serviceDependsOn))
      {
        // A comma-separated list such as "Tcpip,Dnscache" becomes two dependency names.
        serviceInstaller.ServicesDependedOn = serviceDependsOn.Split(',');
      }
    }

    /// <summary>
    /// Interlocked.Exchange sets each field to null before disposing its old value, so a second
    /// Dispose call finds null and disposes nothing twice.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        System.Threading.Interlocked.Exchange(ref serviceProcessInstaller, null)?.Dispose();
        System.Threading.Interlocked.Exchange(ref serviceInstaller, null)?.Dispose();
      }

      base.Dispose(disposing);
    }
  }
}
