/*
 * Hosts the agent as a Windows service. OnStart returns quickly by handing setup to a background
 * thread. That thread registers the logger for dependency injection, creates the agent client
 * wrapper through AgentServiceClientSingleton and subscribes to network changes. Network events
 * reinitialize the singleton client when the agent service reports it is unavailable. Suspend,
 * stop and shutdown disconnect it, and resume disposes the wrapper and creates a new one. The
 * wrapper and network-status fields are shared between DoWork and these handlers.
 */
using ALVONO;
using ManagementServer.Agent.Service.Client;
using ManagementServer.Agent.Service.Client.Services;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Threading;
using WindowsAPI;

namespace ManagementServer.Agent.Service
{
  public class WindowsService : ServiceBase
  {
    private readonly ILogger logger;
    private Thread serviceThread;

    /// <summary>
    /// Assigned only in DoWork, so OnNetworkAddressChanged depends on DoWork having run first.
    /// </summary>
    private NetworkInterfaceOperationalStatusInformation networkInterfaceOperationalStatusInfo;

    /// <summary>
    /// Replaced in DoWork and on resume, and the previous instance is disposed before each
    /// replacement.
    /// </summary>
    private IAgentServiceClientWrapper agentServiceClientWrapper;

    private IContainer components;


    public WindowsService()
    {
      InitializeComponent();

      logger =
        new Log4NetLogger();

      log4net.Config.XmlConfigurator.Configure();
    }

    internal void OnNetworkAddressChanged(
      object sender,
      EventArgs e)
    {
      networkInterfaceOperationalStatusInfo.OnNetworkAddressChanged(sender, e);
    }

    /// <summary>
    /// When the network becomes available, the agent service is reinitialized only if it reports
    /// itself unavailable. Any exception is logged and not rethrown, so none escapes the event
    /// handler.
    /// </summary>
    internal void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
    {
      try
      {
        logger.Information($"Detecting network availability changed.  Network is {(e.IsAvailable ? "available" : "unavailable")}.");
        if (e.IsAvailable)
        {
          var serviceAvailability = AgentServiceClientSingleton.Instance.GetServiceAvailability();
          logger.Information(
            $"Agent Service is {(serviceAvailability ? "available" : "unavailable")} after network availability changed.");

          if (!serviceAvailability)
          {
            AgentServiceClientSingleton.Instance.ReInitialize();
          }
        }
      }
      catch (Exception ex)
      {
        logger.Error(ex);
      }
    }

    protected override void OnStart(
      string[] args)
    {
      try
      {
        // Extra start time is requested only when running non-interactively, that is, under the
        // service control manager. The value 30000 ms is 30 seconds.
        if (!Environment.UserInteractive)
        {
          // Request 30 second for service start to return
          // https://support.microsoft.com/en-us/help/914277/a-service-that-you-install-by-using-the-sc-command-or-the-new-service
          try
          {
            RequestAdditionalTime(30000);
          }
          catch (NotImplementedException)
          {
            // Mono's service host (mono-service) has no start timeout to extend.
          }
        }

        // Moving the work to a background thread lets OnStart return at once. IsBackground means
        // the thread does not keep the process alive.
        serviceThread = new Thread(DoWork) { IsBackground = true };
        serviceThread.Start();
      }
      catch (Exception e)
      {
        logger.Error(e);
        throw;
      }
    }

    protected void DoWork()
    {
      try
      {
        var versionInfo = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);

        logger.Information("Starting " + BackupClientAgentService.Name + " v" + versionInfo.FileVersion + "...");

        // The logger is registered as a singleton before AgentServiceClientSingleton.Instance is
        // first used in this method.
        AgentServiceClientSingleton.ServiceProvider =
          new DefaultServiceCollection()
            .AddSingleton(logger)
            .BuildServiceProvider();

        // Any existing wrapper is disposed before a new one is created.
        agentServiceClientWrapper?.Dispose();
        agentServiceClientWrapper = AgentServiceClientSingleton.Instance.Create();

        networkInterfaceOperationalStatusInfo = new NetworkInterfaceOperationalStatusInformation(logger);

        networkInterfaceOperationalStatusInfo
          .NetworkInterfaceOperational += NetworkInterfaceOperational;

        // Subscriptions happen only after setup succeeds. An earlier exception is logged and skips
        // them, yet "Service started." is still written.
        NetworkChange.NetworkAvailabilityChanged
          += (OnNetworkAvailabilityChanged);
      }
      catch (Exception e)
      {
        logger.Error(e);
      }

      logger.Information("Service started.");
    }

    protected override void OnStop()
    {
      try
      {
        logger.Information($"Stopping {BackupClientAgentService.Name}.");

        AgentServiceClientSingleton.Instance.Disconnect();

        base.OnStop();
      }
      catch (Exception e)
      {
        logger.Error(e);
      }
    }

    protected override void OnShutdown()
    {
      logger.Information("Detecting System Shutdown.");

      AgentServiceClientSingleton.Instance.Disconnect();

      base.OnShutdown();
    }


    /// <summary>
    /// Suspend queries and suspends disconnect the client. A failed suspend or any resume disposes
    /// the wrapper and creates a new one. Power events reach this method because
    /// CanHandlePowerEvent is set in InitializeComponent.
    /// </summary>
    protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
    {
      try
      {
        logger.Information("Detecting Power Event.  Power Status: " + powerStatus);

        switch (powerStatus)
        {
          // sleep
          case PowerBroadcastStatus.QuerySuspend:
          case PowerBroadcastStatus.Suspend:
            {
              AgentServiceClientSingleton.Instance.Disconnect();
              break;
            }

          // wake up
          case PowerBroadcastStatus.QuerySuspendFailed:
          case PowerBroadcastStatus.ResumeSuspend:
          case PowerBroadcastStatus.ResumeAutomatic:
          case PowerBroadcastStatus.ResumeCritical:
            {
              // restart
              agentServiceClientWrapper?.Dispose();
              agentServiceClientWrapper = AgentServiceClientSingleton.Instance.Create();
              break;
            }
        }

        return base.OnPowerEvent(powerStatus);
      }
      catch (Exception e)
      {
        logger.Error(e);
        // Returning true after an error lets the power request proceed.
        return true;
      }
    }

    /// <summary>
    /// Raised by NetworkInterfaceOperationalStatusInformation. It reinitializes the agent client
    /// only when the service reports it is unavailable, and logs any error instead of throwing.
    /// </summary>
    private void NetworkInterfaceOperational(object sender, EventArgs e)
    {
      try
      {
        if (!AgentServiceClientSingleton.Instance.GetServiceAvailability())
        {
          logger.Information("Agent Service is not available after network interface changes, reinitialize.");
          AgentServiceClientSingleton.Instance.ReInitialize();
        }
        else
        {
          logger.Information("Agent Service is available after network interface changes.");
        }
      }
      catch (Exception ex)
      {
        logger.Error(ex);
      }
    }

    /// <summary>
    /// components is disposed only when disposing is true, while the wrapper is disposed on every
    /// call.
    /// </summary>
    protected override void Dispose(
      bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();

      agentServiceClientWrapper?.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// CanHandlePowerEvent and CanShutdown make the host deliver calls to OnPowerEvent and
    /// OnShutdown. ServiceName matches the name used by the installer.
    /// </summary>
    private void InitializeComponent()
    {
      CanHandlePowerEvent = true;
      CanShutdown = true;
      ServiceName = BackupClientAgentService.Name;
    }
  }
}
