/*
 * Retention counted in years; the validator reuses the shared 1 to 99 Period rule unchanged.
 */
namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    public class RetentionWithYears : RetentionWithPeriod
    {
        public const string OdataType = "#Retention.RetentionWithYears";

        public class RetentionWithYearsValidator : RetentionWithPeriodValidator<RetentionWithYears>
        {
        }
    }
}
