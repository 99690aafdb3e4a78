/*
 * Wraps a ClaimsPrincipal and exposes one boolean per permission. Each is true when the principal
 * has a role claim with exactly that value. Nothing is cached, so every read calls HasClaim on the
 * principal's current claims.
 */
using System.Security.Claims;

namespace ManagementServer.Web.Razor.Models.Users
{
    internal class AuthenticatedUser
    {
        /// <summary>
        /// Every property dereferences this, so the constructor must receive a non-null principal.
        /// </summary>
        private readonly ClaimsPrincipal claimsPrincipal;

        public AuthenticatedUser(ClaimsPrincipal claimsPrincipal)
        {
            this.claimsPrincipal = claimsPrincipal;
        }

        public bool CanViewStorageServers => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewStorageServers");

        public bool CanViewStorageServerDetails => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewStorageServerDetails");

        public bool CanEditStorageServers => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditStorageServers");

        /// <summary>
        /// Property names do not always match the claim values: CanEditJobs checks the
        /// EditBackupJobs role.
        /// </summary>
        public bool CanEditJobs => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditBackupJobs");

        public bool CanEditAgents => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditAgents");

        public bool CanViewCloudStorageAccounts => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewCloudStorageAccounts");

        public bool CanEditCloudStorageAccounts => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditCloudStorageAccounts");

        public bool CanEditRoles => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditRoles");

        public bool CanViewSettings => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewSettings");

        public bool CanViewRoles => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewRoles");

        public bool CanViewUsers => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewUsers");

        /// <summary>
        /// CanViewGroups checks the ViewAgentsAndGroups role, not a role named ViewGroups.
        /// </summary>
        public bool CanViewGroups => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewAgentsAndGroups");

        public bool CanEditGroups => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditGroups");

        public bool CanAccessAllGroups => claimsPrincipal.HasClaim(ClaimTypes.Role, "AccessAllGroups");

        public bool CanViewStorageServerGroups => claimsPrincipal.HasClaim(ClaimTypes.Role, "ViewStorageServerGroups");

        public bool CanEditStorageServerGroups => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditStorageServerGroups");

        public bool CanEditUsers => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditUsers");

        public bool CanResetUserPasswords => claimsPrincipal.HasClaim(ClaimTypes.Role, "ResetUserPasswords");

        public bool CanEditSettings => claimsPrincipal.HasClaim(ClaimTypes.Role, "EditSettings");
    }
}
