/*
 * Answers permission questions about a ClaimsPrincipal by calling IsInRole with hand-written role
 * names. Many checks accept several roles, so an edit role or an access-all role often grants
 * viewing as well. CanViewSettings calls CanEditSettings, and CanViewAgents calls
 * CanViewAgentsAndGroups, so widening the inner check also widens the outer one. The role literals
 * do not come from ClaimConstants and must be kept in step with it by hand.
 */
using System.Security.Claims;

namespace ManagementServer.Web.Common.Extensions
{
    public static class UserExtensions
    {
        public static bool IsAdministrator(this ClaimsPrincipal user)
        {
            // No other check here consults "Administrator", so this role adds none of the other
            // permissions.
            return user.IsInRole("Administrator");
        }

        public static bool CanViewDashboard(this ClaimsPrincipal user)
        {
            return user.IsInRole("ViewDashboard");
        }

        public static bool CanViewAgentsAndGroups(this ClaimsPrincipal user)
        {
            // AccessAllGroups alone is enough for both viewing and editing groups.
            return user.IsInRole("ViewAgentsAndGroups") ||
                   user.IsInRole("AccessAllGroups");
        }

        public static bool CanEditGroups(this ClaimsPrincipal user)
        {
            return user.IsInRole("EditGroups") || 
                   user.IsInRole("AccessAllGroups");
        }

        public static bool CanViewJobs(this ClaimsPrincipal user)
        {
            // Any job action role, including start, stop and restore creation, grants viewing
            // jobs, but "ViewJobHistory" alone does not.
            return user.IsInRole("ViewBackupJobs") ||
                user.IsInRole("ViewBackupLogs") ||
                user.IsInRole("EditBackupJobs") ||
                user.IsInRole("StartBackupJobs") ||
                user.IsInRole("CreateRestoreJobs") ||
                user.IsInRole("StopJobs");
        }

        public static bool CanViewJobHistory(this ClaimsPrincipal user)
        {
            // Unlike CanViewJobs, this accepts ViewJobHistory but not StartBackupJobs,
            // CreateRestoreJobs or StopJobs.
            return user.IsInRole("ViewJobHistory") ||
                user.IsInRole("ViewBackupJobs") ||
                user.IsInRole("ViewBackupLogs") ||
                user.IsInRole("EditBackupJobs");
        }

        public static bool CanEditJobs(this ClaimsPrincipal user)
        {
            return user.IsInRole("EditBackupJobs");
        }

        public static bool CanStartJobs(this ClaimsPrincipal user)
        {
            return user.IsInRole("StartBackupJobs");
        }

        public static bool CanStopJobs(this ClaimsPrincipal user)
        {
            return user.IsInRole("StopJobs");
        }

        public static bool CanViewAlerts(this ClaimsPrincipal user)
        {
            return user.IsInRole("ViewAlerts") ||
                   user.IsInRole("EditAlerts");
        }

        public static bool CanViewCloudStorageAccounts(this ClaimsPrincipal user)
        {
            return user.IsInRole("ViewCloudStorageAccounts") ||
                   user.IsInRole("EditCloudStorageAccounts");
        }

        public static bool CanEditCloudStorageAccounts(this ClaimsPrincipal user)
        {
            return user.IsInRole("EditCloudStorageAccounts");
        }

        public static bool CanViewStorageServerGroups(this ClaimsPrincipal user)
        {
            // Either edit role or the access-all role also grants viewing storage server groups.
            return user.IsInRole("ViewStorageServerGroups") ||
                   user.IsInRole("EditStorageServerGroups") ||
                   user.IsInRole("AccessAllStorageServerGroups");
        }

        public static bool CanViewSettings(this ClaimsPrincipal user)
        {
            // Goes through CanEditSettings so that anyone who may edit may also view.
            return user.IsInRole("ViewSettings") ||
                user.CanEditSettings();
        }

        public static bool CanEditSettings(this ClaimsPrincipal user)
        {
            return user.IsInRole("EditSettings");
        }

        public static bool CanViewUsers(this ClaimsPrincipal user)
        {
            return user.IsInRole("ViewUsers") || 
                user.IsInRole("EditUsers");
        }

        public static bool CanEditUsers(this ClaimsPrincipal user)
        {
            return user.IsInRole("EditUsers");
        }

        public static bool CanViewRoles(this ClaimsPrincipal user)
        {
            return user.IsInRole("ViewRoles") ||
                user.IsInRole("EditRoles");
        }

        public static bool CanEditRoles(this ClaimsPrincipal user)
        {
            return user.IsInRole("EditRoles");
        }

        public static bool CanViewStorageServers(this ClaimsPrincipal user)
        {
            // ViewStorageServerDetails is not accepted here, and ViewStorageServers is not
            // accepted by CanViewStorageServerDetails, so neither role implies the other.
            return user.IsInRole("ViewStorageServers") ||
                user.IsInRole("EditStorageServers") ||
                user.IsInRole("AccessAllStorageServers");
        }

        public static bool CanViewStorageServerDetails(this ClaimsPrincipal user)
        {
            return user.IsInRole("ViewStorageServerDetails") ||
                user.IsInRole("EditStorageServers") ||
                user.IsInRole("AccessAllStorageServers");
        }

        public static bool CanEditStorageServers(this ClaimsPrincipal user)
        {
            // AccessAllStorageServers grants editing too, not only viewing.
            return user.IsInRole("EditStorageServers") ||
                user.IsInRole("AccessAllStorageServers");
        }

        public static bool CanEditStorageServerGroups(this ClaimsPrincipal user)
        {
            return user.IsInRole("EditStorageServerGroups") ||
                   user.IsInRole("AccessAllStorageServerGroups");
        }

        /// <summary>
        /// An agent and its devices are seen under the agents-and-groups permission.
        /// </summary>
        public static bool CanViewAgents(this ClaimsPrincipal user)
        {
            // As a result, AccessAllGroups alone also lets a user view agents.
            return user.CanViewAgentsAndGroups();
        }

        public static bool CanEditAgents(this ClaimsPrincipal user)
        {
            // Unlike viewing agents, editing them is not granted by AccessAllGroups.
            return user.IsInRole("EditAgents");
        }

        public static bool CanViewJobLogs(this ClaimsPrincipal user)
        {
            // Only ViewBackupLogs counts here; EditBackupJobs, which grants job history, does not
            // grant logs.
            return user.IsInRole("ViewBackupLogs");
        }

        public static bool CanResetUserPasswords(this ClaimsPrincipal user)
        {
            return user.IsInRole("ResetUserPasswords");
        }
    }
}
