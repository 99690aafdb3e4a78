/*
 * Converts a RestoreWindowType to "DAYS", "WEEKS" or "MONTHS".
 */
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
    public static class RestoreWindowHelper
    {
        public static string GetRestoreWindowType(RestoreWindowType restoreWindowType)
        {
            switch (restoreWindowType)
            {
                case RestoreWindowType.Days:
                    return "DAYS";
                case RestoreWindowType.Weeks:
                    return "WEEKS";
                case RestoreWindowType.Months:
                    return "MONTHS";
                default:
                    // Any other value throws NotImplementedException with its name, so a new
                    // window type needs its own case here.
                    throw new NotImplementedException(restoreWindowType.ToString());
            }
        }
    }
}
