/*
 * Reads and changes the configuration of one Windows service on a given machine through the native
 * Service Control Manager calls. Each method follows the same sequence: open the manager database
 * with OpenSCManager, open the service with the access rights that method asks for, query or
 * change its configuration, then close both handles and free any unmanaged buffer in a finally
 * block. The constructor fixes the machine name, service name and optional credentials, and every
 * call shares them. Of the credentials, only GetLogOnUserName uses them, to impersonate before it
 * connects. Each failed open, query or change call is turned into an Exception whose message
 * carries the Win32 error code and its system text.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace ServiceController {
    /// <summary>
    /// Class to access the Windows Service API using the P/Invoke layer of .NET .
    /// </summary>
    public class WindowsServiceApi {
        /// <summary>
        /// Gets the path and command line options of the service name via P/Invoke 
        /// </summary>
        /// <returns>The path to the service executable</returns>
        internal string GetBinaryPathName() {
            // All three start at zero so the finally block can tell whether the buffer was ever
            // allocated. The handles are closed there on every exit path, including the early
            // throws below.
            IntPtr bufPtr = new IntPtr(0);
            IntPtr scmHandle = new IntPtr(0);
            IntPtr svcHandle = new IntPtr(0);
            try {
                // Open a handle to the SC Manager database. 
                scmHandle = NativeMethods.OpenSCManager(
                    this.machineName,    // local machine
                    null,                // ServicesActive database
                    (uint)NativeMethods.SCM_ACCESS.SC_MANAGER_CONNECT);   // no access to call EnumerateServicesStatus will be denied. Minimum required access allows just to call QueryServiceConfig later.

                // OpenSCManager returns a zero handle on failure. The Win32 error is read straight
                // away, before another native call can replace it, and Win32Exception supplies the
                // matching system message text.
                if (scmHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenSCManager failed with error " + i1err + " : " + s1err);
                }

                // Only SERVICE_QUERY_CONFIG is requested, because this method just reads the
                // configuration. A service name that does not exist, or too few rights, makes this
                // return zero and throw.
                svcHandle = NativeMethods.OpenService(scmHandle, this.serviceName, (uint)NativeMethods.SERVICE_ACCESS.SERVICE_QUERY_CONFIG);

                if (svcHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenService failed with error " + i1err + " : " + s1err);
                }

                uint bytesNeeded;
                // This is the first call of a two-call sizing pattern. With a zero buffer and zero
                // length the call cannot succeed, and it reports in bytesNeeded the size that the
                // structure plus its strings require.
                bool flag = NativeMethods.QueryServiceConfig(svcHandle, IntPtr.Zero, 0, out bytesNeeded);
                if (!flag && Marshal.GetLastWin32Error() != 122) { // 122, ERR_INSUFFICIENT_BUFFER, does not need to be treated as an error here.
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed with error: " + i1err + " : " + s1err);
                }
                // Allocates exactly the reported size. Convert.ToInt32 throws OverflowException if
                // bytesNeeded exceeds int.MaxValue, and the block is freed in finally.
                bufPtr = Marshal.AllocHGlobal(Convert.ToInt32(bytesNeeded));

                // The second call fills the buffer, which now has the reported size, so any
                // failure here is treated as an error.
                flag = NativeMethods.QueryServiceConfig(svcHandle, bufPtr, bytesNeeded, out bytesNeeded);
                if (!flag) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed with error: " + i1err + " : " + s1err);
                }

                // Marshal.PtrToStructure reads the QUERY_SERVICE_CONFIG layout from the start of
                // the buffer into a managed struct.
                NativeMethods.QUERY_SERVICE_CONFIG oQueryServiceConfig = (NativeMethods.QUERY_SERVICE_CONFIG)Marshal.PtrToStructure(bufPtr, typeof(NativeMethods.QUERY_SERVICE_CONFIG));
                // Trim removes double quotes only at the two ends, so command line options after
                // the path stay in the result. Example: a configured value of "C:\Svc\app.exe",
                // including its quotes, is returned as C:\Svc\app.exe.
                return oQueryServiceConfig.lpBinaryPathName.Trim('"');
            }
            finally {
                // Close handles
                NativeMethods.CloseServiceHandle(scmHandle);
                NativeMethods.CloseServiceHandle(svcHandle);
                // Clean up
                if (bufPtr != IntPtr.Zero) {
                    Marshal.FreeHGlobal(bufPtr);
                }
            }
        }
        /// <summary>
        /// Gets the log on user name of the given service name via P/ invoke
        /// </summary>
        /// <returns>The login account the service is configured to start as</returns>
        internal string GetLogOnUserName() {
            // Same open, size and query sequence as GetBinaryPathName, but the manager is opened
            // with GENERIC_READ and the work may run under another identity.
            IntPtr bufPtr = new IntPtr(0);
            IntPtr scmHandle = new IntPtr(0);
            IntPtr svcHandle = new IntPtr(0);
            ImpersonateUser impersonateUser = null;
            // When the constructor was given a user name, an ImpersonateUser is built from the
            // stored domain, user name and password, and Impersonate is called before the manager
            // is opened. With a null user name nothing is impersonated and the current identity is
            // used.
            if (username != null) {
                impersonateUser = new ImpersonateUser(domain, username, password);
                impersonateUser.Impersonate();
            }
            try {
                // Open a handle to the SC Manager database. 
                scmHandle = NativeMethods.OpenSCManager(
                    this.machineName,    // local machine
                    null,                // ServicesActive database
                    (uint)NativeMethods.SCM_ACCESS.GENERIC_READ);                // read access

                if (scmHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenSCManager failed: " + i1err + " : " + s1err);
                }

                svcHandle = NativeMethods.OpenService(scmHandle, this.serviceName, (uint)NativeMethods.SERVICE_ACCESS.SERVICE_QUERY_CONFIG);

                if (svcHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenService failed: " + i1err + " : " + s1err);
                }

                uint bytesNeeded;
                // Same two-call sizing as the other queries: this first call only reports
                // bytesNeeded.
                bool flag = NativeMethods.QueryServiceConfig(svcHandle, IntPtr.Zero, 0, out bytesNeeded);
                if (!flag && Marshal.GetLastWin32Error() != 122) { // 122, ERR_INSUFFICIENT_BUFFER, does not need to be treated as an error here.
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed: " + i1err + " : " + s1err);
                }
                bufPtr = Marshal.AllocHGlobal(Convert.ToInt32(bytesNeeded));

                // The second query fills the buffer that was allocated with the reported size.
                flag = NativeMethods.QueryServiceConfig(svcHandle, bufPtr, bytesNeeded, out bytesNeeded);
                if (!flag) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed: " + i1err + " : " + s1err);
                }

                NativeMethods.QUERY_SERVICE_CONFIG oQueryServiceConfig = (NativeMethods.QUERY_SERVICE_CONFIG)Marshal.PtrToStructure(bufPtr, typeof(NativeMethods.QUERY_SERVICE_CONFIG));
                // lpServiceStartName is the account the service logs on as, returned as stored in
                // the configuration without any translation.
                return oQueryServiceConfig.lpServiceStartName;
            }
            finally {
                // Close handles
                NativeMethods.CloseServiceHandle(scmHandle);
                NativeMethods.CloseServiceHandle(svcHandle);
                // Clean up
                if (bufPtr != IntPtr.Zero) {
                    Marshal.FreeHGlobal(bufPtr);
                }

                // Disposed last, after the handles are closed and the buffer is freed, so those
                // cleanup calls still run after the Impersonate call made at the start.
                if (impersonateUser != null) {
                    impersonateUser.Dispose();
                }
            }
        }

        /// <summary>
        /// Sets the login account a service is to start as for a given service name via P/ Invoke
        /// </summary>
        /// <param name="userName">The login account</param>
        /// <param name="userPassword">The logon password</param>
        internal void SetLogOn(string userName, string userPassword) {
            // Changes the logon account and password together with the service type. Every other
            // setting is passed as no-change or null.
            IntPtr bufPtr = System.IntPtr.Zero;
            IntPtr scmHandle = System.IntPtr.Zero;
            IntPtr svcHandle = System.IntPtr.Zero;
            try {
                // Open a handle to the SC Manager database. 
                scmHandle = NativeMethods.OpenSCManager(
                    this.machineName,    // local machine
                    null,                // ServicesActive database
                    (uint)(NativeMethods.SCM_ACCESS.SC_MANAGER_CONNECT));                // connect access

                if (scmHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenSCManager failed with error " + i1err + " : " + s1err);
                }

                // Opened with both query and change rights; ChangeServiceConfig below needs
                // SERVICE_CHANGE_CONFIG.
                svcHandle = NativeMethods.OpenService(scmHandle, this.serviceName, (uint)(NativeMethods.SERVICE_ACCESS.SERVICE_QUERY_CONFIG | NativeMethods.SERVICE_ACCESS.SERVICE_CHANGE_CONFIG));

                if (svcHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenService failed with error " + i1err + " : " + s1err);
                }

                uint bytesNeeded;
                bool flag = NativeMethods.QueryServiceConfig(svcHandle, IntPtr.Zero, 0, out bytesNeeded);
                if (!flag && Marshal.GetLastWin32Error() != 122) { // 122, ERR_INSUFFICIENT_BUFFER, does not need to be treated as an error here.
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed with error: " + i1err + " : " + s1err);
                }
                bufPtr = Marshal.AllocHGlobal(Convert.ToInt32(bytesNeeded));

                flag = NativeMethods.QueryServiceConfig(svcHandle, bufPtr, bytesNeeded, out bytesNeeded);
                if (!flag) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed with error: " + i1err + " : " + s1err);
                }

                // Translate user name.
                int slashIndex = userName.IndexOf('\\');
                string userNameWindows;
                if (slashIndex < 0) {
                    userNameWindows = ".\\" + userName;
                }
                else {
                    userNameWindows = userName;
                }

                uint serviceType;
                // Only the exact string .\LocalSystem selects this branch, produced from an input
                // of LocalSystem or .\LocalSystem. The branch adds the interactive flag to the
                // service type and replaces the password with an empty string. The comparison is
                // case-sensitive, and an input such as NT AUTHORITY\LocalSystem keeps its own
                // prefix, so both take the other branch.
                if (userNameWindows == ".\\LocalSystem") {
                    serviceType = (uint)
                        (NativeMethods.ServiceType.SERVICE_WIN32_OWN_PROCESS |
                        NativeMethods.ServiceType.SERVICE_INTERACTIVE_PROCESS);
                    userPassword = string.Empty;
                }
                else {
                    // Any other account sets the type to a service in its own process without the
                    // interactive flag, which clears that flag if it was set before.
                    serviceType = (uint)NativeMethods.ServiceType.SERVICE_WIN32_OWN_PROCESS;
                }

                // Only the service type, account and password are written here. Start type and
                // error control pass SERVICE_NO_CHANGE through an unchecked cast to uint, and the
                // null strings and zero tag pointer leave the remaining settings as they are.
                var success = NativeMethods.ChangeServiceConfig(
                    svcHandle,                      // Service handle.
                    serviceType,                    // Service type.
                    unchecked((uint)NativeMethods.SERVICE_NO_CHANGE),  // Start-mode unchanged.
                    unchecked((uint)NativeMethods.SERVICE_NO_CHANGE),  // Error control are unchanged.
                    null,                           // use same binary path as before
                    null,                           // Load ordering group are unchanged.
                    IntPtr.Zero,                    // Tag ID are unchanged - null since we don't use it.
                    null,                           // Dependencies are unchanged.
                    userNameWindows,                // Login account user name.
                    userPassword,                   // Login account password.
                    null);                          // Display name are unchanged.

                if (!success) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("ChangeServiceConfig failed with error " + i1err + " : " + s1err);
                }

            }
            finally {
                // Close handles
                NativeMethods.CloseServiceHandle(scmHandle);
                NativeMethods.CloseServiceHandle(svcHandle);
                // Clean up
                if (bufPtr != IntPtr.Zero) {
                    Marshal.FreeHGlobal(bufPtr);
                }
            }
        }
        /// <summary>
        /// Gets the start type of the given service name via P/Invoke
        /// </summary>
        /// <returns>The WindowsSeriviceStartupTypes value for the service name startup type</returns>
        internal WindowsServiceStartupTypes GetStartupType() {
            // Reads dwStartType with the same two-call query and maps it to
            // WindowsServiceStartupTypes. A second API is asked for the delayed flag only when the
            // type is automatic.
            System.IntPtr bufPtr = System.IntPtr.Zero;
            System.IntPtr scmHandle = System.IntPtr.Zero;
            System.IntPtr svcHandle = System.IntPtr.Zero;
            try {
                // Open a handle to the SC Manager database. 
                scmHandle = NativeMethods.OpenSCManager(
                    this.machineName,    // local machine
                    null,                // ServicesActive database
                    (uint)NativeMethods.SCM_ACCESS.SC_MANAGER_CONNECT);   // no access to call EnumerateServicesStatus will be denied. Minimum required access allows just to call QueryServiceConfig later.

                if (scmHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenSCManager failed with error " + i1err + " : " + s1err);
                }

                svcHandle = NativeMethods.OpenService(scmHandle, this.serviceName, (uint)NativeMethods.SERVICE_ACCESS.SERVICE_QUERY_CONFIG);

                if (svcHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenService failed with error " + i1err + " : " + s1err);
                }

                uint bytesNeeded;
                bool flag = NativeMethods.QueryServiceConfig(svcHandle, IntPtr.Zero, 0, out bytesNeeded);
                if (!flag && Marshal.GetLastWin32Error() != 122) { // 122, ERR_INSUFFICIENT_BUFFER, does not need to be treated as an error here.
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed with error: " + i1err + " : " + s1err);
                }
                bufPtr = Marshal.AllocHGlobal(Convert.ToInt32(bytesNeeded));

                flag = NativeMethods.QueryServiceConfig(svcHandle, bufPtr, bytesNeeded, out bytesNeeded);
                if (!flag) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("QueryServiceConfig failed with error: " + i1err + " : " + s1err);
                }

                NativeMethods.QUERY_SERVICE_CONFIG oQueryServiceConfig = (NativeMethods.QUERY_SERVICE_CONFIG)Marshal.PtrToStructure(bufPtr, typeof(NativeMethods.QUERY_SERVICE_CONFIG));

                // dwStartType is compared with the numeric values of
                // System.ServiceProcess.ServiceStartMode, which equal the native start-type codes:
                // Boot 0, System 1, Automatic 2, Manual 3, Disabled 4.
                switch (oQueryServiceConfig.dwStartType) {
                    case (uint)ServiceStartMode.Automatic:
                        OperatingSystem osInfo = Environment.OSVersion;
                        // Delayed automatic start exists only on the NT platform from major
                        // version 6. On anything older, an automatic service is reported as plain
                        // Auto without calling QueryServiceConfig2.
                        if (osInfo.Platform != PlatformID.Win32NT || osInfo.Version.Major < 6) {
                            return WindowsServiceStartupTypes.Auto;
                        }

                        // QueryServiceConfig2 uses the same sizing pattern, this time for the
                        // delayed auto-start info level.
                        flag = NativeMethods.QueryServiceConfig2(svcHandle, (uint)NativeMethods.SERVICE_CONFIG.SERVICE_CONFIG_DELAYED_AUTO_START_INFO, IntPtr.Zero, 0, out bytesNeeded);
                        if (!flag && Marshal.GetLastWin32Error() != 122) { // 122, ERR_INSUFFICIENT_BUFFER, does not need to be treated as an error here.
                            int i1err = Marshal.GetLastWin32Error();
                            string s1err = new Win32Exception(i1err).Message;
                            throw new Exception("QueryServiceConfig2 failed with error: " + i1err + " : " + s1err);
                        }
                        // The first buffer is freed before the second allocation, and bufPtr is
                        // cleared in between. If AllocHGlobal then throws, finally sees zero and
                        // does not free the same block again.
                        Marshal.FreeHGlobal(bufPtr);
                        bufPtr = IntPtr.Zero;
                        bufPtr = Marshal.AllocHGlobal(Convert.ToInt32(bytesNeeded));

                        flag = NativeMethods.QueryServiceConfig2(svcHandle, (uint)NativeMethods.SERVICE_CONFIG.SERVICE_CONFIG_DELAYED_AUTO_START_INFO, bufPtr, bytesNeeded, out bytesNeeded);
                        if (!flag) {
                            int i1err = Marshal.GetLastWin32Error();
                            string s1err = new Win32Exception(i1err).Message;
                            throw new Exception("QueryServiceConfig2 failed with error: " + i1err + " : " + s1err);
                        }

                        // Example: a service with dwStartType 2 and fDelayedAutostart true returns
                        // AutoDelayed; with the flag false it returns Auto.
                        var delayedAutostart = (NativeMethods.SERVICE_DELAYED_AUTO_START_INFO)Marshal.PtrToStructure(bufPtr, typeof(NativeMethods.SERVICE_DELAYED_AUTO_START_INFO));
                        return delayedAutostart.fDelayedAutostart ? WindowsServiceStartupTypes.AutoDelayed : WindowsServiceStartupTypes.Auto;

                    case (uint)ServiceStartMode.Boot:
                        return WindowsServiceStartupTypes.Boot;

                    case (uint)ServiceStartMode.Manual:
                        return WindowsServiceStartupTypes.Manual;

                    case (uint)ServiceStartMode.Disabled:
                        return WindowsServiceStartupTypes.Disabled;

                    case (uint)ServiceStartMode.System:
                        return WindowsServiceStartupTypes.System;
                    // Any other code, such as a value outside 0 to 4, throws NotSupportedException
                    // naming the raw number. The finally block still releases the handles and the
                    // buffer.
                    default:
                        throw new NotSupportedException(string.Format("Windows service startup type: {0}", oQueryServiceConfig.dwStartType));
                }
            }
            finally {
                // Close handles
                NativeMethods.CloseServiceHandle(scmHandle);
                NativeMethods.CloseServiceHandle(svcHandle);
                // Clean up
                if (bufPtr != IntPtr.Zero) {
                    Marshal.FreeHGlobal(bufPtr);
                }
            }
        }

        /// <summary>
        /// Sets the start type of a service via P/Invoke
        /// </summary>
        internal void SetStartupType(WindowsServiceStartupChangeTypes startupType) {
            // Sets the start mode with ChangeServiceConfig, then, where needed, the delayed
            // auto-start flag with ChangeServiceConfig2. Both calls use one service handle, in
            // that order.
            IntPtr bufPtr = System.IntPtr.Zero;
            IntPtr scmHandle = System.IntPtr.Zero;
            IntPtr svcHandle = System.IntPtr.Zero;

            try {
                // Open a handle to the SC Manager database. 
                scmHandle = NativeMethods.OpenSCManager(
                    this.machineName,    // local machine
                    null,                // ServicesActive database
                    (uint)NativeMethods.SCM_ACCESS.SC_MANAGER_CONNECT);   // no access to call EnumerateServicesStatus will be denied. Minimum required access allows just to call QueryServiceConfig later.

                if (scmHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenSCManager failed with error " + i1err + " : " + s1err);
                }

                // Only SERVICE_CHANGE_CONFIG is requested because nothing is read. Both
                // ChangeServiceConfig and ChangeServiceConfig2 work with this right.
                svcHandle = NativeMethods.OpenService(scmHandle, this.serviceName, (uint)NativeMethods.SERVICE_ACCESS.SERVICE_CHANGE_CONFIG);

                if (svcHandle == IntPtr.Zero) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("OpenService failed with error " + i1err + " : " + s1err);
                }

                ServiceStartMode serviceStartupType;
                // Both automatic variants map to the native Automatic start mode, because the
                // delay is a separate setting applied below. Any other change type throws
                // NotSupportedException before anything is written.
                switch (startupType) {
                    case WindowsServiceStartupChangeTypes.Automatic:
                    case WindowsServiceStartupChangeTypes.AutomaticDelayedStart:
                        serviceStartupType = ServiceStartMode.Automatic;
                        break;
                    case WindowsServiceStartupChangeTypes.Manual:
                        serviceStartupType = ServiceStartMode.Manual;
                        break;
                    case WindowsServiceStartupChangeTypes.Disabled:
                        serviceStartupType = ServiceStartMode.Disabled;
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Windows service startup change type: {0}", startupType));
                }

                // Only the start mode is written. Its enum value is cast unchecked to uint, the
                // same way as the no-change constants.
                var success = NativeMethods.ChangeServiceConfig(
                    svcHandle,                         // Service handle.
                    unchecked((uint)NativeMethods.SERVICE_NO_CHANGE),  // Service type unchanged.
                    unchecked((uint)serviceStartupType),  // Start-mode as passed to function
                    unchecked((uint)NativeMethods.SERVICE_NO_CHANGE),  // Error control unchanged.
                    null,                              // use same binary path as before
                    null,                              // Load ordering group unchanged.
                    IntPtr.Zero,                       // Tag ID unchanged - null since we don't use it.
                    null,                              // Dependencies unchanged.
                    null,                              // Login account user name unchanged.
                    null,                              // Login account password unchanged.
                    null);                             // Display name unchanged.

                if (!success) {
                    int i1err = Marshal.GetLastWin32Error();
                    string s1err = new Win32Exception(i1err).Message;
                    throw new Exception("ChangeServiceConfig failed with error " + i1err + " : " + s1err);
                }

                // This second step runs for AutomaticDelayedStart on any OS, and for Automatic
                // only on NT version 6 or later. For Automatic it writes false, so a service that
                // was delayed becomes plain automatic. For Manual or Disabled the existing flag is
                // left as it is. Example: Automatic on version 10 writes fDelayedAutostart false.
                if (startupType == WindowsServiceStartupChangeTypes.AutomaticDelayedStart
                    || (startupType == WindowsServiceStartupChangeTypes.Automatic && Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6)) {
                    NativeMethods.SERVICE_DELAYED_AUTO_START_INFO delayedAutoStartInfo = new NativeMethods.SERVICE_DELAYED_AUTO_START_INFO();
                    delayedAutoStartInfo.fDelayedAutostart = startupType == WindowsServiceStartupChangeTypes.AutomaticDelayedStart;
                    // The struct is marshaled into an unmanaged block of its own size, which
                    // ChangeServiceConfig2 reads as its info argument.
                    IntPtr bufferDelayedAutoStartInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeMethods.SERVICE_DELAYED_AUTO_START_INFO)));
                    Marshal.StructureToPtr(delayedAutoStartInfo, bufferDelayedAutoStartInfo, true);

                    if (!NativeMethods.ChangeServiceConfig2(svcHandle, (int)NativeMethods.SERVICE_CONFIG.SERVICE_CONFIG_DELAYED_AUTO_START_INFO, bufferDelayedAutoStartInfo)) {
                        int i1err = Marshal.GetLastWin32Error();
                        string s1err = new Win32Exception(i1err).Message;
                        throw new Exception("ChangeServiceConfig2 failed with error " + i1err + " : " + s1err);
                    }
                    Marshal.FreeHGlobal(bufferDelayedAutoStartInfo);
                }
            }
            finally {
                // Close handles
                NativeMethods.CloseServiceHandle(scmHandle);
                NativeMethods.CloseServiceHandle(svcHandle);
                // Clean up
                if (bufPtr != IntPtr.Zero) {
                    Marshal.FreeHGlobal(bufPtr);
                }
            }
        }

        /// <summary>
        /// Stores the target and the credentials; nothing is opened or checked until a method runs.
        /// machineName goes to every OpenSCManager call, while domain, userName and password are
        /// read only by GetLogOnUserName for impersonation.
        /// </summary>
        internal WindowsServiceApi(string machineName, string serviceName, string domain, string userName, string password) {
            this.machineName = machineName;
            this.serviceName = serviceName;
            this.domain = domain;
            this.username = userName;
            this.password = password;
        }

        /// <summary>
        /// Passed by every method to OpenSCManager as the target machine.
        /// </summary>
        private readonly string machineName;

        /// <summary>
        /// Name that every method passes to OpenService.
        /// </summary>
        private readonly string serviceName;

        private readonly string domain;

        /// <summary>
        /// Read only by GetLogOnUserName, where null means no impersonation takes place.
        /// </summary>
        private readonly string username;

        /// <summary>
        /// Password used only for impersonation; SetLogOn takes its own password argument instead.
        /// </summary>
        private readonly string password;
    }
}
