/*
 * Maps a QuotaSetting to its text code, for example Group becomes "GROUP-OPT".
 */
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
    public static class QuotaSettingHelper
    {
        public static string GetQuotaSetting(QuotaSetting quotaSetting)
        {
            switch (quotaSetting)
            {
                case QuotaSetting.Custom:
                    return "CUSTOM-OPT";
                case QuotaSetting.Group:
                    return "GROUP-OPT";
                case QuotaSetting.NoQuota:
                    return "NO-QUOTA";
                default:
                    // Values other than Custom, Group and NoQuota throw NotImplementedException
                    // carrying the value's name.
                    throw new NotImplementedException(quotaSetting.ToString());
            }
        }
    }
}
