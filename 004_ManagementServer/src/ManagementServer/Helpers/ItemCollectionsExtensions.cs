/*
 * Joins the items of a list with newline separators, so ["a","b"] gives "a\nb". An empty list
 * returns null, not an empty string.
 */
using System.Collections.Generic;

namespace ManagementServer.Helpers
{
    public static class ItemCollectionsExtensions
    {
        public static string ToMultilineString(this List<string> items)
        {
            var builder = default(string);
            if (items.Count > 0)
            {
                foreach (var item in items)
                {
                    builder += item + "\n";
                }
                // Removes the newline that the loop adds after the last item.
                builder = builder.Remove(builder.Length - 1);
            }
            return builder;
        }
    }
}
