using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
    public static class QuotaActionHelper
    {
        /// <summary>
        /// Codes use hyphens where the enum names use underscores, e.g. NO_ACTION becomes
        /// "NO-ACTION".
        /// </summary>
        public static string GetQuotaAction(QuotaAction quotaAction)
        {
            switch (quotaAction)
            {
                case QuotaAction.NO_ACTION:
                    return "NO-ACTION";
                case QuotaAction.REPORT_WARNING:
                    return "REPORT-WARNING";
                case QuotaAction.WARNING_WINDOW:
                    return "WARNING-WINDOW";
                case QuotaAction.DISABLE_BACKUP:
                    return "DISABLE-BACKUP";
                default:
                    throw new NotImplementedException(quotaAction.ToString());
            }
        }
    }
}
