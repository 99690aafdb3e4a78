/*
 * Extends SettingsViewModel with one labelled switch for automatic update checks, which has no
 * validation rule.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Settings
{
    public class UpdateSettingsViewModel : SettingsViewModel
    {
        [Display(Name = "Automatically Check For Updates")]
        public bool AutomaticallyCheckForUpdates { get; set; }
    }
}
