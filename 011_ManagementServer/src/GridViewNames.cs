/*
 * Key names under which per-user grid settings are stored.
 */
namespace ManagementServer
{
    public class GridViewNames
    {
        public const string DashboardJobHistory = "DashboardJobHistory";
        public const string BackupPolicies = "BackupPolicies";
    }
}
