/*
 * Tells the account list view whether a storage server exists and whether new accounts need a
 * license key.
 */
using ManagementServer.Web.Models.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
    public class ViewCloudStorageAccountsViewModel : BaseViewModel
    {
        public bool StorageServerExists { get; internal set; }

        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }
    }
}
