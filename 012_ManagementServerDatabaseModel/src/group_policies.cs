using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// This table describes the relationship between policies and groups.
    /// </summary>
    [Table("group_policies")]
    public class group_policies
    {
        /// <summary>
        /// Selections start empty so new assignments can have paths added right away.
        /// </summary>
        public group_policies()
        {
            this.group_policy_selections = new HashSet<group_policy_selections>();
        }

        /// <summary>
        /// Group identifier.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long GroupId { get; set; }

        /// <summary>
        /// Policy identifier.
        /// </summary>
        [Key]
        [Column(Order = 1)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long PolicyId { get; set; }

        /// <summary>
        /// The date/time that the relationship was created.
        /// </summary>
        public DateTime CreationDate { get; set; }

        /// <summary>
        /// The date/time that the relationship was modified.
        /// </summary>
        public DateTime LastModified { get; set; }
        
        /// <summary>
        /// Device, schedule and settings are one-to-one with this composite key, and the selections
        /// are one-to-many.
        /// </summary>
        public virtual policy policy { get; set; }

        public virtual group_policy_device group_policy_device { get; set; }

        public virtual group group { get; set; }

        public virtual group_policy_schedule group_policy_schedule { get; set; }

        public virtual ICollection<group_policy_selections> group_policy_selections { get; set; }

        public virtual group_policy_settings group_policy_settings { get; set; }

        /// <summary>
        /// NotMapped means EF does not store this property. The persisted link is the
        /// group_policy_custom_selection row.
        /// </summary>
        [NotMapped]
        public virtual custom_selection CustomSelection { get; set; }
    }
}
