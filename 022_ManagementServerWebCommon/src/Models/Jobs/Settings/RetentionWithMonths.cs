/*
 * Retention counted in months; the validator reuses the shared 1 to 99 Period rule unchanged.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class RetentionWithMonths : RetentionWithPeriod
    {
        public const string OdataType = "#Retention.RetentionWithMonths";

        public class RetentionWithMonthsValidator : RetentionWithPeriodValidator<RetentionWithMonths>
        {
        }
    }
}
