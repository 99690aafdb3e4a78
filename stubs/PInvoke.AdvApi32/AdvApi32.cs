// Stands in for PInvoke.AdvApi32's service control manager functions (OpenSCManager, CreateService,
// ChangeServiceConfig2, OpenService, QueryServiceStatus, ControlService, DeleteService). There is no Windows
// service control manager here: the service database is a folder (ADVAPI32_SCM_DIRECTORY, else advapi32-scm under
// the temp folder) holding one file per service with its configuration and state. Failures set the Win32 error
// code that the real functions set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace PInvoke
{
    public static class AdvApi32
    {
        public const int ERROR_SERVICE_DOES_NOT_EXIST = 1060;
        public const int ERROR_SERVICE_NOT_ACTIVE = 1062;
        public const int ERROR_SERVICE_MARKED_FOR_DELETE = 1072;
        public const int ERROR_SERVICE_EXISTS = 1073;
        public const int ERROR_INVALID_HANDLE = 6;

        public enum ServiceManagerAccess : uint { SC_MANAGER_CONNECT = 0x0001, SC_MANAGER_CREATE_SERVICE = 0x0002, SC_MANAGER_ALL_ACCESS = 0xF003F }

        [Flags]
        public enum ServiceAccess : uint { SERVICE_QUERY_STATUS = 0x0004, SERVICE_STOP = 0x0020, DELETE = 0x10000, SERVICE_ALL_ACCESS = 0xF01FF }

        public enum ServiceType : uint { SERVICE_WIN32_OWN_PROCESS = 0x00000010 }

        public enum ServiceStartType : uint { SERVICE_AUTO_START = 0x00000002, SERVICE_DEMAND_START = 0x00000003, SERVICE_DISABLED = 0x00000004 }

        public enum ServiceErrorControl : uint { SERVICE_ERROR_NORMAL = 0x00000001 }

        public enum ServiceInfoLevel : uint { SERVICE_CONFIG_DESCRIPTION = 1 }

        public enum ServiceControl : uint { SERVICE_CONTROL_STOP = 0x00000001 }

        public enum ServiceState : uint { SERVICE_STOPPED = 1, SERVICE_START_PENDING = 2, SERVICE_STOP_PENDING = 3, SERVICE_RUNNING = 4 }

        [StructLayout(LayoutKind.Sequential)]
        public struct SERVICE_STATUS
        {
            public ServiceType dwServiceType;
            public ServiceState dwCurrentState;
            public uint dwControlsAccepted;
            public uint dwWin32ExitCode;
            public uint dwServiceSpecificExitCode;
            public uint dwCheckPoint;
            public uint dwWaitHint;
        }

        public struct ServiceDescription
        {
            public string lpDescription;
        }

        /// <summary>A handle on the service database or on one service in it.</summary>
        public class SafeServiceHandle : SafeHandle
        {
            private static int nextHandle;

            internal SafeServiceHandle(string serviceName, bool valid) : base(IntPtr.Zero, true)
            {
                ServiceName = serviceName;
                if (valid)
                {
                    SetHandle(new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)));
                }
            }

            internal string ServiceName { get; }

            public override bool IsInvalid => handle == IntPtr.Zero;

            /// <summary>
            /// Does nothing here; the real handle is closed with CloseServiceHandle.
            /// </summary>
            protected override bool ReleaseHandle() => true;
        }

        private static string Database => Environment.GetEnvironmentVariable("ADVAPI32_SCM_DIRECTORY") ?? Path.Combine(Path.GetTempPath(), "advapi32-scm");

        private static string ServiceFile(string serviceName) => Path.Combine(Database, Uri.EscapeDataString(serviceName.ToLowerInvariant()) + ".service");

        /// <summary>
        /// Ignores the machine name, database name and requested access and always succeeds, while
        /// the real function can fail, for example with access denied.
        /// </summary>
        public static SafeServiceHandle OpenSCManager(string lpMachineName, string lpDatabaseName, ServiceManagerAccess dwDesiredAccess)
        {
            Directory.CreateDirectory(Database);
            return new SafeServiceHandle(null, true);
        }

        /// <summary>
        /// Access rights, load order group, dependencies and password are ignored here, and no
        /// handle's access is checked by any function, while the real service control manager
        /// checks each handle's granted access.
        /// </summary>
        public static SafeServiceHandle CreateService(SafeServiceHandle hSCManager, string lpServiceName, string lpDisplayName, ServiceAccess dwDesiredAccess,
            ServiceType dwServiceType, ServiceStartType dwStartType, ServiceErrorControl dwErrorControl, string lpBinaryPathName,
            string lpLoadOrderGroup, IntPtr lpdwTagId, string lpDependencies, string lpServiceStartName, string lpPassword)
        {
            if (hSCManager == null || hSCManager.IsInvalid)
            {
                return Fail(ERROR_INVALID_HANDLE);
            }

            if (File.Exists(ServiceFile(lpServiceName)))
            {
                return Fail(ERROR_SERVICE_EXISTS);
            }

            Write(lpServiceName, new Dictionary<string, string>
            {
                ["ServiceName"] = lpServiceName,
                ["DisplayName"] = lpDisplayName,
                ["ServiceType"] = dwServiceType.ToString(),
                ["StartType"] = dwStartType.ToString(),
                ["ErrorControl"] = dwErrorControl.ToString(),
                ["BinaryPathName"] = lpBinaryPathName,
                ["ServiceStartName"] = lpServiceStartName ?? "LocalSystem",
                ["Description"] = string.Empty,
                ["State"] = ServiceState.SERVICE_STOPPED.ToString()
            });
            return new SafeServiceHandle(lpServiceName, true);
        }

        /// <summary>
        /// Ignores dwInfoLevel and always sets the description.
        /// </summary>
        public static bool ChangeServiceConfig2(SafeServiceHandle hService, ServiceInfoLevel dwInfoLevel, ref ServiceDescription lpInfo)
        {
            var service = Read(hService);
            if (service == null)
            {
                return false;
            }

            service["Description"] = lpInfo.lpDescription ?? string.Empty;
            Write(hService.ServiceName, service);
            return true;
        }

        public static SafeServiceHandle OpenService(SafeServiceHandle hSCManager, string lpServiceName, ServiceAccess dwDesiredAccess)
        {
            if (hSCManager == null || hSCManager.IsInvalid)
            {
                return Fail(ERROR_INVALID_HANDLE);
            }

            return File.Exists(ServiceFile(lpServiceName)) ? new SafeServiceHandle(lpServiceName, true) : Fail(ERROR_SERVICE_DOES_NOT_EXIST);
        }

        public static bool QueryServiceStatus(SafeServiceHandle hService, ref SERVICE_STATUS lpServiceStatus)
        {
            var service = Read(hService);
            if (service == null)
            {
                return false;
            }

            // Fills only these two fields, while the real function fills the whole structure.
            lpServiceStatus.dwServiceType = ServiceType.SERVICE_WIN32_OWN_PROCESS;
            lpServiceStatus.dwCurrentState = Enum.Parse<ServiceState>(service["State"]);
            return true;
        }

        public static bool ControlService(SafeServiceHandle hService, ServiceControl dwControl, ref SERVICE_STATUS lpServiceStatus)
        {
            var service = Read(hService);
            if (service == null)
            {
                return false;
            }

            if (service["State"] == ServiceState.SERVICE_STOPPED.ToString())
            {
                Marshal.SetLastPInvokeError(ERROR_SERVICE_NOT_ACTIVE);
                return false;
            }

            // Any control code stops the service at once, while the real function passes the code
            // to the service, which reports its own state.
            service["State"] = ServiceState.SERVICE_STOPPED.ToString();
            Write(hService.ServiceName, service);
            lpServiceStatus.dwCurrentState = ServiceState.SERVICE_STOPPED;
            return true;
        }

        public static bool DeleteService(SafeServiceHandle hService)
        {
            if (Read(hService) == null)
            {
                return false;
            }

            // Deletes at once, while the real function only marks the service for deletion until
            // its handles are closed.
            File.Delete(ServiceFile(hService.ServiceName));
            return true;
        }

        private static SafeServiceHandle Fail(int error)
        {
            Marshal.SetLastPInvokeError(error);
            return new SafeServiceHandle(null, false);
        }

        private static Dictionary<string, string> Read(SafeServiceHandle hService)
        {
            if (hService == null || hService.IsInvalid || hService.ServiceName == null)
            {
                Marshal.SetLastPInvokeError(ERROR_INVALID_HANDLE);
                return null;
            }

            if (!File.Exists(ServiceFile(hService.ServiceName)))
            {
                Marshal.SetLastPInvokeError(ERROR_SERVICE_MARKED_FOR_DELETE);
                return null;
            }

            return File.ReadAllLines(ServiceFile(hService.ServiceName))
                .Select(x => x.Split('=', 2))
                .ToDictionary(x => x[0], x => x[1]);
        }

        private static void Write(string serviceName, Dictionary<string, string> service)
        {
            File.WriteAllLines(ServiceFile(serviceName), service.Select(x => x.Key + "=" + (x.Value ?? string.Empty).Replace('\n', ' ')));
        }
    }
}
