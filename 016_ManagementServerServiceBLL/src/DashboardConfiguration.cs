/*
 * Carries one user's dashboard configuration between the data layer and callers. It holds the
 * job-status filter and its day span, the number of top customers, the chosen customer ids, and
 * who last changed it and when.
 */
using System;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// A user's dashboard configuration (dashboard_configurations) with its groups (CustomerIds).
    /// </summary>
    public class DashboardConfiguration
    {
        public long DashboardConfigurationId { get; set; }
        public long UserId { get; set; }
        public long JobStatusId { get; set; }
        public string JobStatus { get; set; }
        public int JobStatusDays { get; set; }
        public int NumberOfTopCustomers { get; set; }
        public long[] CustomerIds { get; set; }
        public long ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
