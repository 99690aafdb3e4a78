/*
 * Filters S3-compatible storage accounts that still hold -1 in a field: one method keeps accounts
 * whose used space is -1, the other those whose license quota is -1. Both are deferred Where
 * filters.
 */
using ManagementServer.Database.Model;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Extensions
{
    public static class IEnumerableAmazonS3CompatibleCloudStorageAccountExtensions
    {
        public static IEnumerable<AmazonS3CompatibleCloudStorageAccount> WithoutCalculatedUsedSpace(this IEnumerable<AmazonS3CompatibleCloudStorageAccount> cloudStorageAccounts)
        {
            return cloudStorageAccounts.Where(x => x.UsedSpaceInBytes == -1);
        }

        public static IEnumerable<AmazonS3CompatibleCloudStorageAccount> WithoutBackupClientLicenseQuotaInGigabytes(this IEnumerable<AmazonS3CompatibleCloudStorageAccount> cloudStorageAccounts)
        {
            return cloudStorageAccounts.Where(x => x.BackupClientLicenseQuotaInGigabytes == -1);
        }
    }
}
