/*
 * Shared form for creating a cloud storage account. Besides the posted fields it carries flags
 * copied from the storage server record. The flags tell the view whether to ask for a license key
 * and whether to show the terms checkbox, and they are set by
 * PopulateCreateCloudStorageAccountViewModel.
 */
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
    public class CreateCloudStorageAccountBaseViewModel : BaseViewModel
    {
        [Display(Name = "Username")]
        public string Username { get; set; }

        [Attributes.Trim]
        [Display(Name = "Backup Client License Key")]
        public string BackupClientLicenseKey { get; set; }

        [Display(Name = "Password")]
        [AllowHtml]
        public string Password { get; set; }

        [Display(Name = "Confirm Password")]
        [AllowHtml]
        public string ConfirmPassword { get; set; }

        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        public bool StorageServerExists { get; set; }

        public string StorageServerGroup { get; set; }

        public long StorageServerId { get; set; }

        public bool UserIsRequiredToAcceptTermsAndConditions { get; set; }

        /// <summary>
        /// The display name holds two placeholders: {0} for the link's id and {1} for its href.
        /// </summary>
        [Display(Name = "I accept the <a id=\"{0}\" href=\"{1}\" target=\"_new\">Terms and Conditions</a>")]
        public bool IAcceptTheTermsAndConditions { get; set; }

        /// <summary>
        /// Copies settings from the storage server record onto the model and returns the record so
        /// the caller can reuse it. With no record, the three copied fields keep whatever values
        /// they had and only StorageServerExists becomes false.
        /// </summary>
        public storage_server PopulateCreateCloudStorageAccountViewModel(StorageServerRepository storageServerRepository)
        {
            var storageServer = storageServerRepository.GetStorageServer();

            if (null != storageServer)
            {
                UserIsRequiredToEnterBackupClientLicenseKey = storageServer.UserIsRequiredToEnterBackupClientLicenseKey;

                StorageServerId = storageServer.StorageServerId;

                UserIsRequiredToAcceptTermsAndConditions = storageServer.DisplayTermsAndConditions;
            }

            StorageServerExists = null != storageServer;

            return storageServer;
        }
    }
}
