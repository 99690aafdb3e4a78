/*
 * Flattens a tree depth-first and lazily, yielding each item before its descendants through
 * selector. A null collection yields nothing, so selector may return null for leaves.
 */
using System;
using System.Collections.Generic;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> collection, Func<T, IEnumerable<T>> selector)
        {
            if (collection != null)
            {
                foreach (T item in collection)
                {
                    yield return item;

                    foreach (T childItem in selector(item).Flatten(selector))
                    {
                        yield return childItem;
                    }
                }
            }
        }
    }
}
