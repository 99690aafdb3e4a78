/*
 * Reads a custom section named ConfigurationSettings from this program's configuration file and
 * exposes three string attributes. The view model uses them to locate the web folder and the
 * shortcut files and to set the database command timeout.
 */
using System.Configuration;

namespace ManagementServer.ServerAdministration
{
    public class ConfigurationSettings : ConfigurationSection
    {
        /// <summary>
        /// Set once, when the class is first used. The as-cast yields null if the section is
        /// missing or of another type, and reading any property through it then throws.
        /// </summary>
        public static ConfigurationSettings Settings { get; } = ConfigurationManager.GetSection(nameof(ConfigurationSettings)) as ConfigurationSettings;

        [ConfigurationProperty("managementServerWebPath")]
        public string ManagementServerWebPath
        {
            get => (string) this["managementServerWebPath"];
            set => this["managementServerWebPath"] = value;
        }

        [ConfigurationProperty("internetShortcutHtmPath")]
        public string InternetShortcutHtmPath
        {
            get => (string) this["internetShortcutHtmPath"];
            set => this["internetShortcutHtmPath"] = value;
        }

        /// <summary>
        /// Kept as a string: SaveChanges skips an empty value and converts any other value with
        /// Convert.ToInt32.
        /// </summary>
        [ConfigurationProperty("databaseCommandTimeoutInSeconds")]
        public string DatabaseCommandTimeoutInSeconds
        {
            get => (string) this["databaseCommandTimeoutInSeconds"];
            set => this["databaseCommandTimeoutInSeconds"] = value;
        }
    }
}
