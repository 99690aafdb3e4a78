/*
 * Loads license and server settings from a registry key under HKEY_LOCAL_MACHINE when it is
 * constructed, exposes them as settable string properties, and writes some of them back on Save.
 * Values are read once, in the constructor, so later registry changes are not seen by an existing
 * instance. If the key is absent, every property stays null until set by the caller. Save writes
 * only the license name, company, email, public server address and management server port.
 */
using Microsoft.Win32;

namespace ManagementServer.Service.BLL.Repository
{
    public class ApplicationSettingsRegistryRepository
    {
        #region Constants

        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE; both reading and saving use this path.
        /// </summary>
        private const string RootRegistryKeyPath      = @"SOFTWARE\Management Server";
        private const string LicenseNameRegistryValue = "LICENSE_NAME";
        private const string CompanyNameRegistryValue = "LICENSE_COMPANY_NAME";
        private const string EmailAddressRegistryValue = "LICENSE_EMAIL_ADDRESS";

        private const string IisServerPortRegistryValue     = "IIS_SERVER_PORT";
        private const string IisVirtualDirectoryRegistryValue = "IIS_VIRTUAL_DIRECTORY";
            
        private const string WebServerAddressRegistryValue     = "MANAGEMENT_SERVER_PUBLIC_SERVER_ADDRESS";
        private const string ManagementServerPortRegistryValue = "MANAGEMENT_SERVER_PORT";
        private const string WebServerPortRegistryValue = "WEB_SERVER_PORT";
        private const string WebServerProviderRegistryValue = "WEB_SERVER_PROVIDER";

        #endregion

        #region CTors

        public ApplicationSettingsRegistryRepository()
        {
            // Opened read-only, which is enough for loading.
            var rootKey = Registry.LocalMachine.OpenSubKey(RootRegistryKeyPath);
            if (rootKey != null)
            {
                // A missing value falls back to an empty string, so for an existing key every
                // property ends up non-null.
                Name           = rootKey.GetValue(LicenseNameRegistryValue, string.Empty).ToString();
                CompanyName    = rootKey.GetValue(CompanyNameRegistryValue, string.Empty).ToString();
                EmailAddress   = rootKey.GetValue(EmailAddressRegistryValue, string.Empty).ToString();
                IisServerPort  = rootKey.GetValue(IisServerPortRegistryValue, string.Empty).ToString();
                IisVirtualDirectory = rootKey.GetValue(IisVirtualDirectoryRegistryValue, string.Empty).ToString();

                WebServerAddress     = rootKey.GetValue(WebServerAddressRegistryValue, string.Empty).ToString();
                ManagementServerPort = rootKey.GetValue(ManagementServerPortRegistryValue, string.Empty).ToString();
                WebServerPort = rootKey.GetValue(WebServerPortRegistryValue, string.Empty).ToString();
                WebServerProvider = rootKey.GetValue(WebServerProviderRegistryValue, string.Empty).ToString();
            }
        }

        #endregion

        #region Properties

        public string Name { get; set; }
        public string CompanyName { get; set; }
        public string EmailAddress { get; set; }
        public string IisServerPort { get; set; }
        public string IisVirtualDirectory { get; set; }
        public string WebServerAddress { get; set; }
        public string ManagementServerPort { get; set; }
        public string WebServerPort { get; set; }
        public string WebServerProvider { get; set; }

        #endregion

        #region Public members

        public void Save()
        {
            // Opens the key for writing, or creates it when it does not exist yet.
            var rootKey = Registry.LocalMachine.OpenSubKey(RootRegistryKeyPath, true)
                          ?? Registry.LocalMachine.CreateSubKey(RootRegistryKeyPath);

            // Null properties are stored as empty strings.
            rootKey.SetValue(LicenseNameRegistryValue, Name ?? string.Empty);
            rootKey.SetValue(CompanyNameRegistryValue, CompanyName ?? string.Empty);
            rootKey.SetValue(EmailAddressRegistryValue, EmailAddress ?? string.Empty);

            rootKey.SetValue(WebServerAddressRegistryValue, WebServerAddress ?? string.Empty);
            // IisServerPort, IisVirtualDirectory, WebServerPort and WebServerProvider are read in
            // the constructor but not written here.
            rootKey.SetValue(ManagementServerPortRegistryValue, ManagementServerPort ?? string.Empty);
        }

        #endregion
    }
}
