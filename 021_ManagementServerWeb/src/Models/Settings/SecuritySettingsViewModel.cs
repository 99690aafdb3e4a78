/*
 * Settings view model that adds one flag, IgnoreSslCertificateErrors, to SettingsViewModel.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Settings
{
    public class SecuritySettingsViewModel : SettingsViewModel
    {
        [Display(Name = "Ignore SSL Certificate Errors")]
        public bool IgnoreSslCertificateErrors { get; set; }
    }
}
