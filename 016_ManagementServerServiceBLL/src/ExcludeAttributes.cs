/*
 * File attribute bits; ReadOnly | Hidden is 3, and all three together make 7.
 */
using System;
using System.Reflection;

namespace ManagementServer.Service.BLL
{
    [Obfuscation(Exclude = true)]
    [Flags]
    public enum ExcludeAttributes : byte
    {
        ReadOnly = 1,
        Hidden = 2,
        System = 4
    }
}
