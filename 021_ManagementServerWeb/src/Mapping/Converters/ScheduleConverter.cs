/*
 * Converts backup policy schedules between two shapes: the service's single flat record, which
 * tags its kind with ScheduleType and keeps nullable per-kind fields, and the web model's schedule
 * subclasses, one per kind. Each direction builds a new object and ignores the passed destination.
 * Null and NoSchedule stand for the None kind on both sides, and a kind the switch does not cover
 * throws NotImplementedException.
 */
using System;
using AutoMapper;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.Models.Jobs.Schedules;
using Schedule = ManagementServer.Service.BLL.BackupPolicySchedule;
using ScheduleType = ManagementServer.Service.BLL.ScheduleType;
using DaysOfWeek = ManagementServer.Service.BLL.DaysOfWeek;

namespace ManagementServer.Web.Mapping.Converters
{
    public class ScheduleConverter :
        ITypeConverter<Schedule, Common.Models.Jobs.Schedules.Schedule>,
        ITypeConverter<Common.Models.Jobs.Schedules.Schedule, Schedule>
    {
        /// <summary>
        /// Service to web: the ScheduleType picks the subclass, and only that kind's interval
        /// fields are read.
        /// </summary>
        public Common.Models.Jobs.Schedules.Schedule Convert(Schedule source, Common.Models.Jobs.Schedules.Schedule destination, ResolutionContext context)
        {
            // A missing schedule maps to NoSchedule rather than to null.
            if (source == null)
            {
                return new NoSchedule();
            }

            // A stored zero means no runtime limit, so 0 becomes null while 90 stays 90; the
            // reverse direction turns null back into 0.
            var maximumRuntimeInMinutes = source.MaximumRuntimeMinutes == 0 ? (int?)null : source.MaximumRuntimeMinutes;
            switch (source.ScheduleType)
            {
                case ScheduleType.OneTime:
                    return new OneTimeSchedule
                    {
                        StartDateTime = source.FirstRunDateTime,
                        MaximumRuntimeInMinutes = maximumRuntimeInMinutes
                    };

                case ScheduleType.Daily:
                    // Null interval fields become 0 through ?? default. The day flags pass through
                    // a byte between the two DaysOfWeek enums, so a null set becomes 0 and both
                    // enums must share bit values.
                    return new DailySchedule
                    {
                        StartDateTime = source.FirstRunDateTime,
                        IntervalInDays = source.IntervalDays ?? default,
                        DaysOfTheWeek = (Common.Models.Jobs.Schedules.DaysOfWeek)(byte)(source.DaysOfWeek ?? default),
                        MaximumRuntimeInMinutes = maximumRuntimeInMinutes
                    };
                case ScheduleType.Minute:
                    // Minute schedules carry both a minute interval and a second interval.
                    return new MinuteSchedule
                    {
                        StartDateTime = source.FirstRunDateTime,
                        IntervalInMinutes = source.IntervalMinutes ?? default,
                        IntervalInSeconds = source.IntervalSeconds ?? default,
                        MaximumRuntimeInMinutes = maximumRuntimeInMinutes
                    };
                case ScheduleType.Hourly:
                    return new HourlySchedule
                    {
                        StartDateTime = source.FirstRunDateTime,
                        IntervalInHours = source.IntervalHours ?? default,
                        MaximumRuntimeInMinutes = maximumRuntimeInMinutes
                    };
                case ScheduleType.Weekly:
                    // Weekly schedules carry only the start, the interval in weeks and the runtime
                    // limit.
                    return new WeeklySchedule
                    {
                        StartDateTime = source.FirstRunDateTime,
                        IntervalInWeeks = source.IntervalWeeks ?? default,
                        MaximumRuntimeInMinutes = maximumRuntimeInMinutes
                    };
                case ScheduleType.Monthly:
                    // Monthly schedules carry the day of month along with the interval in months.
                    return new MonthlySchedule
                    {
                        StartDateTime = source.FirstRunDateTime,
                        DayOfMonth = source.DayOfMonth ?? default,
                        IntervalInMonths = source.IntervalMonths ?? default,
                        MaximumRuntimeInMinutes = maximumRuntimeInMinutes
                    };
                // An explicit None also yields NoSchedule, matching the null case.
                case ScheduleType.None:
                    return new NoSchedule();
                default:
                    // Any other ScheduleType value throws.
                    throw new NotImplementedException(source.ScheduleType.GetType().ToString());
            }
        }

        /// <summary>
        /// Web to service: the runtime type of the subclass picks the ScheduleType and the matching
        /// interval fields, and fields of other kinds stay unset.
        /// </summary>
        public Schedule Convert(Common.Models.Jobs.Schedules.Schedule source, Schedule destination, ResolutionContext context)
        {
            if (source == null || source is NoSchedule)
            {
                // The None record still gets a fixed first-run value rather than one taken from
                // the model.
                return new Schedule
                {
                    ScheduleType = ScheduleType.None,
                    FirstRunDateTime = new DateTime(3001, 1, 18, 23, 59, 59),
                };
            }

            // Type patterns are tested in order, so the first case the runtime type fits wins.
            switch (source)
            {
                case OneTimeSchedule oneTimeSchedule:
                    // In every kind, a MaximumRuntimeInMinutes of null is stored as 0, the inverse
                    // of the zero check in the other direction.
                    return new Schedule
                    {
                        ScheduleType = ScheduleType.OneTime,
                        FirstRunDateTime = oneTimeSchedule.StartDateTime,
                        MaximumRuntimeMinutes = oneTimeSchedule.MaximumRuntimeInMinutes ?? default
                    };
                case DailySchedule dailySchedule:
                    // The daily day flags go back through a byte into the service's nullable
                    // DaysOfWeek.
                    return new Schedule
                    {
                        ScheduleType = ScheduleType.Daily,
                        FirstRunDateTime = dailySchedule.StartDateTime,
                        IntervalDays = dailySchedule.IntervalInDays,
                        DaysOfWeek = (DaysOfWeek?)(byte)dailySchedule.DaysOfTheWeek,
                        MaximumRuntimeMinutes = dailySchedule.MaximumRuntimeInMinutes ?? default
                    };
                case HourlySchedule hourlySchedule:
                    return new Schedule
                    {
                        ScheduleType = ScheduleType.Hourly,
                        FirstRunDateTime = hourlySchedule.StartDateTime,
                        IntervalHours = hourlySchedule.IntervalInHours,
                        MaximumRuntimeMinutes = hourlySchedule.MaximumRuntimeInMinutes ?? default
                    };
                case MinuteSchedule minuteSchedule:
                    return new Schedule
                    {
                        ScheduleType = ScheduleType.Minute,
                        FirstRunDateTime = minuteSchedule.StartDateTime,
                        IntervalMinutes = minuteSchedule.IntervalInMinutes,
                        IntervalSeconds = minuteSchedule.IntervalInSeconds,
                        MaximumRuntimeMinutes = minuteSchedule.MaximumRuntimeInMinutes ?? default
                    };
                case WeeklySchedule weeklySchedule:
                    return new Schedule
                    {
                        ScheduleType = ScheduleType.Weekly,
                        FirstRunDateTime = weeklySchedule.StartDateTime,
                        IntervalWeeks = weeklySchedule.IntervalInWeeks,
                        MaximumRuntimeMinutes = weeklySchedule.MaximumRuntimeInMinutes ?? default
                    };
                case MonthlySchedule monthlySchedule:
                    // DayOfMonth is narrowed to a byte for the service record; for example, 15
                    // stays 15.
                    return new Schedule
                    {
                        ScheduleType = ScheduleType.Monthly,
                        FirstRunDateTime = monthlySchedule.StartDateTime,
                        DayOfMonth = (byte)monthlySchedule.DayOfMonth,
                        IntervalMonths = monthlySchedule.IntervalInMonths,
                        MaximumRuntimeMinutes = monthlySchedule.MaximumRuntimeInMinutes ?? default
                    };
                default:
                    // A subclass with no case here throws with its type name.
                    throw new NotImplementedException(source.GetType().ToString());
            }
        }
    }
}
