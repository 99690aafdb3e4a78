using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace ManagementServer.Database.Model.Extensions
{
    /// <summary>
    /// Reads and writes single rows of application_settings by name. Writes only change the
    /// tracked rows; the caller saves the context.
    /// </summary>
    public static class ApplicationSettingsExtensions
    {
        /// <summary>
        /// Used while AgentLogReadBufferSizeInBytes is absent (it is not seeded) or not a positive number.
        /// </summary>
        private const int DefaultAgentLogReadBufferSizeInBytes = 81920;

        /// <summary>
        /// Stores the value as text, adding the row when it does not exist yet. Booleans are stored
        /// as "true"/"false", dates in round-trip ("o") form, null as an empty string.
        /// </summary>
        public static void Update(this IDbSet<application_settings> settings, string settingName, object value)
        {
            string settingValue;
            switch (value)
            {
                case null:
                    settingValue = string.Empty;
                    break;
                case bool boolean:
                    settingValue = boolean ? "true" : "false";
                    break;
                case DateTime dateTime:
                    settingValue = dateTime.ToString("o", CultureInfo.InvariantCulture);
                    break;
                default:
                    settingValue = Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
            }

            var setting = settings.SingleOrDefault(x => x.SettingName == settingName);
            if (setting == null)
            {
                settings.Add(new application_settings { SettingName = settingName, SettingValue = settingValue });
            }
            else
            {
                setting.SettingValue = settingValue;
            }
        }

        public static void SetIgnoreSSLCertificateErrors(this IDbSet<application_settings> settings, bool ignoreSslCertificateErrors)
        {
            settings.Update(ApplicationSettingNames.IgnoreSSLCertificateErrors, ignoreSslCertificateErrors);
        }

        public static int GetAgentLogReadBufferSizeInBytes(this IDbSet<application_settings> settings)
        {
            var setting = settings.SingleOrDefault(x => x.SettingName == ApplicationSettingNames.AgentLogReadBufferSizeInBytes);
            return setting != null && int.TryParse(setting.SettingValue, out var bufferSize) && bufferSize > 0
                ? bufferSize
                : DefaultAgentLogReadBufferSizeInBytes;
        }

        public static void SetAgentLogReadBufferSizeInBytes(this IDbSet<application_settings> settings, int bufferSizeInBytes)
        {
            settings.Update(ApplicationSettingNames.AgentLogReadBufferSizeInBytes, bufferSizeInBytes);
        }
    }
}
