/*
 * Carries an account's id, username and license key to a delete confirmation view, so the user
 * sees which account will be removed.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
    public class DeleteCloudStorageAccountViewModel : BaseViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Username")]
        public string Username { get; set; }

        [Display(Name = "Backup Client License Key")]
        public string BackupClientLicenseKey { get; set; }
    }
}
