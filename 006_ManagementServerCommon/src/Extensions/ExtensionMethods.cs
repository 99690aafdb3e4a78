/*
 * Extension helpers that turn 64-bit integers into lowercase hex text and back, and format a Guid
 * as 32 hex digits with hyphens ("D") or without them ("N"). None of them keeps state.
 */
using System;

namespace ManagementServer.Common.Extensions
{
    public static class ExtensionMethods
    {
        public static string ToHexString(this Int64 value)
        {
            return value.ToString("x");
        }

        public static Int64 HexToLong(this string hexString)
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
