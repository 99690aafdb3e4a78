/*
 * Converts backup policy schedules between three database entity shapes (policy, group and agent
 * schedules) and one serializable service-layer object, and compares them field by field. Data
 * read from the database enters through the static ConvertToBackupPolicySchedule overloads. It
 * goes back out either as a new entity from the ConvertTo… methods or by overwriting an existing
 * entity through ApplyChanges. Every path follows the same column mapping: the schedule type and
 * day-of-week flags travel as bytes in the entity and as enums here. A null maximum runtime in the
 * entity corresponds to 0 here, and the same rule holds in both directions and in the equality
 * checks.
 */
using System;
using System.Runtime.Serialization;
using DatabaseModel = ManagementServer.Database.Model;

namespace ManagementServer.Service.BLL
{
    /// <summary>
    /// Only the members marked DataMember take part in data-contract serialization, so the static
    /// converters and comparison methods never cross the wire.
    /// </summary>
    [DataContract]
    public class BackupPolicySchedule
    {
        [DataMember]
        public long PolicyId { get; set; }

        [DataMember]
        public ScheduleType ScheduleType { get; set; }

        [DataMember]
        public bool Randomize { get; set; }

        /// <summary>
        /// The value is copied and compared as a plain DateTime, so two values that differ only in
        /// Kind still compare equal when their ticks match.
        /// </summary>
        [DataMember]
        public DateTime FirstRunDateTime { get; set; }

        [DataMember]
        public int? IntervalSeconds { get; set; }

        [DataMember]
        public int? IntervalMinutes { get; set; }

        [DataMember]
        public int? IntervalHours { get; set; }

        [DataMember]
        public int? IntervalDays { get; set; }

        [DataMember]
        public int? IntervalWeeks { get; set; }

        [DataMember]
        public int? IntervalMonths { get; set; }

        /// <summary>
        /// Maps to the entity column RandomizeRange, the one field whose name differs between the
        /// two sides.
        /// </summary>
        [DataMember]
        public int? RandomizeRangeMinutes { get; set; }

        [DataMember]
        public byte? DayOfMonth { get; set; }

        [DataMember]
        public DaysOfWeek? DaysOfWeek { get; set; }

        /// <summary>
        /// Non-nullable here, while the entity column is nullable: 0 stands for the entity's null,
        /// so the two values cannot be told apart after conversion.
        /// </summary>
        [DataMember]
        public int MaximumRuntimeMinutes { get; set; }

        /// <summary>
        /// Builds a service object from a policy_schedule row. The numeric schedule type is cast to
        /// the enum without a range check, so an undefined byte yields an enum value with no named
        /// member.
        /// </summary>
        public static BackupPolicySchedule ConvertToBackupPolicySchedule(DatabaseModel.policy_schedule s)
        {
            // Returning null instead of throwing lets callers pass the result of a lookup that
            // found nothing straight through.
            if (s == null)
                return null;

            // A null MaximumRuntimeMinutes becomes 0. For example, a row with null reads back as
            // 0, and a row with 90 stays 90. A nullable DaysOfWeek byte stays null rather than
            // becoming an empty flag set.
            return new BackupPolicySchedule
            {
                PolicyId = s.PolicyId,
                ScheduleType = (ScheduleType) s.ScheduleType,
                FirstRunDateTime = s.FirstRunDateTime,
                Randomize = s.Randomize,
                RandomizeRangeMinutes = s.RandomizeRange,
                DayOfMonth = s.DayOfMonth,
                DaysOfWeek = (DaysOfWeek?) s.DaysOfWeek,
                IntervalDays = s.IntervalDays,
                IntervalHours = s.IntervalHours,
                IntervalMinutes = s.IntervalMinutes,
                IntervalMonths = s.IntervalMonths,
                IntervalSeconds = s.IntervalSeconds,
                IntervalWeeks = s.IntervalWeeks,
                MaximumRuntimeMinutes = s.MaximumRuntimeMinutes ?? 0
            };
        }

        /// <summary>
        /// Same mapping as the policy_schedule overload, applied to the group entity; the entity's
        /// group id is not carried into the result.
        /// </summary>
        public static BackupPolicySchedule ConvertToBackupPolicySchedule(DatabaseModel.group_policy_schedule s)
        {
            if (s == null)
                return null;

            // Keep this initializer in step with the other two overloads and with the group
            // Equals, or a round-tripped schedule will stop comparing equal to its row.
            return new BackupPolicySchedule
            {
                PolicyId = s.PolicyId,
                ScheduleType = (ScheduleType)s.ScheduleType,
                FirstRunDateTime = s.FirstRunDateTime,
                Randomize = s.Randomize,
                RandomizeRangeMinutes = s.RandomizeRange,
                DayOfMonth = s.DayOfMonth,
                DaysOfWeek = (DaysOfWeek?)s.DaysOfWeek,
                IntervalDays = s.IntervalDays,
                IntervalHours = s.IntervalHours,
                IntervalMinutes = s.IntervalMinutes,
                IntervalMonths = s.IntervalMonths,
                IntervalSeconds = s.IntervalSeconds,
                IntervalWeeks = s.IntervalWeeks,
                MaximumRuntimeMinutes = s.MaximumRuntimeMinutes ?? 0
            };
        }

        /// <summary>
        /// Same mapping again for the agent entity; the entity's agent id is dropped, so the agent
        /// id must be supplied again when converting back.
        /// </summary>
        public static BackupPolicySchedule ConvertToBackupPolicySchedule(DatabaseModel.agent_policy_schedule s)
        {
            if (s == null)
                return null;

            return new BackupPolicySchedule
            {
                PolicyId = s.PolicyId,
                ScheduleType = (ScheduleType)s.ScheduleType,
                FirstRunDateTime = s.FirstRunDateTime,
                Randomize = s.Randomize,
                RandomizeRangeMinutes = s.RandomizeRange,
                DayOfMonth = s.DayOfMonth,
                DaysOfWeek = (DaysOfWeek?)s.DaysOfWeek,
                IntervalDays = s.IntervalDays,
                IntervalHours = s.IntervalHours,
                IntervalMinutes = s.IntervalMinutes,
                IntervalMonths = s.IntervalMonths,
                IntervalSeconds = s.IntervalSeconds,
                IntervalWeeks = s.IntervalWeeks,
                MaximumRuntimeMinutes = s.MaximumRuntimeMinutes ?? 0
            };
        }

        /// <summary>
        /// Accepts any of the three entity types as well as another BackupPolicySchedule,
        /// dispatching on the runtime type to the matching typed overload. Any other type gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The pattern variables route each case to its typed overload rather than back into
            // this method, so there is no recursion.
            return obj != null &&
                   ((obj is DatabaseModel.policy_schedule policySchedule && Equals(policySchedule)) ||
                    (obj is DatabaseModel.group_policy_schedule groupPolicySchedule && Equals(groupPolicySchedule)) ||
                    (obj is DatabaseModel.agent_policy_schedule agentPolicySchedule && Equals(agentPolicySchedule)) ||
                    (obj is BackupPolicySchedule backupPolicySchedule && Equals(backupPolicySchedule)));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares each mapped column of the entity with this object. Nullable pairs use lifted
        /// equality, so two nulls match and null against a value does not.
        /// </summary>
        public bool Equals(DatabaseModel.policy_schedule s)
        {
            if (s == null)
                return false;

            // The enum is narrowed to a byte before comparing, and the entity's maximum runtime is
            // treated as 0 when null. Thus 0 here equals null there, matching the conversion rule.
            return PolicyId == s.PolicyId &&
                   (byte)ScheduleType == s.ScheduleType &&
                   FirstRunDateTime == s.FirstRunDateTime &&
                   Randomize == s.Randomize &&
                   RandomizeRangeMinutes == s.RandomizeRange &&
                   DayOfMonth == s.DayOfMonth &&
                   DaysOfWeek == (DaysOfWeek?)s.DaysOfWeek &&
                   IntervalDays == s.IntervalDays &&
                   IntervalHours == s.IntervalHours &&
                   IntervalMinutes == s.IntervalMinutes &&
                   IntervalMonths == s.IntervalMonths &&
                   IntervalSeconds == s.IntervalSeconds &&
                   IntervalWeeks == s.IntervalWeeks &&
                   MaximumRuntimeMinutes == (s.MaximumRuntimeMinutes ?? 0);
        }

        /// <summary>
        /// Ignores the entity's group id, so a row for any group with identical schedule fields
        /// compares equal.
        /// </summary>
        public bool Equals(DatabaseModel.group_policy_schedule s)
        {
            if (s == null)
                return false;

            return PolicyId == s.PolicyId &&
                   (byte)ScheduleType == s.ScheduleType &&
                   FirstRunDateTime == s.FirstRunDateTime &&
                   Randomize == s.Randomize &&
                   RandomizeRangeMinutes == s.RandomizeRange &&
                   DayOfMonth == s.DayOfMonth &&
                   DaysOfWeek == (DaysOfWeek?)s.DaysOfWeek &&
                   IntervalDays == s.IntervalDays &&
                   IntervalHours == s.IntervalHours &&
                   IntervalMinutes == s.IntervalMinutes &&
                   IntervalMonths == s.IntervalMonths &&
                   IntervalSeconds == s.IntervalSeconds &&
                   IntervalWeeks == s.IntervalWeeks &&
                   MaximumRuntimeMinutes == (s.MaximumRuntimeMinutes ?? 0);
        }

        /// <summary>
        /// Ignores the entity's agent id in the same way as the group comparison.
        /// </summary>
        public bool Equals(DatabaseModel.agent_policy_schedule s)
        {
            if (s == null)
                return false;

            return PolicyId == s.PolicyId &&
                   (byte)ScheduleType == s.ScheduleType &&
                   FirstRunDateTime == s.FirstRunDateTime &&
                   Randomize == s.Randomize &&
                   RandomizeRangeMinutes == s.RandomizeRange &&
                   DayOfMonth == s.DayOfMonth &&
                   DaysOfWeek == (DaysOfWeek?)s.DaysOfWeek &&
                   IntervalDays == s.IntervalDays &&
                   IntervalHours == s.IntervalHours &&
                   IntervalMinutes == s.IntervalMinutes &&
                   IntervalMonths == s.IntervalMonths &&
                   IntervalSeconds == s.IntervalSeconds &&
                   IntervalWeeks == s.IntervalWeeks &&
                   MaximumRuntimeMinutes == (s.MaximumRuntimeMinutes ?? 0);
        }

        /// <summary>
        /// Compares two service objects directly without byte casts or null folding, since both
        /// sides already hold the converted forms.
        /// </summary>
        public bool Equals(BackupPolicySchedule s)
        {
            if (s == null)
                return false;

            return PolicyId == s.PolicyId &&
                   ScheduleType == s.ScheduleType &&
                   FirstRunDateTime == s.FirstRunDateTime &&
                   Randomize == s.Randomize &&
                   RandomizeRangeMinutes == s.RandomizeRangeMinutes &&
                   DayOfMonth == s.DayOfMonth &&
                   DaysOfWeek == s.DaysOfWeek &&
                   IntervalDays == s.IntervalDays &&
                   IntervalHours == s.IntervalHours &&
                   IntervalMinutes == s.IntervalMinutes &&
                   IntervalMonths == s.IntervalMonths &&
                   IntervalSeconds == s.IntervalSeconds &&
                   IntervalWeeks == s.IntervalWeeks &&
                   MaximumRuntimeMinutes == s.MaximumRuntimeMinutes;
        }

        /// <summary>
        /// Creates a new policy_schedule entity. A maximum runtime of 0 is written as null, so 0 →
        /// null and 45 → 45, the reverse of the read-side rule.
        /// </summary>
        public DatabaseModel.policy_schedule ConvertToPolicySchedule()
        {
            return new DatabaseModel.policy_schedule
                   {
                       PolicyId = PolicyId,
                       ScheduleType = (byte)ScheduleType,
                       FirstRunDateTime = FirstRunDateTime,
                       Randomize = Randomize,
                       RandomizeRange = RandomizeRangeMinutes,
                       DayOfMonth = DayOfMonth,
                       DaysOfWeek = (byte?)DaysOfWeek,
                       IntervalSeconds = IntervalSeconds,
                       IntervalMinutes = IntervalMinutes,
                       IntervalHours = IntervalHours,
                       IntervalDays = IntervalDays,
                       IntervalWeeks = IntervalWeeks,
                       IntervalMonths = IntervalMonths,
                       MaximumRuntimeMinutes = MaximumRuntimeMinutes == 0 ? default(int?) : MaximumRuntimeMinutes
                   };
        }

        /// <summary>
        /// Creates a group entity carrying the supplied groupId alongside the shared schedule
        /// columns; nothing here checks that the group exists.
        /// </summary>
        public DatabaseModel.group_policy_schedule ConvertToGroupPolicySchedule(long groupId)
        {
            return new DatabaseModel.group_policy_schedule
                   {
                       PolicyId = PolicyId,
                       ScheduleType = (byte)ScheduleType,
                       FirstRunDateTime = FirstRunDateTime,
                       Randomize = Randomize,
                       RandomizeRange = RandomizeRangeMinutes,
                       DayOfMonth = DayOfMonth,
                       DaysOfWeek = (byte?)DaysOfWeek,
                       IntervalSeconds = IntervalSeconds,
                       IntervalMinutes = IntervalMinutes,
                       IntervalHours = IntervalHours,
                       IntervalDays = IntervalDays,
                       IntervalWeeks = IntervalWeeks,
                       IntervalMonths = IntervalMonths,
                       MaximumRuntimeMinutes = MaximumRuntimeMinutes == 0 ? default(int?) : MaximumRuntimeMinutes,
                       GroupId = groupId
            };
        }

        /// <summary>
        /// Creates an agent entity carrying the supplied agentId; every other column follows the
        /// same mapping as the policy and group conversions.
        /// </summary>
        public DatabaseModel.agent_policy_schedule ConvertToAgentPolicySchedule(long agentId)
        {
            return new DatabaseModel.agent_policy_schedule
                   {
                       PolicyId = PolicyId,
                       ScheduleType = (byte)ScheduleType,
                       FirstRunDateTime = FirstRunDateTime,
                       Randomize = Randomize,
                       RandomizeRange = RandomizeRangeMinutes,
                       DayOfMonth = DayOfMonth,
                       DaysOfWeek = (byte?)DaysOfWeek,
                       IntervalSeconds = IntervalSeconds,
                       IntervalMinutes = IntervalMinutes,
                       IntervalHours = IntervalHours,
                       IntervalDays = IntervalDays,
                       IntervalWeeks = IntervalWeeks,
                       IntervalMonths = IntervalMonths,
                       MaximumRuntimeMinutes = MaximumRuntimeMinutes == 0 ? default(int?) : MaximumRuntimeMinutes,
                       AgentId = agentId
                   };
        }

        /// <summary>
        /// Overwrites the schedule columns of an existing entity in place instead of creating a new
        /// one. A null entity makes the call a no-op, with no error reported.
        /// </summary>
        public void ApplyChanges(DatabaseModel.policy_schedule s)
        {
            if (s == null)
                return;

            // PolicyId is overwritten too, so applying a schedule from one policy to another
            // policy's row moves that row to the new policy id.
            s.PolicyId = PolicyId;
            s.ScheduleType = (byte)ScheduleType;
            s.FirstRunDateTime = FirstRunDateTime;
            s.Randomize = Randomize;
            s.RandomizeRange = RandomizeRangeMinutes;
            s.DayOfMonth = DayOfMonth;
            // A null DaysOfWeek clears the column; a set value is stored as its byte form.
            s.DaysOfWeek = (byte?)DaysOfWeek;
            s.IntervalSeconds = IntervalSeconds;
            s.IntervalMinutes = IntervalMinutes;
            s.IntervalHours = IntervalHours;
            s.IntervalDays = IntervalDays;
            s.IntervalWeeks = IntervalWeeks;
            s.IntervalMonths = IntervalMonths;
            // Same 0-to-null rule as the ConvertTo methods, so applying and then reading back
            // gives the same value here.
            s.MaximumRuntimeMinutes = MaximumRuntimeMinutes == 0 ? default(int?) : MaximumRuntimeMinutes;
        }

        /// <summary>
        /// Updates a group entity in place; GroupId is left untouched, so the row keeps its group.
        /// </summary>
        public void ApplyChanges(DatabaseModel.group_policy_schedule s)
        {
            if (s == null)
                return;

            s.PolicyId = PolicyId;
            s.ScheduleType = (byte)ScheduleType;
            s.FirstRunDateTime = FirstRunDateTime;
            s.Randomize = Randomize;
            s.RandomizeRange = RandomizeRangeMinutes;
            s.DayOfMonth = DayOfMonth;
            s.DaysOfWeek = (byte?)DaysOfWeek;
            s.IntervalSeconds = IntervalSeconds;
            s.IntervalMinutes = IntervalMinutes;
            s.IntervalHours = IntervalHours;
            s.IntervalDays = IntervalDays;
            s.IntervalWeeks = IntervalWeeks;
            s.IntervalMonths = IntervalMonths;
            // Uses the 0-to-null rule so that Equals against this entity holds after the update.
            s.MaximumRuntimeMinutes = MaximumRuntimeMinutes == 0 ? default(int?) : MaximumRuntimeMinutes;
        }

        /// <summary>
        /// Updates an agent entity in place; AgentId is left untouched, so only the schedule fields
        /// change.
        /// </summary>
        public void ApplyChanges(DatabaseModel.agent_policy_schedule s)
        {
            if (s == null)
                return;

            s.PolicyId = PolicyId;
            s.ScheduleType = (byte)ScheduleType;
            s.FirstRunDateTime = FirstRunDateTime;
            s.Randomize = Randomize;
            s.RandomizeRange = RandomizeRangeMinutes;
            s.DayOfMonth = DayOfMonth;
            s.DaysOfWeek = (byte?)DaysOfWeek;
            s.IntervalSeconds = IntervalSeconds;
            s.IntervalMinutes = IntervalMinutes;
            s.IntervalHours = IntervalHours;
            s.IntervalDays = IntervalDays;
            s.IntervalWeeks = IntervalWeeks;
            s.IntervalMonths = IntervalMonths;
            // The last step of the update; once it runs, every mapped column matches this object
            // under the agent Equals overload.
            s.MaximumRuntimeMinutes = MaximumRuntimeMinutes == 0 ? default(int?) : MaximumRuntimeMinutes;
        }
    }
}
