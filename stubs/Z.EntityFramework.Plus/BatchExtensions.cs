// Stand-in for Z.EntityFramework.Plus.EF6 (not served by the package registry): the batch Delete and
// Update on an EF6 IQueryable that the project calls, applied through the query's own ObjectContext
// (the matching rows are loaded, removed or changed, and saved).
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Z.EntityFramework.Plus
{
    public static class BatchExtensions
    {
        /// <summary>Deletes every row the query selects; returns the number deleted.</summary>
        public static int Delete<T>(this IQueryable<T> query) where T : class
        {
            var objectQuery = GetObjectQuery(query);
            var entities = objectQuery.Execute(MergeOption.AppendOnly).ToList();
            foreach (var entity in entities)
            {
                objectQuery.Context.DeleteObject(entity);
            }

            objectQuery.Context.SaveChanges();
            return entities.Count;
        }

        /// <summary>
        /// Sets, on every row the query selects, the members assigned in updateFactory
        /// (x => new T { A = ..., B = ... }); returns the number of rows updated.
        /// </summary>
        public static int Update<T>(this IQueryable<T> query, Expression<Func<T, T>> updateFactory) where T : class
        {
            if (!(updateFactory.Body is MemberInitExpression memberInit))
            {
                throw new ArgumentException("The update expression must be a member initialization.", nameof(updateFactory));
            }

            var setters = new List<KeyValuePair<PropertyInfo, Func<T, object>>>();
            foreach (MemberAssignment binding in memberInit.Bindings)
            {
                var value = Expression.Lambda<Func<T, object>>(Expression.Convert(binding.Expression, typeof(object)), updateFactory.Parameters);
                setters.Add(new KeyValuePair<PropertyInfo, Func<T, object>>((PropertyInfo)binding.Member, value.Compile()));
            }

            var objectQuery = GetObjectQuery(query);
            var entities = objectQuery.Execute(MergeOption.AppendOnly).ToList();
            foreach (var entity in entities)
            {
                foreach (var setter in setters)
                {
                    setter.Key.SetValue(entity, setter.Value(entity));
                }
            }

            objectQuery.Context.SaveChanges();
            return entities.Count;
        }

        private static ObjectQuery<T> GetObjectQuery<T>(IQueryable<T> query)
        {
            if (query is ObjectQuery<T> objectQuery)
            {
                return objectQuery;
            }

            // A DbSet/DbQuery keeps its ObjectQuery in its internal query.
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            var internalQuery = query.GetType().GetProperty("InternalQuery", flags)?.GetValue(query);
            var result = internalQuery?.GetType().GetProperty("ObjectQuery", flags)?.GetValue(internalQuery) as ObjectQuery<T>;
            return result ?? throw new NotSupportedException("The query is not an Entity Framework query.");
        }
    }
}
