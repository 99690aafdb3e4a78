/*
 * Declares the advapi32 and kernel32 imports, flag values and structures used to open the service
 * manager, read and change a service's configuration and delayed-start flag, and log on as and
 * impersonate another account. Every import sets SetLastError, so after a false or zero return the
 * caller can read the Win32 error, for example through a new Win32Exception.
 */
using System;
using System.Runtime.InteropServices;

namespace ServiceController {
    /// <summary>
    /// The advapi32 service manager calls WindowsServiceApi makes.
    /// </summary>
    internal static class NativeMethods {
        /// <summary>
        /// Passed for a ChangeServiceConfig field that should keep its current value. Cast to uint
        /// it becomes 0xFFFFFFFF.
        /// </summary>
        internal const int SERVICE_NO_CHANGE = -1;

        [Flags]
        internal enum SCM_ACCESS : uint {
            SC_MANAGER_CONNECT = 0x0001,
            /// <summary>
            /// Both values are flags and can be combined with a bitwise or.
            /// </summary>
            GENERIC_READ = 0x80000000
        }

        [Flags]
        internal enum SERVICE_ACCESS : uint {
            /// <summary>
            /// Reading a configuration needs only SERVICE_QUERY_CONFIG. Changing the start type
            /// also needs SERVICE_CHANGE_CONFIG.
            /// </summary>
            SERVICE_QUERY_CONFIG = 0x0001,
            SERVICE_CHANGE_CONFIG = 0x0002
        }

        [Flags]
        internal enum ServiceType : uint {
            SERVICE_WIN32_OWN_PROCESS = 0x00000010,
            SERVICE_INTERACTIVE_PROCESS = 0x00000100
        }

        internal enum SERVICE_CONFIG : uint {
            /// <summary>
            /// The info level for the ...Config2 calls whose buffer holds a
            /// SERVICE_DELAYED_AUTO_START_INFO.
            /// </summary>
            SERVICE_CONFIG_DELAYED_AUTO_START_INFO = 3
        }

        /// <summary>
        /// Sequential Unicode layout matches the native wide structure. The strings are pointers
        /// into the buffer that QueryServiceConfig fills, so the structure is copied out of that
        /// buffer while it is still allocated.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct QUERY_SERVICE_CONFIG {
            public uint dwServiceType;
            public uint dwStartType;
            public uint dwErrorControl;
            public string lpBinaryPathName;
            public string lpLoadOrderGroup;
            public uint dwTagId;
            public string lpDependencies;
            public string lpServiceStartName;
            public string lpDisplayName;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct SERVICE_DELAYED_AUTO_START_INFO {
            /// <summary>
            /// Marshalled as a four-byte Win32 BOOL, to match the native field's size.
            /// </summary>
            [MarshalAs(UnmanagedType.Bool)]
            public bool fDelayedAutostart;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr OpenSCManager(string machineName, string databaseName, uint dwAccess);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern IntPtr OpenService(IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);

        /// <summary>
        /// Takes a raw buffer. With a buffer that is too small the call returns false and writes
        /// the size it needs to pcbBytesNeeded, so callers query twice.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool QueryServiceConfig(IntPtr hService, IntPtr lpServiceConfig, uint cbBufSize, out uint pcbBytesNeeded);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool QueryServiceConfig2(IntPtr hService, uint dwInfoLevel, IntPtr buffer, uint cbBufSize, out uint pcbBytesNeeded);

        /// <summary>
        /// A string passed as null keeps its current value. lpdwTagId is an IntPtr, so IntPtr.Zero
        /// can be passed when no tag is wanted.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool ChangeServiceConfig(IntPtr hService, uint nServiceType, uint nStartType, uint nErrorControl,
            string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId, string lpDependencies,
            string lpServiceStartName, string lpPassword, string lpDisplayName);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool ChangeServiceConfig2(IntPtr hService, int dwInfoLevel, IntPtr lpInfo);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool CloseServiceHandle(IntPtr hSCObject);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
            int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool ImpersonateLoggedOnUser(IntPtr hToken);

        /// <summary>
        /// Ends impersonation on the calling thread only.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool RevertToSelf();

        /// <summary>
        /// Closes the logon token. Service manager handles use CloseServiceHandle instead.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);
    }
}
