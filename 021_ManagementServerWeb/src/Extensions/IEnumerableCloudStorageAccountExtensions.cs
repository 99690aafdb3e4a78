/*
 * Keeps cloud_storage_account records whose Exists value is null, as a deferred Where filter that
 * runs on enumeration.
 */
using ManagementServer.Database.Model;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Extensions
{
    public static class IEnumerableCloudStorageAccountExtensions
    {
        public static IEnumerable<cloud_storage_account> WithoutCalculatedUsedSpace(this IEnumerable<cloud_storage_account> cloudStorageAccounts)
        {
            return cloudStorageAccounts.Where(x => x.Exists == null);
        }
    }
}
