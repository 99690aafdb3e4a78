/*
 * Exposes the static ways of opening registry base keys as instance methods behind
 * IRegistryKeySystem. Each method forwards its arguments unchanged to the matching RegistryKey
 * static method and returns the key it opens wrapped in a new RegistryKeyWrap.
 */
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace UnitWrappers.Microsoft.Win32
{
    [ComVisible(false)]
    public class RegistryKeySystem : IRegistryKeySystem
    {
        #region IRegistryKeySystem Members

        public IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName)
        {
            // Any exception from RegistryKey.OpenRemoteBaseKey passes to the caller unchanged,
            // before any wrapper is created.
            return new RegistryKeyWrap(RegistryKey.OpenRemoteBaseKey(hKey, machineName));
        }

        [ComVisibleAttribute(false)]
        public IRegistryKey OpenRemoteBaseKey(RegistryHive hKey, string machineName, RegistryView view) 
        {
            return new RegistryKeyWrap(RegistryKey.OpenRemoteBaseKey(hKey, machineName, view));
        }

        [ComVisibleAttribute(false)]
        public IRegistryKey OpenBaseKey(RegistryHive hKey, RegistryView view)
        {
            return new RegistryKeyWrap(RegistryKey.OpenBaseKey(hKey, view));
        }

        /// <summary>
        /// The attribute demands unmanaged code permission from callers before the handle is turned
        /// into a key.
        /// </summary>
        [ComVisibleAttribute(false), SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public IRegistryKey FromHandle(SafeRegistryHandle handle) 
        {
            return new RegistryKeyWrap(RegistryKey.FromHandle(handle));
        }

        [ComVisibleAttribute(false), SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public IRegistryKey FromHandle(SafeRegistryHandle handle, RegistryView view)
        {
            return new RegistryKeyWrap(RegistryKey.FromHandle(handle, view));
        }

        #endregion
    }
}
