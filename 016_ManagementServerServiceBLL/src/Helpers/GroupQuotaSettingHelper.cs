/*
 * Maps a GroupQuotaSetting to the text "OFF" or "ON".
 */
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
    public static class GroupQuotaSettingHelper
    {
        public static string GetGroupQuotaSetting(GroupQuotaSetting quotaSetting)
        {
            switch (quotaSetting)
            {
                case GroupQuotaSetting.Off:
                    return "OFF";
                case GroupQuotaSetting.On:
                    return "ON";
                default:
                    // Any other value throws NotImplementedException with its name, so new enum
                    // members must be added here.
                    throw new NotImplementedException(quotaSetting.ToString());
            }
        }
    }
}
