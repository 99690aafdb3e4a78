using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Settings
{
    public class SecuritySettingsViewModel : SettingsViewModel
    {
        [Display(Name = "Ignore SSL Certificate Errors")]
        public bool IgnoreSslCertificateErrors { get; set; }

        public SecuritySettingsViewModel()
        {
        }
    }
}
