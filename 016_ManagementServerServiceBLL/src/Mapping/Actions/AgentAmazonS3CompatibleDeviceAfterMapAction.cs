/*
 * AutoMapper after-map step for S3-compatible agent devices that fills in the quota and the
 * license expiration date after the main mapping. The value comes from a fall-through chain. First
 * comes a linked account with a license key and an explicit quota. Next comes an account license
 * key with the quota read from the license service, then an account with no key, and last the
 * device's own quota. Every branch sets both fields, so earlier mapped values are always
 * overwritten.
 */
namespace ManagementServer.Service.BLL.Mapping.Actions
{
    using AutoMapper;
    using ManagementServer.Database.Model;
    using Services;

    public class AgentAmazonS3CompatibleDeviceAfterMapAction : 
        IMappingAction<
            AgentAmazonS3CompatibleDevice,
            Models.Agent.Devices.AgentAmazonS3CompatibleDevice>
    {
        /// <summary>
        /// Sentinel account quota meaning no explicit quota is stored, so the license decides. For
        /// example, a quota of -1 with a key goes to the license service, while a quota of 500 uses
        /// 500 and the account's stored expiration date.
        /// </summary>
        private const int NoQuota = -1;

        private readonly ILicenseService licenseService;

        public AgentAmazonS3CompatibleDeviceAfterMapAction(
            ILicenseService licenseService)
        {
            this.licenseService = licenseService;
        }

        public void Process(
            AgentAmazonS3CompatibleDevice source,
            Models.Agent.Devices.AgentAmazonS3CompatibleDevice destination,
            ResolutionContext context)
        {
            SetBackupClientLicenseKeyExpirationDateAndQuota(source, destination);
        }

        private void SetBackupClientLicenseKeyExpirationDateAndQuota(
            AgentAmazonS3CompatibleDevice source,
            Models.Agent.Devices.AgentAmazonS3CompatibleDevice destination)
        {
            // An account ID whose navigation account is null falls through to the device's own
            // quota, the same as having no ID.
            if (source.AmazonS3CompatibleCloudStorageAccountId.HasValue)
            {
                AmazonS3CompatibleCloudStorageAccount account = source.AmazonS3CompatibleCloudStorageAccount;

                if (account != null)
                {
                    if (account.BackupClientLicenseKey != null)
                    {
                        if (account.BackupClientLicenseQuotaInGigabytes != NoQuota)
                        {
                            destination.QuotaInGigabytes = account.BackupClientLicenseQuotaInGigabytes;
                            destination.BackupClientLicenseExpirationDate = account.BackupClientLicenseExpirationDate;

                            return;
                        }
                    
                        SetExpirationDateAndQuotaFromLicense(account.BackupClientLicenseKey, destination);

                        return;
                    }

                    destination.QuotaInGigabytes = account.QuotaInGigabytes;
                    destination.BackupClientLicenseExpirationDate = null;

                    return;
                }

            }

            destination.QuotaInGigabytes = source.QuotaInGigabytes;
            destination.BackupClientLicenseExpirationDate = null;
        }

        /// <summary>
        /// Makes two service calls on the same key, one for the quota and one for the expiration
        /// date.
        /// </summary>
        private void SetExpirationDateAndQuotaFromLicense(string licenseKey, Models.Agent.Devices.AgentAmazonS3CompatibleDevice destination)
        {
            var license = this.licenseService.GetBackupClientLicense(licenseKey);

            destination.QuotaInGigabytes = license.StorageServerDataStorageQuotaGigabytes;
            destination.BackupClientLicenseExpirationDate = this.licenseService.GetExpirationDate(licenseKey);
        }
    }
}
