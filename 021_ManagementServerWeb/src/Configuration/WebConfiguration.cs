/*
 * Reads web.config app settings and converts the text to a requested type: enums by name, and
 * everything else through Convert.ChangeType.
 */
using System;
using System.Linq;
using System.Web.Configuration;

namespace ManagementServer.Web.Configuration
{
    public class WebConfiguration
    {
        public static string Get(string settingName)
        {
            return Get<string>(settingName);
        }

        public static T Get<T>(string settingName)
        {
            T result = default(T);
            string appSettingValue = WebConfigurationManager.AppSettings[settingName];

            if (typeof(T).IsEnum)
            {
                result = (T)Enum.Parse(typeof(T), appSettingValue);
            }
            else
            {
                // For example "30" with T int gives 30; a missing key gives null, which is
                // returned as is for string but throws for value types.
                result = (T)Convert.ChangeType(appSettingValue, typeof(T));
            }

            return result;
        }

        public static bool Contains(string settingName)
        {
            return WebConfigurationManager.AppSettings.AllKeys.Contains(settingName);
        }
    }
}
