using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace LinqHelper
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// Keeps the elements that match one of the keys: a key matches when each of its properties
        /// (e.g. new { GroupId = 3 }) equals the element's property of the same name.
        /// </summary>
        public static IQueryable<T> WhereIn<T, TKey>(this IQueryable<T> source, IEnumerable<TKey> keys)
        {
            var element = Expression.Parameter(typeof(T), "x");
            Expression anyKey = null;
            foreach (var key in keys)
            {
                Expression allProperties = null;
                foreach (var property in typeof(TKey).GetProperties())
                {
                    var equal = Expression.Equal(Expression.Property(element, property.Name), Expression.Constant(property.GetValue(key), property.PropertyType));
                    allProperties = allProperties == null ? equal : Expression.AndAlso(allProperties, equal);
                }

                anyKey = anyKey == null ? allProperties : Expression.OrElse(anyKey, allProperties);
            }

            if (anyKey == null)
            {
                return Enumerable.Empty<T>().AsQueryable();
            }

            return source.Where(Expression.Lambda<System.Func<T, bool>>(anyKey, element));
        }
    }
}
