/*
 * After AutoMapper maps either a create request or an existing web account onto the database
 * S3-compatible storage account, this action fills in the backup-client license expiration date
 * and storage quota. Both Process overloads pass only the license key string to one private
 * helper, so both mapping paths follow the same rules. The helper asks the license service for the
 * license and, if one comes back, for its expiration date. An empty key or an unresolved key
 * leaves the quota at -1 and the expiration date null.
 */
using AutoMapper;
using ManagementServer.LicenseServerClient.LicenseServer.Web.Models;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using DatabaseModel = ManagementServer.Database.Model;

namespace ManagementServer.Web.Common.Mapping.Actions
{
    public class SetBackupClientLicenseKeyExpirationDateAndQuotaAfterMapAction : IMappingAction<CreateAmazonS3CompatibleCloudStorageAccountRequest, DatabaseModel.AmazonS3CompatibleCloudStorageAccount>, IMappingAction<AmazonS3CompatibleCloudStorageAccount, DatabaseModel.AmazonS3CompatibleCloudStorageAccount>
    {
        /// <summary>
        /// Used by the helper for both the license lookup and the expiration date calculation.
        /// </summary>
        private readonly ILicenseService licenseService;

        public SetBackupClientLicenseKeyExpirationDateAndQuotaAfterMapAction(ILicenseService licenseService)
        {
            this.licenseService = licenseService;
        }

        public void Process(CreateAmazonS3CompatibleCloudStorageAccountRequest source, DatabaseModel.AmazonS3CompatibleCloudStorageAccount destination, ResolutionContext context)
        {
            SetBackupClientLicenseKeyExpirationDateAndQuota(source.BackupClientLicenseKey, destination);
        }

        public void Process(AmazonS3CompatibleCloudStorageAccount source, DatabaseModel.AmazonS3CompatibleCloudStorageAccount destination, ResolutionContext context)
        {
            SetBackupClientLicenseKeyExpirationDateAndQuota(source.BackupClientLicenseKey, destination);
        }

        /// <summary>
        /// Whatever the map wrote to the two fields is always replaced here, because every branch
        /// assigns both of them.
        /// </summary>
        private void SetBackupClientLicenseKeyExpirationDateAndQuota(string backupClientLicenseKey, DatabaseModel.AmazonS3CompatibleCloudStorageAccount destination)
        {
            // A null or empty key skips the service call entirely rather than asking it to resolve
            // a blank key.
            if (string.IsNullOrEmpty(backupClientLicenseKey))
            {
                // A quota of -1 together with a null date is the value pair written whenever no
                // license applies.
                destination.BackupClientLicenseQuotaInGigabytes = -1;
                destination.BackupClientLicenseExpirationDate = null;

                return;
            }

            License backupClientLicense = licenseService.GetBackupClientLicense(backupClientLicenseKey);

            // A key the service cannot resolve ends up with the same -1 and null values as a
            // missing key.
            if (backupClientLicense != null)
            {
                // The date comes from the service's calculation on the license object, not from a
                // field on the license.
                destination.BackupClientLicenseExpirationDate = licenseService.GetExpirationDate(backupClientLicense);
                destination.BackupClientLicenseQuotaInGigabytes = backupClientLicense.StorageServerDataStorageQuotaGigabytes;
            }
            else
            {
                destination.BackupClientLicenseQuotaInGigabytes = -1;
                destination.BackupClientLicenseExpirationDate = null;
            }
        }
    }
}
