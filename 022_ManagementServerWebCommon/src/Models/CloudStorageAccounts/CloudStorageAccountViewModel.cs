/*
 * Flat view model for showing a cloud storage account, with nearly every value nullable so it can
 * be shown when a value is absent. Display labels are looked up by key in the SharedResources
 * resource class, so a label follows the resource text and not the property name.
 */
using ManagementServer.Common;
using ManagementServer.Web.Common.Resources;
using System;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class CloudStorageAccountViewModel
    {
        public long CloudStorageAccountId { get; set; }

        public string DisplayType { get; set; }

        public bool? Enabled { get; set; }

        public AccountStatus? AccountStatus { get; set; }

        public string GroupName { get; set; }

        public string UserName { get; set; }

        [Display(Name = nameof(SharedResources.LastBackupDate), ResourceType = typeof(SharedResources))]
        public DateTime? LastBackupDate { get; set; }

        /// <summary>
        /// UsedBytes is a decimal while FreeBytes and QuotaBytes are longs, matching the UsedBytes
        /// and QuotaBytes types on CloudStorageAccount.
        /// </summary>
        [Display(Name = nameof(SharedResources.Used), ResourceType = typeof(SharedResources))]
        public decimal? UsedBytes { get; set; }

        [Display(Name = nameof(SharedResources.Free), ResourceType = typeof(SharedResources))]
        public long? FreeBytes { get; set; }

        [Display(Name = nameof(SharedResources.Quota), ResourceType = typeof(SharedResources))]
        public long? QuotaBytes { get; set; }

        [Display(Name = nameof(SharedResources.QuotaStatus), ResourceType = typeof(SharedResources))]
        public QuotaStatus? QuotaStatus { get; set; }

        /// <summary>
        /// Shares the Quota label with QuotaBytes; the Percentage UI hint picks the display
        /// template named Percentage instead of showing the raw double.
        /// </summary>
        [Display(Name = nameof(SharedResources.Quota), ResourceType = typeof(SharedResources))]
        [UIHint("Percentage")]
        public double? QuotaPercent { get; set; }

        [Display(Name = nameof(SharedResources.BackupClientLicenseKey), ResourceType = typeof(SharedResources))]
        public string BackupClientLicenseKey { get; set; }

        public LicenseStatus? LicenseStatus { get; set; }

        public short? NumberOfComputers { get; set; }

        [Display(Name = nameof(SharedResources.ExpirationDate), ResourceType = typeof(SharedResources))]
        public DateTime? ExpirationDate { get; set; }

        [Display(Name = nameof(SharedResources.DaysUntilExpiration), ResourceType = typeof(SharedResources))]
        public double? DaysUntilExpiration { get; set; }
    }
}
