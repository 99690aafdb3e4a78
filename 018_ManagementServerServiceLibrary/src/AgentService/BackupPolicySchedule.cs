using System;
using System.Runtime.Serialization;

namespace ManagementServer.Service.Library.AgentService
{
    /// <summary>
    /// Represents the schedule for an agent policy.
    /// </summary>
    [DataContract(Name = "BackupPolicySchedule", Namespace = "http://schemas.datacontract.org/2004/07/ManagementServer.Service.BLL")]
    public class BackupPolicySchedule
    {
        /// <summary>
        /// Gets or sets the policy id.
        /// </summary>
        /// <value>The policy id.</value>
        [DataMember]
        public long PolicyId { get; set; }

        /// <summary>
        /// Gets or sets the type of the schedule.
        /// </summary>
        /// <value>The type of the schedule.</value>
        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to randomize the time that the policy triggers.
        /// </summary>
        /// <value><c>true</c> if to randomize; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Randomize { get; set; }

        /// <summary>
        /// Gets or sets the first run time.
        /// </summary>
        /// <value>The first run time.</value>
        [DataMember]
        public DateTime FirstRunDateTime { get; set; }

        /// <summary>
        /// Gets or sets the interval seconds.
        /// </summary>
        /// <value>The interval seconds.</value>
        [DataMember]
        public int? IntervalSeconds { get; set; }

        /// <summary>
        /// Gets or sets the interval minutes.
        /// </summary>
        /// <value>The interval minutes.</value>
        [DataMember]
        public int? IntervalMinutes { get; set; }

        /// <summary>
        /// Gets or sets the interval hours.
        /// </summary>
        /// <value>The interval hours.</value>
        [DataMember]
        public int? IntervalHours { get; set; }

        /// <summary>
        /// Gets or sets the interval days.
        /// </summary>
        /// <value>The interval days.</value>
        [DataMember]
        public int? IntervalDays { get; set; }

        /// <summary>
        /// Gets or sets the interval weeks.
        /// </summary>
        /// <value>The interval weeks.</value>
        [DataMember]
        public int? IntervalWeeks { get; set; }

        /// <summary>
        /// Gets or sets the interval months.
        /// </summary>
        /// <value>The interval months.</value>
        [DataMember]
        public int? IntervalMonths { get; set; }

        /// <summary>
        /// Gets or sets the randomize range minutes.
        /// </summary>
        /// <value>The randomize range minutes.</value>
        [DataMember]
        public int? RandomizeRangeMinutes { get; set; }

        /// <summary>
        /// Gets or sets the day of month that the policy triggers.
        /// </summary>
        /// <value>The day of month.</value>
        [DataMember]
        public byte? DayOfMonth { get; set; }

        /// <summary>
        /// Gets or sets the days of the week that the policy triggers.
        /// </summary>
        /// <value>The days of week.</value>
        [DataMember]
        public DaysOfWeek? DaysOfWeek { get; set; }

        /// <summary>
        /// Gets or sets the maximum runtime of the policy in minutes.
        /// </summary>
        /// <value>The maximum runtime in minutes.</value>
        [DataMember]
        public int MaximumRuntimeMinutes { get; set; }

    }
}
