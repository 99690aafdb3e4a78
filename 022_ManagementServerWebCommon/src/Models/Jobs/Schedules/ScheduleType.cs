/*
 * How often a job is scheduled. The enum is stored in a byte, and None is 0, the default.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Schedules
{
    public enum ScheduleType : byte
    {
        None,
        OneTime,
        Minute,
        Hourly,
        Daily,
        Weekly,
        Monthly
    }
}
