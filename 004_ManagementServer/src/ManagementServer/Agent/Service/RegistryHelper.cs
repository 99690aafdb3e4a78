/*
 * Static helpers read and write string values under one fixed subkey of HKLM\SOFTWARE. Every
 * outcome is logged instead of thrown.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using System;
using System.Linq;

namespace ManagementServer.Agent.Service
{
    class RegistryHelper
    {
        /// <summary>
        /// Creates SOFTWARE\AlsaNix\CMC under HKLM as needed and writes the value as a string.
        /// This needs write access to HKLM. Failures are only logged, so callers cannot tell
        /// whether the write happened.
        /// </summary>
        public static void RegWriteValue(string sKey, string sValue)
        {
            try
            {
                // Opening SOFTWARE for writing and then creating each level in turn builds the
                // path. CreateSubKey opens an existing key rather than replacing it, so repeated
                // writes keep earlier values.
                RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
                RegistryKey sk1 = rk.CreateSubKey("AlsaNix");
                rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\AlsaNix", true);
                sk1 = rk.CreateSubKey("CMC");
                sk1.SetValue(sKey, sValue);
                Logger.Write(String.Format("Success writing {0} to registry: {1}", sKey, sValue));
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format(@"Exception writing ID to registry: {2}{0}Error:{1}", System.Environment.NewLine, ex.ToString(), sValue));
            }
        }
        public static string RegReadValue(string sKey)
        {
            // Stays empty when the key is missing or any read step fails, so callers cannot tell
            // an absent value from an empty one.
            string retValue = "";
            try
            {
                RegistryKey localMachineRegistry = Registry.LocalMachine;
                RegistryKey registryKey;
                if ((registryKey = localMachineRegistry.OpenSubKey(@"SOFTWARE\AlsaNix\CMC")) != null)
                {
                    // If the key exists but the value does not, GetValue returns null and ToString
                    // throws. The catch below then leaves the result empty.
                    retValue = registryKey.GetValue(sKey).ToString();
                    Logger.Write(String.Format(@"Picked up this value from registry: {0}", retValue));
                }
                else
                    Logger.Write(String.Format(@"Unable to open HLKM\SOFTWARE\AlsaNix\CMC\{0}. Value may be created for future use.", sKey));
            }
            catch
            {
                Logger.Write(String.Format(@"Exception reading registry for {0} value.", sKey));
            }
            return retValue;
        }
    }
}
