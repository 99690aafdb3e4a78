/*
 * Maps day-of-week lookup rows to the days_of_the_week table, with the actions that reference each
 * day.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("days_of_the_week")]
    public class days_of_the_week
    {
        public days_of_the_week()
        {
            this.actions = new HashSet<action>();
        }

        [Key]
        public long DayOfTheWeekId { get; set; }
        /// <summary>
        /// The unique index allows each name only once. Its name, UK_notification_days, is what the
        /// database sees.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(10)]
        [Index("UK_notification_days", IsUnique = true)]
        public string Name { get; set; }

        public virtual ICollection<action> actions { get; set; }
    }
}
