using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Settings
{
    public abstract class SettingsViewModel
    {
        /// <summary>
        /// Notify user when the application has updated settings successfully.
        /// </summary>
        public bool NotifySettingsSaved { get; set; }
    }
}
