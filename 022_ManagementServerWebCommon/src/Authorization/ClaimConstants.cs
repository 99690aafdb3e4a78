/*
 * Two classes of string constants whose values equal their own identifiers through nameof.
 * AuthorizationPolicyConstants holds names beginning with "Can", and ClaimConstants holds the
 * matching names without that prefix. Renaming a constant also changes its string value, so
 * anything that stored, registered or compares against the old text stops matching. The two sets
 * do not line up one to one: CanViewJobs, CanEditJobs, CanViewAgents and CanViewGroups have no
 * claim named like them, and AccessAllGroups has no policy.
 */
namespace ManagementServer.Web.Common.Authorization
{
    public class AuthorizationPolicyConstants
    {
        /// <summary>
        /// nameof yields the identifier text, so this value is exactly "CanViewJobs"; every
        /// constant below follows the same rule.
        /// </summary>
        public const string CanViewJobs = nameof(CanViewJobs);
        public const string CanEditJobs = nameof(CanEditJobs);
        public const string CanEditAgents = nameof(CanEditAgents);
        public const string CanViewAgents = nameof(CanViewAgents);
        public const string CanViewAgentsAndGroups = nameof(CanViewAgentsAndGroups);
        public const string CanViewStorageServers = nameof(CanViewStorageServers);
        public const string CanViewStorageServerDetails = nameof(CanViewStorageServerDetails);
        public const string CanEditStorageServers = nameof(CanEditStorageServers);
        public const string CanViewCloudStorageAccounts = nameof(CanViewCloudStorageAccounts);
        public const string CanEditCloudStorageAccounts = nameof(CanEditCloudStorageAccounts);
        public const string CanViewUsers = nameof(CanViewUsers);
        public const string CanEditUsers = nameof(CanEditUsers);
        public const string CanViewSettings = nameof(CanViewSettings);
        public const string CanEditSettings = nameof(CanEditSettings);
        public const string CanViewGroups = nameof(CanViewGroups);
        public const string CanEditGroups = nameof(CanEditGroups);
        public const string CanViewStorageServerGroups = nameof(CanViewStorageServerGroups);
        public const string CanEditStorageServerGroups = nameof(CanEditStorageServerGroups);
        public const string CanResetUserPasswords = nameof(CanResetUserPasswords);
        public const string CanEditRoles = nameof(CanEditRoles);
        public const string CanViewRoles = nameof(CanViewRoles);
    }

    /// <summary>
    /// Most of these values, such as "EditAgents" and "AccessAllGroups", also appear as
    /// hand-written role literals in UserExtensions, so a rename here must be repeated there.
    /// </summary>
    public class ClaimConstants
    {
        public const string EditAgents = nameof(EditAgents);
        public const string EditBackupJobs = nameof(EditBackupJobs);
        public const string EditCloudStorageAccounts = nameof(EditCloudStorageAccounts);
        public const string EditStorageServers = nameof(EditStorageServers);
        public const string ViewCloudStorageAccounts = nameof(ViewCloudStorageAccounts);
        public const string ViewStorageServers = nameof(ViewStorageServers);
        public const string ViewStorageServerDetails = nameof(ViewStorageServerDetails);
        public const string EditUsers = nameof(EditUsers);
        public const string EditGroups = nameof(EditGroups);
        public const string AccessAllGroups = nameof(AccessAllGroups);
        public const string ViewSettings = nameof(ViewSettings);
        public const string ViewRoles = nameof(ViewRoles);
        public const string ViewUsers = nameof(ViewUsers);
        public const string EditRoles = nameof(EditRoles);
        public const string ViewAgentsAndGroups = nameof(ViewAgentsAndGroups);
        public const string ViewStorageServerGroups = nameof(ViewStorageServerGroups);
        public const string EditStorageServerGroups = nameof(EditStorageServerGroups);
        public const string ResetUserPasswords = nameof(ResetUserPasswords);
        public const string EditSettings = nameof(EditSettings);
    }
}
