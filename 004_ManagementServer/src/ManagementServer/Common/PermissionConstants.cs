/*
 * Permission names used as strings and as column names. Each constant's value is the same as its
 * identifier, except Admin, whose value is lowercase. GetPermissionColumnNameList exposes every
 * permission except Admin as a column.
 */
namespace ManagementServer.Common
{
    public static class PermissionConstants
    {
        public const string ViewAgentsAndGroups = "ViewAgentsAndGroups";
        public const string ViewUsers = "ViewUsers";
        public const string ViewRoles = "ViewRoles";
        public const string ViewAlerts = "ViewAlerts";
        public const string ViewReports = "ViewReports";
        public const string ViewDashboard = "ViewDashboard";
        public const string ViewBackupJobs = "ViewBackupJobs";
        public const string ViewSettings = "ViewSettings";
        public const string ViewCloudStorageAccounts = "ViewCloudStorageAccounts";
        public const string ViewStorageServers = "ViewStorageServers";
        public const string ViewJobHistory = "ViewJobHistory";
        public const string ViewBackupLogs = "ViewBackupLogs";
        public const string EditGroups = "EditGroups";
        public const string EditUsers = "EditUsers";
        public const string EditRoles = "EditRoles";
        public const string EditAlerts = "EditAlerts";
        public const string EditReports = "EditReports";
        public const string EditAgents = "EditAgents";
        public const string EditDashboard = "EditDashboard";
        public const string EditBackupJobs = "EditBackupJobs";
        public const string EditSettings = "EditSettings";
        public const string EditCloudStorageAccounts = "EditCloudStorageAccounts";
        public const string EditStorageServers = "EditStorageServers";
        public const string CreateRestoreJobs = "CreateRestoreJobs";
        public const string StartBackupJobs = "StartBackupJobs";
        public const string StopJobs = "StopJobs";
        public const string AccessAllGroups = "AccessAllGroups";
        /// <summary>
        /// Admin is left out of GetPermissionColumnNameList, so it is never among the permission
        /// columns.
        /// </summary>
        public const string Admin = "admin";



        /// <summary>
        /// Returns a new array on each call, so changing it does not affect other callers. It holds
        /// 27 names in declaration order: 12 view permissions, 11 edit permissions, then
        /// CreateRestoreJobs, StartBackupJobs, StopJobs and AccessAllGroups. A new permission
        /// constant is not listed as a column until it is also added to this array.
        /// </summary>
        public static string[] GetPermissionColumnNameList()
        {
            return new string[] 
            {
                ViewAgentsAndGroups,
               ViewUsers,
               ViewRoles,
               ViewAlerts,
               ViewReports,
               ViewDashboard,
               ViewBackupJobs,
               ViewSettings,
               ViewCloudStorageAccounts,
               ViewStorageServers,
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
               EditStorageServers,
               CreateRestoreJobs,
               StartBackupJobs,
               StopJobs,
               AccessAllGroups};
        }
    }
}
