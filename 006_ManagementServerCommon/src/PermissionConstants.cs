/*
 * Permission keys as string constants, each value equal to its name except Admin, which is
 * lowercase "admin". GetPermissionColumnNameList gathers the keys meant for storage. Because these
 * are const, their values are copied into every compiled caller, so a changed value takes effect
 * only in assemblies rebuilt against it.
 */
namespace ManagementServer.Common
{
    // View and modify constants in tbl_Permissions if any changes have been made to the keys here
    public static class PermissionConstants
    {
        //Pages
        public const string ViewAgentsAndGroups = "ViewAgentsAndGroups";
        /// <summary>
        /// Page-level view permissions; every one of these appears in GetPermissionColumnNameList,
        /// in the same order.
        /// </summary>
        public const string ViewUsers = "ViewUsers";
        public const string ViewRoles = "ViewRoles";
        public const string ViewAlerts = "ViewAlerts";
        public const string ViewReports = "ViewReports";
        public const string ViewDashboard = "ViewDashboard";
        public const string ViewBackupJobs = "ViewBackupJobs";
        public const string ViewSettings = "ViewSettings";
        public const string ViewCloudStorageAccounts = "ViewCloudStorageAccounts";
        public const string ViewStorageServerGroups = "ViewStorageServerGroups";
        public const string ViewStorageServers = "ViewStorageServers";
        public const string ViewStorageServerDetails = "ViewStorageServerDetails";
        public const string ViewJobHistory = "ViewJobHistory";
        public const string ViewBackupLogs = "ViewBackupLogs";

        //Actions/page specific
        public const string EditGroups = "EditGroups";
        /// <summary>
        /// Edit and job permissions; all fifteen in this group, through StopJobs, are listed in the
        /// same order.
        /// </summary>
        public const string EditUsers = "EditUsers";
        public const string EditRoles = "EditRoles";
        public const string EditAlerts = "EditAlerts";
        public const string EditReports = "EditReports";
        public const string EditAgents = "EditAgents";
        public const string EditDashboard = "EditDashboard";
        public const string EditBackupJobs = "EditBackupJobs";
        public const string EditSettings = "EditSettings";
        public const string EditCloudStorageAccounts = "EditCloudStorageAccounts";
        public const string EditStorageServerGroups = "EditStorageServerGroups";
        public const string EditStorageServers = "EditStorageServers";
        public const string CreateRestoreJobs = "CreateRestoreJobs";
        public const string StartBackupJobs = "StartBackupJobs";
        public const string StopJobs = "StopJobs";

        //Actions/scoped
        public const string AccessAllGroups = "AccessAllGroups";
        /// <summary>
        /// Scoped access keys; together with AccessAllGroups, these four follow StopJobs in the
        /// returned list.
        /// </summary>
        public const string AccessAllStorageServers = "AccessAllStorageServers";
        public const string AccessAllStorageServerGroups = "AccessAllStorageServerGroups";
        public const string AccessAllUsers = "AccessAllUsers";

        //Other
        public const string ManageBackupClientSetupInstallers = "ManageBackupClientSetupInstallers";

        //MSP
        public const string AccessAllTenants = "AccessAllTenants";
        /// <summary>
        /// The tenant keys come last in the returned array, in the order AccessAllTenants,
        /// EditTenants, ViewTenants.
        /// </summary>
        public const string EditTenants = "EditTenants";
        public const string ViewTenants = "ViewTenants";
        /// <summary>
        /// Declared in this block but returned right after ManageBackupClientSetupInstallers, ahead
        /// of the other tenant keys.
        /// </summary>
        public const string ResetUserPasswords = "ResetUserPasswords";

        //Admin
        public const string Admin = "admin";

        // Collection of all above permission keys (for adding to db)
        public static string[] GetPermissionColumnNameList()
        {
            // Builds a new array on each call, so a caller can change it without affecting others.
            // It holds 38 keys: every constant above except Admin. A new constant is returned only
            // once it is also added to this array.
            return new string[] {
                ViewAgentsAndGroups,
                ViewUsers,
                ViewRoles,
                ViewAlerts,
                ViewReports,
                ViewDashboard,
                ViewBackupJobs,
                ViewSettings,
                ViewCloudStorageAccounts,
                ViewStorageServerGroups,
                ViewStorageServers,
                ViewStorageServerDetails,
                ViewJobHistory,
                ViewBackupLogs,

                EditGroups,
                EditUsers,
                EditRoles,
                EditAlerts,
                EditReports,
                EditAgents,
                EditDashboard,
                EditBackupJobs,
                EditSettings,
                EditCloudStorageAccounts,
                EditStorageServerGroups,
                EditStorageServers,
                CreateRestoreJobs,
                StartBackupJobs,
                StopJobs,

                AccessAllGroups,
                AccessAllStorageServers,
                AccessAllStorageServerGroups,
                AccessAllUsers,

                ManageBackupClientSetupInstallers,
                ResetUserPasswords,

                AccessAllTenants,
                EditTenants,
                ViewTenants
            };
        }
    }
}
