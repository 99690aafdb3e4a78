/*
 * Holds a restart-notification flag and a NewUrl string, with no validation or display labels.
 */
namespace ManagementServer.Web.Common.Models.Settings
{
    public class ApplicationSettingsViewModel
    {
        public bool NotifyApplicationRestarted { get; set; }

        public string NewUrl { get; set; }

        public ApplicationSettingsViewModel()
        {
        }
    }
}
