/*
 * View model for displaying one cloud storage account. Most members are plain settable values with
 * display labels. A few read-only properties turn those values into display text: byte counts go
 * through the ToReadableBytes extension, and a negative quota is shown as "Unlimited". The
 * computer limit is reduced to one when multiple computers are not allowed, and the restore window
 * length and unit are turned into Humanizer text.
 */
using Humanizer;
using Humanizer.Localisation;
using ManagementServer.Web.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class ViewCloudStorageAccountViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Username")]
        public string Username { get; set; }

        public bool StorageServerUserExists { get; set; }

        [Display(Name = "Status")]
        public string Status { get; set; }

        [Display(Name = "Enabled")]
        [UIHint("YesNo")]
        public bool Enabled { get; set; }

        [Display(Name = "License")]
        public string License { get; set; }

        [Display(Name = "Allow data access using master key")]
        [UIHint("YesNo")]
        public bool AllowDataAccessUsingMasterKey { get; set; }

        [Display(Name = "Restrict backups to primary storage")]
        [UIHint("YesNo")]
        public bool RestrictBackupsToPrimaryStorage { get; set; }

        [Display(Name = "Primary storage")]
        public string PrimaryStorage { get; set; }

        [Display(Name = "User data directory name")]
        public string UserDataDirectoryName { get; set; }

        [Display(Name = "Last backup date")]
        public DateTime? LastBackupDate { get; set; }

        [Display(Name = "Used")]
        public long? UsedBytes { get; set; }

        [Display(Name = "Used space")]
        public string UsedBytesReadable
        {
            // The text comes entirely from the ToReadableBytes extension on the nullable count,
            // with no special case here.
            get { return UsedBytes.ToReadableBytes(); }
        }

        [Display(Name = "Free")]
        public long? ComputedFreeBytes { get; set; }

        [Display(Name = "Free space")]
        public string ComputedFreeBytesReadable
        {
            get
            {
                // The test is on the quota, not on the free bytes, so a negative quota shows
                // "Unlimited" whatever ComputedFreeBytes holds. A null quota makes the lifted
                // comparison false, so that case falls through to the free-byte text.
                if (ComputedQuotaBytes < 0) { return "Unlimited"; }

                return ComputedFreeBytes.ToReadableBytes();
            }
        }

        [Display(Name = "Quota")]
        public long? ComputedQuotaBytes { get; set; }

        [Display(Name = "Total storage space")]
        public string QuotaBytesReadable
        {
            get
            {
                // A negative quota means no limit. A null quota compares false here and goes on to
                // ToReadableBytes like any other value.
                if (ComputedQuotaBytes < 0) { return "Unlimited"; }

                return ComputedQuotaBytes.ToReadableBytes();
            }
        }

        [Display(Name = "Quota status")]
        public string ComputedQuotaStatus { get; set; }
        
        [Display(Name = "Quota")]
        [UIHint("Percentage")]
        public double? ComputedQuotaPercent { get; set; }

        [Display(Name = "Quota type")]
        public string QuotaType { get; set; }

        [Display(Name = "Multiple computers allowed")]
        [UIHint("YesNo")]
        public bool MultipleComputersAllowed { get; set; }

        [Display(Name = "Number of computers")]
        public short NumberOfComputers { get; set; }

        [Display(Name = "Maximum number of computers")]
        public short MaximumNumberOfComputers
        {
            get
            {
                // The flag overrides the stored count. For example, NumberOfComputers 5 with
                // MultipleComputersAllowed false yields 1.
                if (!MultipleComputersAllowed)
                {
                    return 1;
                }

                return NumberOfComputers;
            }
        }

        public string Group { get; set; }

        [Display(Name = "Near quota")]
        [UIHint("Percentage")]
        public double? ComputedNearQuotaPercent { get; set; }

        [Display(Name = "Near quota action")]
        public string ComputedNearQuotaAction { get; set; }

        [Display(Name = "At quota action")]
        public string ComputedAtQuotaAction { get; set; }

        [Display(Name = "Over quota")]
        [UIHint("Percentage")]
        public double? ComputedOverQuotaPercent { get; set; }

        [Display(Name = "Over quota action")]
        public string ComputedOverQuotaAction { get; set; }

        /// <summary>
        /// This has no label of its own; the RestoreWindow property below shows it combined with
        /// RestoreWindowType.
        /// </summary>
        public short RestoreWindowLength { get; set; }

        public string RestoreWindowType { get; set; }

        [Display(Name = "Restore window")]
        public string RestoreWindow {
            get
            {
                // Upper-casing makes the unit match case-insensitive. The null-conditional
                // operator lets a missing type reach the null case instead of throwing.
                switch (RestoreWindowType?.ToUpperInvariant())
                {
                    case "MONTHS":
                        // A month is counted as 31 days, so a length of 3 becomes 93 days. Fixing
                        // both the min and max unit to Month keeps the text in months only.
                        return (TimeSpan.FromDays(31D * RestoreWindowLength)).Humanize(maxUnit: TimeUnit.Month, minUnit: TimeUnit.Month);
                    case "WEEKS":
                        // A length of 2 becomes 14 days, and the text is limited to weeks.
                        return (TimeSpan.FromDays(7 * RestoreWindowLength)).Humanize(maxUnit: TimeUnit.Week, minUnit: TimeUnit.Week);
                    case "DAYS":
                        return (TimeSpan.FromDays(RestoreWindowLength)).Humanize(maxUnit: TimeUnit.Day, minUnit: TimeUnit.Day);
                    case null:
                        return null;
                    default:
                        // Any other non-null unit string throws when the property is read, for
                        // example while the view renders.
                        throw new NotImplementedException(RestoreWindowType);
                }
            }
        }

        [Display(Name = "Backup client license key")]
        public string BackupClientLicenseKey { get; set; }

        [Display(Name = "Expiration date")]
        public DateTime? ExpirationDate { get; set; }

        [Display(Name = "Days until expiration")]
        public double? DaysUntilExpiration { get; set; }

        /// <summary>
        /// The device members from here on have no Display attributes, unlike the account settings
        /// above.
        /// </summary>
        public string DeviceId { get; set; }

        public bool? NewDevice { get; set; }

        public uint? CloudStorageAccountDriverHandle { get; set; }

        public uint? DeviceType { get; set; }

        public string DeviceName { get; set; }

        public string SerializedDeviceData { get; set; }

        public bool UserOwnsDevice { get; set; }

        public bool RequireEnterPassword { get; set; }
    }
}
