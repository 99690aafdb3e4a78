/*
 * Joins strings with "\n" and leaves no trailing newline, so ["a", "b"] gives "a\nb". An empty
 * list gives null, not an empty string.
 */
using System.Collections.Generic;

namespace ManagementServer.Helpers
{
    public static class ItemCollectionsExtensions
    {
        public static string ToMultilineString(this List<string> items)
        {
            string result = null;
            if (items.Count > 0)
            {
                foreach (var item in items)
                {
                    result += item + "\n";
                }
                result = result.Remove(result.Length - 1);
            }
            return result;
        }
    }
}
