/*
 * Unit for retention periods: days 0, months 1, years 2.
 */
namespace ManagementServer.Service.BLL
{
    public enum RetentionTypes : byte
    {
        RetentionWithDays = 0,
        RetentionWithMonths,
        RetentionWithYears
    }
}
