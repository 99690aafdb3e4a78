using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Management.Instrumentation;
using System.Runtime.InteropServices;
using System.ServiceProcess;

using WindowsAPI;

namespace ServiceInstallerEx
{
    /// <summary>
    /// This class extends ServiceInstaller class by adding support to recovery options. It is using  ChangeServiceConfig2 
    /// and SERVICE_FAILURE_ACTIONS api functions to change the service recovery options.
    /// 
    /// To add recovery options to your service install project, add a new class to your project. Change 
    /// the base class of the new class to ServiceInstallerEx.ServiceInstallerEx.
    /// </summary>
    public class ServiceInstallerEx : ServiceInstaller
    {
        // Failure actions and their delay time (in milliseconds) - defined by the enumeration
        private readonly List<WindowsAPI.WindowsAPI.SC_ACTION> failureActions;

        // Period without failures, in milliseconds, after which the fail count is reset.
        private int failResetPeriod = 0;

        // Restart machine if service fails is sent to something other than restart - message
        // is broadcast to users warning machine restart is imminent.
        private string failRebootMessage = string.Empty;

        // Command to run if service fails - Actions must be RunCommand. Services running a service control
        // manager can not use interactive programs, utilities that wait for user input, registry, network 
        // drive mappings, user profiles, and so forth.
        private string failRunCommand = string.Empty;

        #region Properties

        /// <summary>
        /// Number of milli-seconds to wait before resetting the fail count. If you set this property to a
        /// negative number, the fail count will never get reset.
        /// </summary>
        public int FailResetPeriod
        {
            // Any negative value is stored as -1, e.g. -500 becomes -1. As a DWORD this is
            // 0xFFFFFFFF, which means the fail count is never reset.
            set
            {
                if (value < 0)
                {
                    failResetPeriod = -1;
                }
                else
                {
                    failResetPeriod = value;
                }
            }
        }

        /// <summary>
        /// Message to be broadcasted to server users before rebooting in the event that the service fails. This
        /// message is sent only to local users if the service controller is not running. This member is 
        /// ignored if the service does not configure a restart service failure action.
        /// </summary>
        public string FailRebootMessage
        {
            set
            {
                this.failRebootMessage = value;
            }
        }

        /// <summary>
        /// Command to be run when the service fails. The command executes under the account of the service control
        /// manager that runs the service. 
        /// </summary>
        public string FailRunCommand
        {
            set
            {
                this.failRunCommand = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public ServiceInstallerEx()
        {
            this.failureActions = new List<WindowsAPI.WindowsAPI.SC_ACTION>();
            // Recovery options are applied on Committed, after the base installer has registered
            // the service under ServiceName.
            this.Committed += new InstallEventHandler(this.UpdateServiceConfig);
        }

        /// <summary>
        /// Use this method to defined what actions to take when service fails
        /// </summary>
        /// <param name="recoverAction">Recovery action to run</param>
        /// <param name="delay">Delay in milliseconds before running the recovery action.</param>
        public void DefineRecoverAction(WindowsAPI.WindowsAPI.SC_ACTION_TYPE recoverAction, UInt32 delay)
        {
            WindowsAPI.WindowsAPI.SC_ACTION failAction = new WindowsAPI.WindowsAPI.SC_ACTION();
            failAction.Type = recoverAction;
            failAction.Delay = delay;

            // The order of calls is kept: the first action runs on the first failure, the second
            // on the second, and the last on every failure after that.
            this.failureActions.Add( failAction );
        }
        /// <summary>
        /// This is the event handler for the service install Committed event. Use the system api to 
        /// change the current service
        /// </summary>
        /// <param name="sender">Object that fires the event</param>
        /// <param name="e">Event arguments</param>
        private void UpdateServiceConfig(object sender, InstallEventArgs e)
        {
            // With no actions defined, the service's existing recovery settings are left untouched
            // and nothing is logged.
            if (this.failureActions.Count == 0) return;

            try
            {
                using (SafeServiceHandle scmHandle = WindowsAPI.WindowsAPI.OpenSCManager(null, null, (uint)WindowsAPI.WindowsAPI.SCM_ACCESS.SC_MANAGER_ALL_ACCESS))
                {
                    // Win32Exception with no arguments takes the thread's last Win32 error.
                    if (scmHandle.IsInvalid) throw new System.ComponentModel.Win32Exception();

                    using (SafeServiceHandle svcHandle = WindowsAPI.WindowsAPI.OpenService(scmHandle, ServiceName, (uint)WindowsAPI.WindowsAPI.SERVICE_TYPE_ACCESS.SERVICE_ALL_ACCESS))
                    {
                        if (svcHandle.IsInvalid) throw new System.ComponentModel.Win32Exception();

                        // Move the action list into unmanaged memory
                        int actionSize = Marshal.SizeOf(typeof(WindowsAPI.WindowsAPI.SC_ACTION));
                        // The actions form one contiguous array. For example, if SC_ACTION
                        // marshals to 8 bytes, three actions take 24 bytes and the third starts at
                        // offset 16.
                        IntPtr actionBuffer = Marshal.AllocHGlobal(actionSize * this.failureActions.Count);
                        // The pointer is stepped as a long so the arithmetic holds for 64-bit
                        // addresses.
                        long p = (long)actionBuffer;

                        for (int i = 0; i < this.failureActions.Count; i++)
                        {
                            // fDeleteOld is false because the memory was just allocated and holds
                            // nothing to release.
                            Marshal.StructureToPtr(this.failureActions[i], (IntPtr)p, false);
                            p += actionSize;
                        }

                        // Populate the failuer action structure
                        WindowsAPI.WindowsAPI.SERVICE_FAILURE_ACTIONS failureActions = new WindowsAPI.WindowsAPI.SERVICE_FAILURE_ACTIONS();
                        failureActions.cActions = this.failureActions.Count;
                        failureActions.dwResetPeriod = this.failResetPeriod;
                        failureActions.lpCommand = this.failRunCommand;
                        failureActions.lpRebootMsg = this.failRebootMessage;
                        // The structure only points to actionBuffer, so that buffer must stay
                        // allocated until ChangeServiceConfig2 returns.
                        failureActions.lpsaActions = actionBuffer;

                        // Move the SERVIE_FAILURE_ACTIONS object into unmanage memory.
                        IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WindowsAPI.WindowsAPI.SERVICE_FAILURE_ACTIONS)));
                        try
                        {
                            Marshal.StructureToPtr(failureActions, buffer, false);

                            if (!WindowsAPI.WindowsAPI.ChangeServiceConfig2(svcHandle, ServiceInfoLevel.SERVICE_CONFIG_FAILURE_ACTIONS, buffer))
                            {
                                throw new System.ComponentModel.Win32Exception();
                            }
                        }
                        finally
                        {
                            // Both blocks are freed whether the call succeeded or threw.
                            Marshal.FreeHGlobal(actionBuffer);
                            Marshal.FreeHGlobal(buffer);
                        }
                    }
                }
            }
            catch (Exception fault)
            {
                // Errors are logged, not rethrown, so a failure here does not undo a committed
                // install.
                this.LogInstallMessage(EventLogEntryType.Error, fault.ToString());
            }
        }

        /// <summary>
        /// This method is used to display and log service installation messages.
        /// </summary>
        /// <param name="logLevel">Logger level</param>
        /// <param name="msg">Message to display and log</param>
        private void LogInstallMessage(EventLogEntryType logLevel, string msg)
        {
            Console.WriteLine(msg);

            try
            {
                // The service name is used as the event source. Any failure to write is printed to
                // the console instead of being thrown.
                EventLog.WriteEntry(this.ServiceName, msg, logLevel);
            }
            catch (Exception fault)
            {
                Console.WriteLine(fault.ToString());
            }
        }
        #endregion
    }
}
