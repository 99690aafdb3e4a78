/*
 * Searches a SelectionPath tree at every depth for the node whose OriginalPath equals path. It
 * returns null if none matches and throws if several do.
 */
using ManagementServer.Web.Razor.Models;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class EnumerableSelectionPathExtensions
    {
        public static SelectionPath FindChildByPath(this IEnumerable<SelectionPath> collection, string path)
        {
            return collection.Flatten(x => x.Children).SingleOrDefault(x => x.OriginalPath == path);
        }
    }
}
