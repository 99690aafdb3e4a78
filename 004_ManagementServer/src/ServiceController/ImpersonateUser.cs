using System;
using System.ComponentModel;

namespace ServiceController {
    /// <summary>
    /// Runs the calling thread as another account until disposed, so the service manager of another machine can be
    /// read with that account's rights.
    /// </summary>
    internal sealed class ImpersonateUser : IDisposable {
        private const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
        private const int LOGON32_PROVIDER_WINNT50 = 3;

        private readonly string domain;
        private readonly string userName;
        private readonly string password;
        private IntPtr token = IntPtr.Zero;

        internal ImpersonateUser(string domain, string userName, string password) {
            this.domain = domain;
            this.userName = userName;
            this.password = password;
        }

        internal void Impersonate() {
            if (!NativeMethods.LogonUser(userName, domain, password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out token)
                || !NativeMethods.ImpersonateLoggedOnUser(token)) {
                throw new Win32Exception();
            }
        }

        public void Dispose() {
            if (token != IntPtr.Zero) {
                NativeMethods.RevertToSelf();
                NativeMethods.CloseHandle(token);
                token = IntPtr.Zero;
            }
        }
    }
}
