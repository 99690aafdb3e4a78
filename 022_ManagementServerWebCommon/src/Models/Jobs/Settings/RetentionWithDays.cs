/*
 * Retention counted in days; the validator reuses the shared 1 to 99 Period rule unchanged.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class RetentionWithDays : RetentionWithPeriod
    {
        public const string OdataType = "#Retention.RetentionWithDays";

        public class RetentionWithDaysValidator : RetentionWithPeriodValidator<RetentionWithDays>
        {
        }
    }
}
