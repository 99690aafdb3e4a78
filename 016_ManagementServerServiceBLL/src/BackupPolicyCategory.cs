/*
 * Names the parts of a backup policy, numbered 0 to 6, with All as the last value.
 */
using System;

namespace ManagementServer.Service.BLL
{
    [Flags]
    public enum BackupPolicyCategory
    {
        BasicData = 0,
        Selections = 1,
        Device = 2,
        Settings = 3,
        Schedule = 4,
        CustomSelection = 5,
        All = 6
    }
}
