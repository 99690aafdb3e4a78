/*
 * Registers and removes a Windows service through PInvoke's AdvApi32 wrappers for the service
 * control manager. Each public method opens the manager with full access and then a service
 * handle, and the using blocks close both handles even when a step throws. Each failing Win32 call
 * becomes a Win32Exception built from the last PInvoke error code, so callers see the system's
 * error text.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using PInvoke;

namespace ManagementServer.Web
{
    /// <summary>
    /// Installs and removes the web server's Windows service through the service control manager.
    /// </summary>
    public static class WindowsServiceManager
    {
        /// <summary>
        /// Creates an own-process service that runs serviceStartCommand, then sets its description
        /// in a second call, because CreateService takes no description.
        /// </summary>
        public static void InstallService(string serviceName, string displayName, string description, string serviceStartCommand, AdvApi32.ServiceStartType startType)
        {
            using (var manager = OpenManager())
            using (var service = AdvApi32.CreateService(manager, serviceName, displayName, AdvApi32.ServiceAccess.SERVICE_ALL_ACCESS,
                       AdvApi32.ServiceType.SERVICE_WIN32_OWN_PROCESS, startType, AdvApi32.ServiceErrorControl.SERVICE_ERROR_NORMAL,
                       serviceStartCommand, null, System.IntPtr.Zero, null, null, null))
            {
                // An invalid handle here means CreateService failed, for example because a service
                // with that name already exists.
                ThrowIfInvalid(service);

                var serviceDescription = new AdvApi32.ServiceDescription { lpDescription = description };
                if (!AdvApi32.ChangeServiceConfig2(service, AdvApi32.ServiceInfoLevel.SERVICE_CONFIG_DESCRIPTION, ref serviceDescription))
                {
                    throw new Win32Exception(Marshal.GetLastPInvokeError());
                }
            }
        }

        /// <summary>
        /// Stops the service when it runs, then deletes it.
        /// </summary>
        public static void StopAndDeleteService(string serviceName)
        {
            using (var manager = OpenManager())
            using (var service = AdvApi32.OpenService(manager, serviceName, AdvApi32.ServiceAccess.SERVICE_ALL_ACCESS))
            {
                ThrowIfInvalid(service);

                var status = new AdvApi32.SERVICE_STATUS();
                // If the status query fails, the code skips the stop and still tries to delete the
                // service.
                if (AdvApi32.QueryServiceStatus(service, ref status) && status.dwCurrentState != AdvApi32.ServiceState.SERVICE_STOPPED)
                {
                    if (!AdvApi32.ControlService(service, AdvApi32.ServiceControl.SERVICE_CONTROL_STOP, ref status))
                    {
                        throw new Win32Exception(Marshal.GetLastPInvokeError());
                    }
                }

                // DeleteService only marks the service for deletion. The manager removes it once
                // it has stopped and all its handles are closed.
                if (!AdvApi32.DeleteService(service))
                {
                    throw new Win32Exception(Marshal.GetLastPInvokeError());
                }
            }
        }

        private static AdvApi32.SafeServiceHandle OpenManager()
        {
            var manager = AdvApi32.OpenSCManager(null, null, AdvApi32.ServiceManagerAccess.SC_MANAGER_ALL_ACCESS);
            ThrowIfInvalid(manager);
            return manager;
        }

        /// <summary>
        /// Reads the last error right after the failing call, before another PInvoke call can
        /// overwrite it.
        /// </summary>
        private static void ThrowIfInvalid(AdvApi32.SafeServiceHandle handle)
        {
            if (handle.IsInvalid)
            {
                throw new Win32Exception(Marshal.GetLastPInvokeError());
            }
        }
    }
}
