/*
 * Maps one user's dashboard settings (job status filter, day count, number of top customers) to
 * the dashboard_configurations table, with its linked groups. ModifiedBy and ModifiedDate record
 * the last change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("dashboard_configurations")]
    public class dashboard_configurations
    {
        public dashboard_configurations()
        {
            // The collection starts empty, so groups can be added to a new configuration directly.
            this.dashboard_configuration_groups = new HashSet<dashboard_configuration_groups>();
        }

        [Key]
        public long DashboardConfigurationId { get; set; }
        /// <summary>
        /// The unique index allows at most one configuration per user.
        /// </summary>
        [Index("UK_dashboard_configurations", IsUnique = true)]
        public long UserId { get; set; }
        public long JobStatusId { get; set; }
        public int JobStatusDays { get; set; }
        public int NumberOfTopCustomers { get; set; }
        public long ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }

        public virtual ICollection<dashboard_configuration_groups> dashboard_configuration_groups { get; set; }
        public virtual job_status job_status { get; set; }
        public virtual user user { get; set; }
        /// <summary>
        /// A second user navigation, next to the ModifiedBy key.
        /// </summary>
        public virtual user user1 { get; set; }
    }
}
