/*
 * Maps day-of-month lookup rows to the days_of_the_month table. Each row is shared by many
 * actions.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("days_of_the_month")]
    public class days_of_the_month
    {
        public days_of_the_month()
        {
            // Starts empty, so actions can be added to a new day directly.
            this.actions = new HashSet<action>();
        }

        [Key]
        public long DayOfTheMonthId { get; set; }
        /// <summary>
        /// A byte, so the stored value lies between 0 and 255.
        /// </summary>
        public byte Day { get; set; }
       
        public virtual ICollection<action> actions { get; set; }
    }
}
