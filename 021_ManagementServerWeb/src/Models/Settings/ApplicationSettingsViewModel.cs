/*
 * Carries a restart-notification flag and a URL string to the application settings view, with no
 * validation rules.
 */
namespace ManagementServer.Web.Models.Settings
{
    public class ApplicationSettingsViewModel : BaseViewModel
    {
        public bool NotifyApplicationRestarted { get; set; }

        public string NewUrl { get; set; }
    }
}
