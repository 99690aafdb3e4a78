// Stands in for Kendo.Mvc.Extensions: ToDataSourceResult over a DataSourceRequest, Each, SplitPascalCase.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Text.RegularExpressions;
using Kendo.Mvc.UI;

namespace Kendo.Mvc.Extensions
{
    public static class QueryableExtensions
    {
        public static DataSourceResult ToDataSourceResult<T>(this IEnumerable<T> enumerable, DataSourceRequest request)
        {
            return enumerable.AsQueryable().ToDataSourceResult(request);
        }

        /// <summary>
        /// In this stub every filter is joined with "and" and the request's groups and aggregates
        /// are never applied. Kendo's own ToDataSourceResult also honours composite filters with
        /// "or" logic, and it returns grouped and aggregated results.
        /// </summary>
        public static DataSourceResult ToDataSourceResult<T>(this IQueryable<T> queryable, DataSourceRequest request)
        {
            var values = new List<object>();
            var conditions = new List<string>();
            foreach (var filter in request.Filters ?? new List<FilterDescriptor>())
            {
                var index = values.Count;
                values.Add(filter.Value is decimal number ? Convert.ChangeType(number, Nullable.GetUnderlyingType(MemberType(typeof(T), filter.Member)) ?? MemberType(typeof(T), filter.Member)) : filter.Value);
                switch (filter.Operator)
                {
                    case "neq": conditions.Add($"{filter.Member} != @{index}"); break;
                    case "lt": conditions.Add($"{filter.Member} < @{index}"); break;
                    case "lte": conditions.Add($"{filter.Member} <= @{index}"); break;
                    case "gt": conditions.Add($"{filter.Member} > @{index}"); break;
                    case "gte": conditions.Add($"{filter.Member} >= @{index}"); break;
                    case "startswith": conditions.Add($"{filter.Member}.StartsWith(@{index})"); break;
                    case "endswith": conditions.Add($"{filter.Member}.EndsWith(@{index})"); break;
                    case "contains": conditions.Add($"{filter.Member}.Contains(@{index})"); break;
                    case "doesnotcontain": conditions.Add($"!{filter.Member}.Contains(@{index})"); break;
                    default: conditions.Add($"{filter.Member} == @{index}"); break;
                }
            }

            if (conditions.Any())
            {
                queryable = queryable.Where(string.Join(" and ", conditions), values.ToArray());
            }

            var total = queryable.Count();
            if (request.Sorts != null && request.Sorts.Any())
            {
                queryable = queryable.OrderBy(string.Join(", ", request.Sorts.Select(x => x.Member + (x.SortDirection == ListSortDirection.Descending ? " descending" : " ascending"))));
            }

            if (request.PageSize > 0)
            {
                queryable = queryable.Skip((Math.Max(request.Page, 1) - 1) * request.PageSize).Take(request.PageSize);
            }

            return new DataSourceResult { Data = queryable.ToList(), Total = total };
        }

        private static Type MemberType(Type type, string member)
        {
            return type.GetProperty(member)?.PropertyType ?? typeof(object);
        }
    }

    public static class EnumerableExtensions
    {
        public static void Each<T>(this IEnumerable<T> instance, Action<T> action)
        {
            foreach (var item in instance)
            {
                action(item);
            }
        }
    }

    public static class StringExtensions
    {
        /// <summary>"IntervalInMinutes" becomes "Interval In Minutes".</summary>
        public static string SplitPascalCase(this string value)
        {
            return Regex.Replace(value, "(?<=[a-z0-9])([A-Z])|(?<=[A-Z])([A-Z][a-z])", " $1$2");
        }
    }
}
