/*
 * Per-user session state: one GridSettings for each named grid, plus the paging position of the
 * dashboard job history.
 */
using System.Collections.Generic;

namespace ManagementServer
{
    public class UserSessionSettings
    {
        public UserSessionSettings()
        {
            // Both known grids are added up front, so callers can index these keys without
            // checking for a missing entry.
            this.GridSettings = new Dictionary<string, GridSettings>();
            this.GridSettings.Add(GridViewNames.DashboardJobHistory, new GridSettings());
            this.GridSettings.Add(GridViewNames.BackupPolicies, new GridSettings());
        }

        public Dictionary<string, GridSettings> GridSettings { get; set; }
        public int DashboardJobHistoryItemsPerPageIndex { get; set; }
        public int DashboardJobHistorySelectedPageNumber { get; set; }
    }
}
