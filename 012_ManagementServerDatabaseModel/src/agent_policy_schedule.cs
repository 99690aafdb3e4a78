/*
 * Holds the schedule for one agent policy, keyed by the caller-supplied agent and policy pair. It
 * records a schedule type, a first run time, optional intervals at several granularities, optional
 * randomizing with a range, day settings and a runtime limit.
 */
namespace ManagementServer.Database.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    
    [Table("agent_policy_schedule")]
    public partial class agent_policy_schedule
    {
        [Key, Column(Order = 0)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long AgentId { get; set; }
        [Key, Column(Order = 1)]
        [DatabaseGeneratedAttribute(DatabaseGeneratedOption.None)]
        public long PolicyId { get; set; }
        /// <summary>
        /// ScheduleType, DayOfMonth and DaysOfWeek are bytes, so each stores 0 to 255. Every
        /// interval field is nullable and can be left unset independently.
        /// </summary>
        public byte ScheduleType { get; set; }
        public bool Randomize { get; set; }
        public System.DateTime FirstRunDateTime { get; set; }
        public Nullable<int> IntervalSeconds { get; set; }
        public Nullable<int> IntervalMinutes { get; set; }
        public Nullable<int> IntervalHours { get; set; }
        public Nullable<int> IntervalDays { get; set; }
        public Nullable<int> IntervalWeeks { get; set; }
        public Nullable<int> IntervalMonths { get; set; }
        public Nullable<int> RandomizeRange { get; set; }
        public Nullable<byte> DayOfMonth { get; set; }
        public Nullable<byte> DaysOfWeek { get; set; }
        public Nullable<int> MaximumRuntimeMinutes { get; set; }
    
        public virtual agent_policies agent_policies { get; set; }
    }
}
