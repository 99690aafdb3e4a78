/*
 * Small formatting helpers: longs to and from lowercase hex text, and GUIDs as 32 digits with or
 * without hyphens, never with braces.
 */
using System;

namespace ManagementServer.Agent.Service.Client
{
    public static class ExtensionMethods
    {
        public static string ToHexString(this long value)
        {
            // Round-trips with HexToLong: 255 gives "ff", and -1 gives "ffffffffffffffff" in two's
            // complement.
            return value.ToString("x");
        }

        public static long HexToLong(this string hexString)
        {
            return Convert.ToInt64(hexString, 16);
        }

        public static string ToStringWithoutCurlyBraces(this Guid guid)
        {
            return guid.ToString("D");
        }

        public static string ToStringWithoutCurlyBracesAndHyphens(this Guid guid)
        {
            return guid.ToString("N");
        }
    }
}
