/*
 * Links a dashboard configuration to a group. The composite unique index allows each group only
 * once per configuration.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("dashboard_configuration_groups")]
    public class dashboard_configuration_groups
    {
        [Key]
        public long DashboardConfigurationGroupId { get; set; }
        /// <summary>
        /// A second row with the same configuration and group pair fails on save.
        /// </summary>
        [Index("UK_dashboard_configuration_groups", 1, IsUnique = true)]
        public long DashboardConfigurationId { get; set; }
        [Index("UK_dashboard_configuration_groups", 2, IsUnique = true)]
        public long GroupId { get; set; }

        public virtual dashboard_configurations dashboard_configurations { get; set; }
        public virtual group group { get; set; }
    }
}
