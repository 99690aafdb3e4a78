/*
 * Declares the backup server reads and writes that the management server uses. These are group,
 * storage, user and computer-account lookups by name or key, a delete of a user's data, and the
 * SaveChanges calls that send queued changes.
 */
using System;
using System.Linq;
using Microsoft.OData.Client;
using ManagementServer.BackupServerClient.WebApplication.Models;

namespace ManagementServer.BackupServerClient
{
    /// <summary>
    /// The backup server lookups, deletes and saves that BackupServerClient runs through its retry
    /// policy.
    /// </summary>
    public interface IBackupServerClient
    {
        Group GetGroup(string groupName);

        Group GetGroup(Int64 key);

        T GetGroup<T>(Int64 groupId, Func<Group, T> selector);

        Storage GetStorage(string path);

        User GetUser(string username, bool includeGroup = false, bool includeStorage = false);

        IQueryable<ApfComputerAccount> GetComputerAccounts(long userId);

        ApfComputerAccount GetComputerAccountWithExpandedUser(Int64 computerAccountId);

        ApfComputerAccount GetComputerAccount(Int64 computerAccountId);

        void DeleteUserData(long userId);

        void SaveChanges();

        /// <summary>
        /// SaveChangesOptions chooses how queued changes are sent, for example batched or one
        /// request each.
        /// </summary>
        void SaveChanges(SaveChangesOptions options);
    }
}
