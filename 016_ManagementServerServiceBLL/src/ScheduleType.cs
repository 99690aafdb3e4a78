/*
 * Schedule repetition kinds from None (0) through Monthly (6).
 */
namespace ManagementServer.Service.BLL
{
    public enum ScheduleType : byte
    {
        None = 0,
        OneTime,
        Minute,
        Hourly,
        Daily,
        Weekly,
        Monthly
    }
}
