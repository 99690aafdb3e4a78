/*
 * Root of the schedule hierarchy. The attributes let JSON payloads select the concrete subclass
 * from an OData-style type string and tell data-contract serializers about each subtype.
 * GetValidator maps a schedule instance to the FluentValidation validator for its runtime type.
 * Subclasses whose discriminator comes from their own OdataType constant keep the JSON type name
 * and the class in step.
 */
using FluentValidation;
using ManagementServer.Web.Common.Serialization;
using Newtonsoft.Json;
using NJsonSchema.Converters;
using System;
using System.Runtime.Serialization;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    [JsonConverter(typeof(OdataTypeJsonInheritanceConverter))]
    [JsonInheritance("#Schedules.NoSchedule", typeof(NoSchedule))]
    [JsonInheritance("#Schedules.OneTimeSchedule", typeof(OneTimeSchedule))]
    [JsonInheritance(DailySchedule.OdataType, typeof(DailySchedule))]
    [JsonInheritance(HourlySchedule.OdataType, typeof(HourlySchedule))]
    [JsonInheritance(MinuteSchedule.OdataType, typeof(MinuteSchedule))]
    [JsonInheritance(WeeklySchedule.OdataType, typeof(WeeklySchedule))]
    [JsonInheritance(MonthlySchedule.OdataType, typeof(MonthlySchedule))]
    [KnownType(typeof(NoSchedule))]
    [KnownType(typeof(OneTimeSchedule))]
    [KnownType(typeof(DailySchedule))]
    [KnownType(typeof(HourlySchedule))]
    [KnownType(typeof(MinuteSchedule))]
    [KnownType(typeof(WeeklySchedule))]
    [KnownType(typeof(MonthlySchedule))]
    public abstract class Schedule
    {
        /// <summary>
        /// Returns null for NoSchedule, so callers must skip validation instead of using the
        /// result. OneTimeSchedule gets only the common start-time and runtime rules.
        /// </summary>
        public static IValidator GetValidator(Schedule schedule, ManagementServer.Web.Common.Providers.IUserTimeZoneProvider userTimeZoneProvider)
        {
            switch (schedule)
            {
                case NoSchedule _:
                    return null;
                case OneTimeSchedule _:
                    return new CommonSchedule.CommonScheduleValidator<OneTimeSchedule>(userTimeZoneProvider);
                case MinuteSchedule _:
                    return new MinuteSchedule.MinuteScheduleValidator(userTimeZoneProvider);
                case HourlySchedule _:
                    return new HourlySchedule.HourlyScheduleValidator(userTimeZoneProvider);
                case DailySchedule _:
                    return new DailySchedule.DailyScheduleValidator(userTimeZoneProvider);
                case WeeklySchedule _:
                    return new WeeklySchedule.WeeklyScheduleValidator(userTimeZoneProvider);
                case MonthlySchedule _:
                    return new MonthlySchedule.MonthlyScheduleValidator(userTimeZoneProvider);
            }

            // Reached by any subtype not listed above. A null schedule also falls through to here,
            // and GetType then throws a NullReferenceException.
            throw new NotSupportedException($"Schedule type: {schedule.GetType()}");
        }
    }
}
