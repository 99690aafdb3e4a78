// Stands in for Telerik.DataSource.Extensions.CollectionExtensions.AddRange.
using System.Collections.Generic;

namespace Telerik.DataSource.Extensions
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
