/*
 * Exposes the static Registry root keys and value helpers as instance members behind IRegistry.
 * Each root key property returns a new RegistryKeyWrap around the matching Registry field on every
 * read, so two reads give two different wrapper objects over the same key; the value methods
 * forward to Registry with their arguments unchanged.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace UnitWrappers.Microsoft.Win32
{
    [ComVisible(false)]
    public class RegistryWrap : IRegistry
    {
        #region IRegistry Members

        public IRegistryKey ClassesRoot
        {
            // A new wrapper is made on each access; callers who compare wrappers by reference will
            // not get a match.
            get { return new RegistryKeyWrap(Registry.ClassesRoot); }
        }

        public IRegistryKey CurrentConfig
        {
            get { return new RegistryKeyWrap(Registry.CurrentConfig); }
        }

        public IRegistryKey CurrentUser
        {
            get { return new RegistryKeyWrap(Registry.CurrentUser); }
        }

        public IRegistryKey LocalMachine
        {
            get { return new RegistryKeyWrap(Registry.LocalMachine); }
        }

        public IRegistryKey PerformanceData
        {
            get { return new RegistryKeyWrap(Registry.PerformanceData); }
        }

        public IRegistryKey Users
        {
            get { return new RegistryKeyWrap(Registry.Users); }
        }

        /// <summary>
        /// The key name is a full path starting with a root key name, and defaultValue is what
        /// Registry.GetValue returns when the value is missing.
        /// </summary>
        public object GetValue(string keyName, string valueName, object defaultValue)
        {
            return Registry.GetValue(keyName,valueName,defaultValue);
        }

        public void SetValue(string keyName, string valueName, object value)
        {
            Registry.SetValue(keyName, valueName, value);
        }

        public void SetValue(string keyName, string valueName, object value, RegistryValueKind valueKind)
        {
            Registry.SetValue(keyName, valueName, value, valueKind);
        }

        #endregion
    }
}
