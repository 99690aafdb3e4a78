/*
 * Searches the whole tree, at any depth, for the single non-placeholder node whose Path matches.
 * It returns null if none does and throws if several do.
 */
using ManagementServer.Web.Razor.Models;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class EnumerableTreeViewObjectViewModelExtensions
    {
        public static TreeViewObjectViewModel FindChildByPath(this IEnumerable<TreeViewObjectViewModel> collection, string path)
        {
            return collection.Flatten(x => x.Children).SingleOrDefault(x => x.Path == path && !x.IsPlaceholder);
        }
    }
}
