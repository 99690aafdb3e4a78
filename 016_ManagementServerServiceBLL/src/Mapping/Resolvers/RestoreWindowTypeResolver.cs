/*
 * Turns a backup server user's PrevRestoreWindowType text into the RestoreWindowType enum for
 * AutoMapper. One resolver serves both the business and the database cloud storage account as
 * destinations, and both Resolve overloads share the same lookup.
 */
using System;
using AutoMapper;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using CloudStorageAccount = ManagementServer.Service.BLL.Models.CloudStorageAccount;

namespace ManagementServer.Service.BLL.Mapping.Resolvers
{
	using User = ManagementServer.BackupServerClient.WebApplication.Models.User;

    internal class RestoreWindowTypeResolver : IValueResolver<User, CloudStorageAccount, RestoreWindowType?>,
        IValueResolver<User, cloud_storage_account, RestoreWindowType?>
    {
        public RestoreWindowType? Resolve(User source, CloudStorageAccount destination, RestoreWindowType? destMember,
            ResolutionContext context)
        {
            return GetRestoreWindowType(source.PrevRestoreWindowType);
        }

        public RestoreWindowType? Resolve(User source, cloud_storage_account destination, RestoreWindowType? destMember,
            ResolutionContext context)
        {
            return GetRestoreWindowType(source.PrevRestoreWindowType);
        }

        /// <summary>
        /// Only the exact upper-case strings match. For example, "WEEKS" gives Weeks, while
        /// "weeks", an empty string or null fall through to the default case.
        /// </summary>
        private static RestoreWindowType? GetRestoreWindowType(string restoreWindowType)
        {
            switch (restoreWindowType)
            {
                case "DAYS":
                    return RestoreWindowType.Days;
                case "WEEKS":
                    return RestoreWindowType.Weeks;
                case "MONTHS":
                    return RestoreWindowType.Months;
                default:
                    // Any other value throws NotImplementedException carrying that value, so the
                    // map fails for that user instead of returning a window type.
                    throw new NotImplementedException(restoreWindowType);
            }
        }
    }
}
