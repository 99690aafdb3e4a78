using ManagementServer.Database.Model;

namespace ManagementServer.Web.Extensions
{
    /// <summary>
    /// The user record's storage server group as the ObnoLor storage server uses it.
    /// </summary>
    public static class UserEntityExtensions
    {
        /// <summary>
        /// Fills in the group of the ObnoLor storage server a user without a stored group belongs
        /// to, by the rule CloudStorageAccountService applies when it creates the user's account:
        /// the user's own name when the server makes a group for each user, otherwise the server's
        /// group. A stored group, or no storage server, leaves the user as it is. Only the
        /// in-memory record changes (the callers read it for the response and save nothing).
        /// </summary>
        public static void SetStorageServerGroup(this user user, storage_server storageServer)
        {
            if (user == null || storageServer == null || !string.IsNullOrEmpty(user.StorageServerGroup))
            {
                return;
            }

            user.StorageServerGroup = storageServer.CreateStorageServerGroupForEachUser ? user.UserName : storageServer.Group;
        }
    }
}
