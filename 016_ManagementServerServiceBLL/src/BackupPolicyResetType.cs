/*
 * Bit flags for a policy reset; Group | Children gives 3.
 */
using System;

namespace ManagementServer.Service.BLL
{
    [Flags]
    public enum BackupPolicyResetType
    {
        None = 0,
        Group = 1,
        Children = 2,
    }
}
