/*
 * Flag set of weekdays with one bit per day, so days can be combined. For example, Monday | Friday
 * = 2 + 32 = 34, and all seven days give 127. No member has the value 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    [Flags]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum DaysOfWeek
    {
        Sunday = 1,
        Monday = 1 << 1,
        Tuesday = 1 << 2,
        Wednesday = 1 << 3,
        Thursday = 1 << 4,
        Friday = 1 << 5,
        Saturday = 1 << 6
    }
}
