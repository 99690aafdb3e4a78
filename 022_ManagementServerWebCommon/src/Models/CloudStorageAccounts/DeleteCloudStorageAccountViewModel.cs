/*
 * Form model naming a cloud storage account by id, with its username and license key labelled for
 * display.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class DeleteCloudStorageAccountViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Username")]
        public string Username { get; set; }

        [Display(Name = "Backup Client License Key")]
        public string BackupClientLicenseKey { get; set; }
    }
}
