/*
 * Hosts the agent as a Windows service and hands its connection lifecycle to
 * AgentServiceClientFactory. OnStart passes setup to a separate thread running DoWork, which
 * creates the client and subscribes to network events. Stop, shutdown and suspend disconnect the
 * client, and the resume paths create it again. Network changes call ReInitialize only when
 * GetServiceAvailability reports the service unreachable. The factory is the only state these
 * handlers share, and service-control, power and network callbacks can arrive on different
 * threads.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Threading;
using System.Net.NetworkInformation;
using System.ServiceModel;

namespace ManagementServer.Agent.Service
{
    public class Service1 : ServiceBase
    {
        #region Private Attributes

        private Thread ServiceThread;

        private System.ComponentModel.IContainer components;

        #endregion

        #region Public Methods

        public Service1()
        {
            // Sets the service name and enables CanHandlePowerEvent and CanShutdown. Without
            // these, ServiceBase would not call OnPowerEvent or OnShutdown.
            InitializeComponent();
        }

        #endregion

        #region Protected Methods

        protected override void OnStart(string[] args)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Starting Backup Client Agent Service...");
            // Only thread creation and start happen here, so OnStart returns quickly. The
            // 30-second request extends how long the Service Control Manager waits for the start
            // to finish.
            try
            {
                //Specify a timeout value for the Start command to complete
                RequestAdditionalTime(30000);

                //Create a background thread from the MainLoop method
                ServiceThread = new Thread(new ThreadStart(DoWork));

                //Start the MainLoop thread
                ServiceThread.Start();
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString());
                // Rethrowing makes the service fail to start rather than run without its worker
                // thread.
                throw;
            }
        }

        /// <summary>
        /// Runs once on the worker thread. Any failure in client creation or event subscription
        /// ends the whole process with the current exit code.
        /// </summary>
        protected void DoWork()
        {
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Starting Service...");
                AgentServiceClientFactory.Create();
                //Add Network Availability Change
                NetworkInterfaceOperationalStatusInformation networkInterOperation = new NetworkInterfaceOperationalStatusInformation();
                networkInterOperation.NetworkInterfaceOperational += NetworkInterfaceOperational;
                NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString());
                Environment.Exit(Environment.ExitCode);
            }
            // Reached only when setup succeeded, because Environment.Exit does not return.
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Service started.");
        }

        protected override void OnStop()
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Stopping Backup Client Agent Service.");
            // Stopping disconnects the factory's client before the base class finishes the stop.
            AgentServiceClientFactory.Disconnect();
            base.OnStop();
        }

        protected override void OnShutdown()
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Detecting System Shutdown.");
            // System shutdown takes the same disconnect path as a normal stop.
            AgentServiceClientFactory.Disconnect();
            base.OnShutdown();
        }

        /// <summary>
        /// Disconnects on suspend and creates the client again on resume or cancelled suspend.
        /// Battery, OEM and status-change events are only logged. The return value comes from the
        /// base class.
        /// </summary>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Detecting Power Event.  Power Status: " + powerStatus.ToString());
            // Ref: https://msdn.microsoft.com/en-US/library/aa372136(VS.85).aspx
            switch (powerStatus)
            {
                case PowerBroadcastStatus.BatteryLow: { break; }
                case PowerBroadcastStatus.OemEvent: { break; }
                case PowerBroadcastStatus.PowerStatusChange: { break; }
                // The disconnect already happens at the query, before the system has committed to
                // suspending.
                case PowerBroadcastStatus.QuerySuspend:
                case PowerBroadcastStatus.Suspend:
                    {
                        AgentServiceClientFactory.Disconnect();
                        break;
                    }
                // A failed suspend query means the system stays awake, so the connection dropped
                // at QuerySuspend is created again.
                case PowerBroadcastStatus.QuerySuspendFailed:
                case PowerBroadcastStatus.ResumeCritical:
                case PowerBroadcastStatus.ResumeSuspend:
                case PowerBroadcastStatus.ResumeAutomatic:
                    {
                        AgentServiceClientFactory.Create();
                        break;
                    }
            }
            return base.OnPowerEvent(powerStatus);
        }
        /// <summary>
        /// Checks reachability after an interface status change and reinitializes only on failure.
        /// The event arguments are not inspected.
        /// </summary>
        private void NetworkInterfaceOperational(object sender, EventArgs e)
        {
            if (!AgentServiceClientFactory.GetServiceAvailability())
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Agent Service is not available after network interface changes, reinitialize.");
                AgentServiceClientFactory.ReInitialize();
            }
            else
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Agent Service is available after network interface changes.");
            }
        }
        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Detecting network availability changed.  Network is {0}.", e.IsAvailable ? "available" : "unavailable"));
            // Losing the network needs no action here. Only a return to availability triggers the
            // check and a possible ReInitialize.
            if (e.IsAvailable)
            {
                bool available = AgentServiceClientFactory.GetServiceAvailability();
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Agent Service is {0} after network availability changed.", available ? "available" : "unavailable"));
                if (!available)
                {
                    AgentServiceClientFactory.ReInitialize();
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanHandlePowerEvent = true;
            this.CanShutdown = true;
            this.ServiceName = "Backup Client Agent Service";
        }

        #endregion
    }

}
