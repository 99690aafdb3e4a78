/*
 * Regex checks on whole path strings; a null path makes Regex.IsMatch throw.
 */
using System.Text.RegularExpressions;

namespace ManagementServer.Common
{
    public static class ValidationExtensions
    {
        public static bool IsValidDiskAndPartitionPath(this string path)
        {
            // Accepts strings such as "*", "3", "*.2", "4.*" or "1.0".
            return Regex.IsMatch(path, @"^(\*.\*|\*.\d+|\*|\d+|\d+.\*|\d+.\d+)$");
        }

        public static bool IsValidDriveLetterPath(this string path)
        {
            return Regex.IsMatch(path, @"^[A-z]:$");
        }
    }
}
