/*
 * One bit per weekday, so a byte holds any set of days; Monday plus Wednesday is 2 | 8 = 10.
 */
using System;
using System.Reflection;

namespace ManagementServer.Service.BLL
{
    [Obfuscation(Exclude = true)]
    [Flags]
    public enum DaysOfWeek : byte
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64
    }
}
