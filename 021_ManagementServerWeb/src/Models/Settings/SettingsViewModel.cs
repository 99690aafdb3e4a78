/*
 * Abstract base for settings view models; adds one flag, NotifySettingsSaved.
 */
namespace ManagementServer.Web.Models.Settings
{
    public abstract class SettingsViewModel : BaseViewModel
    {
        public bool NotifySettingsSaved { get; set; }
    }
}
