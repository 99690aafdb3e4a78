/*
 * Turns raw quota and usage values into free space, percent of quota, quota status and quota
 * limits, for both backup users and S3-compatible cloud storage accounts. For users, the user's
 * QuotaSetting chooses among no quota, the group's setting or the user's own value, and any
 * unknown setting string throws NotImplementedException. For cloud accounts, GetQuotaPercent and
 * GetQuotaStatus chain GetQuotaInGigabytes, ConvertGigabytesToBytes and GetUsedSpaceInBytes, then
 * hand the byte values to the shared calculators. The one instance method counts days to a date
 * against an injected clock.
 */
using Humanizer;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
	using User = ManagementServer.BackupServerClient.WebApplication.Models.User;

    public class CloudStorageAccountValueCalculator
    {
        readonly IDateTimeProvider dateTimeProvider;

        public CloudStorageAccountValueCalculator(IDateTimeProvider dateTimeProvider)
        {
            this.dateTimeProvider = dateTimeProvider;
        }

        /// <summary>
        /// Returns -1 when quota is missing or negative, and the whole quota when usage is unknown.
        /// Otherwise it returns quota minus used, clamped at zero: quota 100 with used 150 gives 0.
        /// </summary>
        public static long? CalculateFreeSpace(long? quota, long? used)
        {
            if (quota == null || quota < 0)
            {
                return -1;
            }

            if (used == null)
            {
                return quota;
            }

            return Math.Max(0, quota.Value - used.Value);
        }

        public static double? CalculatePercentOfQuota(long? used, long? quota)
        {
            if (quota == null || quota < 0)
            {
                return null;
            }

            if (used == null || used < 0)
            {
                return null;
            }

            // With a zero quota, zero usage counts as exactly full (100). Any usage above a zero
            // quota has no defined percent, so null is returned.
            if (quota == 0)
            {
                if (used > 0)
                {
                    return null;
                }

                return 100;
            }

            // Example: used 450 and quota 500 give 0.9, times 100 gives 90.0; values above 100
            // mean usage exceeds the quota.
            double? percent = used.Value / (double?)quota;
            double roundTo = 100;
            return percent * roundTo;
        }

        /// <summary>
        /// Both percent lookups read user.Group before the switch runs, so Group must be loaded
        /// even when the user's setting is CUSTOM-OPT.
        /// </summary>
        public static short? GetNearQuotaPercent(User user)
        {
            return GetQuotaPercent(user.QuotaSetting, user.Group.QuotaSetting, user.Group.NearQuotaPercent, user.NearQuotaPercent);
        }

        public static short? GetOverQuotaPercent(User user)
        {
            return GetQuotaPercent(user.QuotaSetting, user.Group.QuotaSetting, user.Group.OverQuotaPercent, user.OverQuotaPercent);
        }

        /// <summary>
        /// A return of -1 means unlimited. Megabytes are converted through Humanizer's 1024-based
        /// units, so a QuotaMegs of 1 gives 1,048,576 bytes.
        /// </summary>
        public static long? GetQuotaBytes(User user)
        {
            switch (user.QuotaSetting)
            {
                case "NO-QUOTA":
                    return -1;

                case "GROUP-OPT":
                    switch (user.Group.QuotaSetting)
                    {
                        case "OFF":
                            return -1;

                        case "ON":
                            return (long)user.Group.QuotaMegs.Megabytes().Bytes;

                        default:
                            throw new NotImplementedException("GroupQuotaSetting: " + user.Group.QuotaSetting);
                    }

                case "CUSTOM-OPT":
                    return (long)user.QuotaMegs.Megabytes().Bytes;

                default:
                    throw new NotImplementedException("QuotaSetting: " + user.QuotaSetting);
            }
        }

        public static QuotaStatus? GetQuotaStatus(long? used, long? quota)
        {
            if (quota == null)
            {
                return QuotaStatus.NoQuota;
            }

            // A negative quota means unlimited, so no status applies, unlike a missing quota,
            // which gives NoQuota.
            if (quota < 0)
            {
                return null;
            }

            double? percentOfQuota = CalculatePercentOfQuota(used, quota);

            // A null percent here means usage is missing or negative, or usage exceeds a zero
            // quota.
            if (percentOfQuota == null)
            {
                return null;
            }

            // Thresholds: above 100 gives OverQuota, exactly 100 gives AtQuota, 90 up to 100 gives
            // NearQuota, and below 90 gives BelowQuota. Used 95 of quota 100 gives NearQuota.
            if (percentOfQuota > 100)
            {
                return QuotaStatus.OverQuota;
            }

            if (percentOfQuota == 100)
            {
                return QuotaStatus.AtQuota;
            }

            if (percentOfQuota >= 90)
            {
                return QuotaStatus.NearQuota;
            }

            return QuotaStatus.BelowQuota;
        }

        public static long? ConvertGigabytesToBytes(long? gigabytes)
        {
            if (gigabytes == null)
            {
                return null;
            }

            // Humanizer uses 1024-based units here, so 2 gigabytes gives 2,147,483,648 bytes; the
            // cast drops any fraction of the double.
            return (long)Humanizer.Bytes.ByteSize.FromGigabytes(gigabytes.Value).Bytes;
        }

        public static long? GetQuotaInBytes(AmazonS3CompatibleCloudStorageAccount source, bool mapFromBackupClientLicense)
        {
            var quotaInGigabytes = GetQuotaInGigabytes(source, mapFromBackupClientLicense);

            // A null quota is passed on, which GetQuotaStatus later reports as NoQuota.
            if (quotaInGigabytes == null)
            {
                return null;
            }

            return ConvertGigabytesToBytes(quotaInGigabytes);
        }

        public static double? GetQuotaPercent(AmazonS3CompatibleCloudStorageAccount source, bool mapFromBackupClientLicense)
        {
            var quotaInBytes = GetQuotaInBytes(source, mapFromBackupClientLicense);
            var usedInBytes = GetUsedSpaceInBytes(source);

            return CalculatePercentOfQuota(usedInBytes, quotaInBytes);
        }

        public static QuotaStatus? GetQuotaStatus(AmazonS3CompatibleCloudStorageAccount source, bool mapFromBackupClientLicense)
        {
            var quotaInBytes = GetQuotaInBytes(source, mapFromBackupClientLicense);
            var usedInBytes = GetUsedSpaceInBytes(source);

            return GetQuotaStatus(usedInBytes, quotaInBytes);
        }

        public static int? GetQuotaInGigabytes(AmazonS3CompatibleCloudStorageAccount source, bool mapFromBackupClientLicense)
        {
            // The license quota applies only when the account has a non-empty license key and the
            // caller asks to map from it; otherwise the account's own QuotaInGigabytes is used. In
            // both sources, -1 becomes null.
            if (!string.IsNullOrEmpty(source.BackupClientLicenseKey) && mapFromBackupClientLicense)
            {
                if (source.BackupClientLicenseQuotaInGigabytes == -1)
                {
                    return null;
                }

                return source.BackupClientLicenseQuotaInGigabytes;
            }

            if (source.QuotaInGigabytes == -1)
            {
                return null;
            }

            return source.QuotaInGigabytes;
        }

        public double? CalculateDaysUntilDate(DateTime? dateTime)
        {
            if (dateTime == null)
            {
                return null;
            }
            // The difference from dateTimeProvider.UtcNow is rounded to whole days, and past dates
            // give negative counts. A date 36 hours ahead gives 1.5, which rounds to 2.
            // Subtraction ignores DateTime.Kind, so a local dateTime is treated as if it were UTC.
            return Math.Round((dateTime.Value - dateTimeProvider.UtcNow).TotalDays);
        }

        /// <summary>
        /// The group percent comes before the user percent here, the reverse of the setting
        /// arguments, and both public callers pass them in that order.
        /// </summary>
        private static short? GetQuotaPercent(string userQuotaSetting, string groupQuotaSetting, short groupQuotaPercent, short userQuotaPercent)
        {
            switch (userQuotaSetting)
            {
                case "NO-QUOTA":
                    return null;

                case "GROUP-OPT":
                    switch (groupQuotaSetting)
                    {
                        case "OFF":
                            return null;

                        case "ON":
                            return groupQuotaPercent;

                        default:
                            throw new NotImplementedException("GroupQuotaSetting: " + groupQuotaSetting);
                    }

                case "CUSTOM-OPT":
                    return userQuotaPercent;

                default:
                    throw new NotImplementedException("QuotaSetting: " + userQuotaSetting);
            }
        }

        private static long? GetUsedSpaceInBytes(AmazonS3CompatibleCloudStorageAccount source)
        {
            if (source.UsedSpaceInBytes == null)
            {
                return null;
            }
            // Unwraps the stored usage and casts it to long, so it pairs with the long? quota
            // given to CalculatePercentOfQuota and GetQuotaStatus.
            return (long)source.UsedSpaceInBytes.Value;
        }
    }

}
