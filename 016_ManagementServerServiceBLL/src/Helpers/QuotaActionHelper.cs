/*
 * Converts each QuotaAction into its hyphenated uppercase code, for example ReportWarning becomes
 * "REPORT-WARNING".
 */
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
    public static class QuotaActionHelper
    {
        public static string GetQuotaAction(QuotaAction quotaAction)
        {
            switch (quotaAction)
            {
                case QuotaAction.NoAction:
                    return "NO-ACTION";
                case QuotaAction.ReportWarning:
                    return "REPORT-WARNING";
                case QuotaAction.WarningWindow:
                    return "WARNING-WINDOW";
                case QuotaAction.DisableBackup:
                    return "DISABLE-BACKUP";
                default:
                    // An unlisted value throws NotImplementedException with its name, so adding a
                    // QuotaAction member requires a case here.
                    throw new NotImplementedException(quotaAction.ToString());
            }
        }
    }
}
