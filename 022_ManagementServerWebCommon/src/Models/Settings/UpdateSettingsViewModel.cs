using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class UpdateSettingsViewModel : SettingsViewModel
    {
        [Display(Name = "Automatically Check For Updates")]
        public bool AutomaticallyCheckForUpdates { get; set; }

        public UpdateSettingsViewModel()
        {
        }
    }
}
