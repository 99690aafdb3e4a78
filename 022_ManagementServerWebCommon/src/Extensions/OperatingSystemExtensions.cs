/*
 * Turns an architecture bit count into a label: 64 gives "64-bit", 32 gives "32-bit", and null or
 * any other number gives null.
 */
using System;

namespace ManagementServer.Web.Common.Extensions
{
    public static class OperatingSystemExtensions
    {
        public static string GetOSArchitectureType(Int32? oSArchitecture)
        {
            if (oSArchitecture == 64)
            { return "64-bit"; }
            else if (oSArchitecture == 32)
            { return "32-bit"; }
            else
            { return null; }
        }
    }
}
