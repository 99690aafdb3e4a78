using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// The schedule for one group and policy assignment, keyed the same way as group_policies.
    /// </summary>
    [Table("group_policy_schedule")]
    public class group_policy_schedule
    {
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
        /// This selects which Interval field applies: 0 seconds, 1 minutes, 2 hours, 3 days, 4
        /// weeks, 5 months. The other interval fields are expected to stay null. For example, type
        /// 2 with IntervalHours of 6 runs every 6 hours.
        /// </summary>
        public byte ScheduleType { get; set; }

        /// <summary>
        /// When true, RandomizeRange gives the largest delay added to each run.
        /// </summary>
        public bool Randomize { get; set; }
        /// <summary>
        /// The first execution. Later runs follow on from it by the chosen interval.
        /// </summary>
        public DateTime FirstRunDateTime { get; set; }

        /// <summary>
        /// If ScheduleType = 0, this value is used.
        /// </summary>
        public int? IntervalSeconds { get; set; }

        /// <summary>
        /// If ScheduleType = 1, this value is used.
        /// </summary>
        public int? IntervalMinutes { get; set; }

        /// <summary>
        /// If ScheduleType = 2, this value is used.
        /// </summary>
        public int? IntervalHours { get; set; }

        /// <summary>
        /// If ScheduleType = 3, this value is used.
        /// </summary>
        public int? IntervalDays { get; set; }

        /// <summary>
        /// If ScheduleType = 4, this value is used.
        /// </summary>
        public int? IntervalWeeks { get; set; }

        /// <summary>
        /// If ScheduleType = 5, this value is used.
        /// </summary>
        public int? IntervalMonths { get; set; }

        /// <summary>
        /// Execution is delayed for (up to) this amount.
        /// </summary>
        public int? RandomizeRange { get; set; }

        /// <summary>
        /// If ScheduleType = 5, this value is used.
        /// </summary>
        public byte? DayOfMonth { get; set; }

        /// <summary>
        /// In place of Days enumeration.
        /// </summary>
        public byte? DaysOfWeek { get; set; }

        /// <summary>
        /// No execution should be kept running longer than this value.
        /// </summary>
        public int? MaximumRuntimeMinutes { get; set; }

        /// <summary>
        /// The assignment this schedule belongs to.
        /// </summary>
        public virtual group_policies group_policies { get; set; }
    }
}
