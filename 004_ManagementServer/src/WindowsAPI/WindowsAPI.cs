/*
 * Declares the service manager imports, access rights and failure-action structures needed to set
 * a service's recovery actions. It also declares a safe handle type that closes service manager
 * handles when disposed or finalized. OSInfo reports the running system from Environment.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace WindowsAPI
{
    /// <summary>
    /// The service manager calls and structures ServiceInstallerEx uses to set a service's recovery actions.
    /// </summary>
    public static class WindowsAPI
    {
        /// <summary>
        /// The values match the native SC_ACTION_TYPE, so they cross to the native side unchanged.
        /// </summary>
        public enum SC_ACTION_TYPE : uint
        {
            SC_ACTION_NONE = 0,
            SC_ACTION_RESTART = 1,
            SC_ACTION_REBOOT = 2,
            SC_ACTION_RUN_COMMAND = 3
        }

        [Flags]
        public enum SCM_ACCESS : uint
        {
            SC_MANAGER_ALL_ACCESS = 0xF003F
        }

        [Flags]
        public enum SERVICE_TYPE_ACCESS : uint
        {
            SERVICE_ALL_ACCESS = 0xF01FF
        }

        /// <summary>
        /// One recovery action. Delay is the wait in milliseconds before the action runs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SC_ACTION
        {
            public SC_ACTION_TYPE Type;
            public uint Delay;
        }

        /// <summary>
        /// lpsaActions points at cActions SC_ACTION structures laid out back to back in unmanaged
        /// memory. dwResetPeriod is in seconds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SERVICE_FAILURE_ACTIONS
        {
            public int dwResetPeriod;
            public string lpRebootMsg;
            public string lpCommand;
            public int cActions;
            public IntPtr lpsaActions;
        }

        /// <summary>
        /// Returning SafeServiceHandle lets the marshaller wrap the handle, so it is closed even if
        /// the caller throws. A failed open gives a handle with IsInvalid true.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern SafeServiceHandle OpenSCManager(string machineName, string databaseName, uint dwAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern SafeServiceHandle OpenService(SafeServiceHandle hSCManager, string lpServiceName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ChangeServiceConfig2(SafeServiceHandle hService, ServiceInfoLevel dwInfoLevel, IntPtr lpInfo);

        /// <summary>
        /// Takes a raw IntPtr because its caller is ReleaseHandle, which closes the handle that the
        /// SafeServiceHandle itself holds.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool CloseServiceHandle(IntPtr hSCObject);
    }

    public enum ServiceInfoLevel : uint
    {
        SERVICE_CONFIG_FAILURE_ACTIONS = 2
    }

    /// <summary>A service manager handle, closed when disposed.</summary>
    public sealed class SafeServiceHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing true makes this object own the native handle and release it.
        /// </summary>
        public SafeServiceHandle() : base(true)
        {
        }

        /// <summary>
        /// The runtime calls this once, on dispose or finalization, and only for a valid handle.
        /// Zero and -1 count as invalid, so a failed open is never closed.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return WindowsAPI.CloseServiceHandle(handle);
        }
    }

    /// <summary>The operating system the agent runs on, as the agent reports it to the management server.</summary>
    public class OSInfo
    {
        public int PlatformId
        {
            get { return (int)Environment.OSVersion.Platform; }
        }

        public string Name
        {
            get { return Environment.OSVersion.VersionString; }
        }

        public string Edition
        {
            // The platform enum's name, for example Win32NT, and not a product edition.
            get { return Environment.OSVersion.Platform.ToString(); }
        }

        public string ServicePack
        {
            get { return Environment.OSVersion.ServicePack; }
        }

        public int Architecture
        {
            // Reports the width of the operating system, not of the process: a 32-bit process on
            // 64-bit Windows still gives 64.
            get { return Environment.Is64BitOperatingSystem ? 64 : 32; }
        }

        public Version Version
        {
            get { return Environment.OSVersion.Version; }
        }
    }
}
