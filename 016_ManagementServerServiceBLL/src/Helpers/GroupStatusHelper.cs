/*
 * Turns a GroupStatus into "ACTIVE" or "DELETED".
 */
using ManagementServer.Common;
using System;

namespace ManagementServer.Service.BLL.Helpers
{
    public static class GroupStatusHelper
    {
        public static string GetGroupStatus(GroupStatus status)
        {
            switch (status)
            {
                case GroupStatus.Active:
                    return "ACTIVE";
                case GroupStatus.Deleted:
                    return "DELETED";
                default:
                    // Any other status throws NotImplementedException naming the value, so each
                    // new status needs a case here.
                    throw new NotImplementedException(status.ToString());
            }
        }
    }
}
