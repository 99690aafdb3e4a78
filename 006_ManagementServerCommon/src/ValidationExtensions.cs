/*
 * Checks path strings against regular expressions: disk and partition selectors, bare drive
 * letters, and local or UNC folder paths. The folder check first rewrites the input into a plain
 * drive or UNC form. When custom variables are enabled, it then checks that the <...> markers
 * balance and removes them. Last, it matches the result against one pattern, ignoring case.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ManagementServer.Common
{
    public static class ValidationExtensions
    {
        /// <summary>
        /// Accepts "*", a number, or two parts joined by one character where each part is "*" or
        /// digits, such as "1.2" or "*.3"; any other input fails, including an empty string.
        /// </summary>
        public static bool IsValidDiskAndPartitionPath(this string path)
        {
            return Regex.IsMatch(path, @"^(\*.\*|\*.\d+|\*|\d+|\d+.\*|\d+.\d+)$");
        }

        public static bool IsValidDriveLetterPath(this string path)
        {
            // Matches one letter and a colon with nothing after it, such as "C:"; "C:\" fails.
            return Regex.IsMatch(path, @"^[A-z]:$");
        }

        public static bool IsValidWindowsOrNetworkPath(this string path, bool supportCustomPathVariables=true)
        {
            if (string.IsNullOrEmpty(path))
                return false;

            var driveLetterPattern = "^[a-zA-Z]:\\\\";
            var normalizedPath = path;
            // An agent under Mono names its folders from the root ("/srv/backup"): checked as a path on a drive.
            if (normalizedPath.StartsWith("/", System.StringComparison.Ordinal))
                normalizedPath = "c:" + normalizedPath;
            // A path under the Validation.Paths.Network prefix loses only that prefix, so the
            // backslash after it stays at the front.
            if (normalizedPath.StartsWith(string.Format("{0}\\", Validation.Paths.Network), System.StringComparison.Ordinal))
                normalizedPath = normalizedPath.Substring(Validation.Paths.Network.Length);
            else if (!normalizedPath.StartsWith(@"\\", System.StringComparison.Ordinal) &&
                     normalizedPath.IndexOf(@"\\", System.StringComparison.Ordinal) >= 0 &&
                     !Regex.IsMatch(normalizedPath, driveLetterPattern))
            {
                // Otherwise any text before an embedded UNC start is dropped: "abc\\srv\share"
                // becomes "\\srv\share".
                var firstIndex = normalizedPath.IndexOf(@"\\", System.StringComparison.Ordinal);
                var len = normalizedPath.Length - firstIndex;
                normalizedPath = normalizedPath.Substring(firstIndex, len);
            }

            // The head must be a drive "x:" or a UNC "\\server\share", followed by any run of
            // characters outside the excluded set.
            var pattern = @"^(?:[a-z]:|\\\\[^`~!@#\$%\^&\*\(\)=+_\[\]\{\}\\\|;:'""\,<>/\?]+\\[^""/[\]:\|<>+=;\,\?\*]+)(?:[^:\*\?""<>\|\r\n\(\)@#\$%\^&=+\[\]\{\}]+)*$";

            if (supportCustomPathVariables)
            {
                // Each '<' needs a later '>' to close it, and nesting is allowed: "<a<b>>" passes,
                // "a>b<" fails.
                if (!IsBalancedExpression(normalizedPath, '<', '>'))
                    return false;

                if (normalizedPath.Contains("<>"))
                    return false;

                if (normalizedPath.IndexOf("<", System.StringComparison.Ordinal) == 0)
                    normalizedPath = "c:\\" + normalizedPath; // don't allow relative path

                if (normalizedPath.IndexOf(@"\\", System.StringComparison.Ordinal) == 0 && normalizedPath.IndexOf("<", System.StringComparison.Ordinal) > 0)
                    normalizedPath += "o\\o\\"; // don't allow 3 level path because {customPathExpression} could refer to more than 1 level

                normalizedPath = normalizedPath.Replace("<", string.Empty);
                normalizedPath = normalizedPath.Replace(">", string.Empty);
                // Once the markers are gone from the path, "<>" is also taken out of the negated
                // character classes.
                pattern = pattern.Replace("<>", string.Empty);
            }

            return Regex.IsMatch(normalizedPath, pattern, RegexOptions.IgnoreCase);
        }

        private static bool IsBalancedExpression(string str, char open, char close)
        {
            // Holds the indexes of openers not yet closed; a closer met with an empty stack, or
            // any opener still left at the end, makes the string unbalanced.
            var stack = new Stack<int>(str.Length);

            for (var i = 0; i < str.Length; i++)
            {
                var ch = str[i];
                if (ch == open)
                    stack.Push(i);
                else if (ch == close)
                {
                    if (stack.Count == 0) return false;
                    stack.Pop();
                }
            }

            if (stack.Count > 0) return false;

            return true;
        }
    }
}
