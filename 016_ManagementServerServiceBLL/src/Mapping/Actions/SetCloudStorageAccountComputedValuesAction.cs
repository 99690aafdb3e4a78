/*
 * AutoMapper after-map step for mapping User to CloudStorageAccount. It derives free space,
 * percent of quota and, for licensed accounts, days until expiration from values already mapped
 * onto the destination. It reads only the destination, never the source, so it must run after the
 * member mappings.
 */
namespace ManagementServer.Service.BLL.Mapping.Actions
{
    using AutoMapper;
    using ManagementServer.BackupServerClient.WebApplication.Models;
    using Models;
    using Services;
    using Helpers;

    public class SetCloudStorageAccountComputedValuesAction : IMappingAction<User, CloudStorageAccount>
    {
        private readonly ILicenseService licenseService;
        private readonly CloudStorageAccountValueCalculator cloudStorageAccountValueCalculator;

        public SetCloudStorageAccountComputedValuesAction(
            ILicenseService licenseService,
            CloudStorageAccountValueCalculator cloudStorageAccountValueCalculator)
        {
            this.licenseService = licenseService;
            this.cloudStorageAccountValueCalculator = cloudStorageAccountValueCalculator;
        }

        public void Process(User source, CloudStorageAccount destination, ResolutionContext context)
        {
            // Free space is based on the computed quota, not on a raw quota field.
            destination.ComputedFreeBytes = CloudStorageAccountValueCalculator.CalculateFreeSpace(
                destination.ComputedQuotaBytes, destination.UsedBytes.Value);

            destination.ComputedQuotaPercent = CloudStorageAccountValueCalculator.CalculatePercentOfQuota(
                destination.UsedBytes, destination.ComputedQuotaBytes);

            // Accounts with a null or empty license key keep whatever DaysUntilExpiration the
            // mapping set.
            if (!string.IsNullOrEmpty(destination.BackupClientLicenseKey))
            {
                destination.DaysUntilExpiration = this.cloudStorageAccountValueCalculator.CalculateDaysUntilDate(
                    destination.ExpirationDate);
            }
        }
    }
}
