/*
 * Holds a policy's schedule in policy_schedule as optional interval parts, randomization, day
 * filters and a runtime limit. PolicyId is both the key and the link to the owning policy.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("policy_schedule")]
    public class policy_schedule
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public long PolicyId { get; set; }

        public byte ScheduleType { get; set; }

        public bool Randomize { get; set; }

        public DateTime FirstRunDateTime { get; set; }

        /// <summary>
        /// Every interval part is nullable. Nothing here checks which parts are set or how they
        /// combine.
        /// </summary>
        public int? IntervalSeconds { get; set; }

        public int? IntervalMinutes { get; set; }

        public int? IntervalHours { get; set; }

        public int? IntervalDays { get; set; }

        public int? IntervalWeeks { get; set; }

        public int? IntervalMonths { get; set; }
        
        public int? RandomizeRange { get; set; }

        public byte? DayOfMonth { get; set; }

        public byte? DaysOfWeek { get; set; }

        public int? MaximumRuntimeMinutes { get; set; }

        public virtual policy policy { get; set; }
    }
}
