// Stands in for KendoNET.DynamicLinq.QueryableExtensions.ToDataSourceResult: filters, counts, sorts, pages,
// aggregates and groups an IQueryable the way a Kendo data source request asks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Text.Json;

namespace KendoNET.DynamicLinq
{
    public static class QueryableExtensions
    {
        public static DataSourceResult ToDataSourceResult<T>(this IQueryable<T> queryable, DataSourceRequest request)
        {
            request = request ?? new DataSourceRequest();
            return queryable.ToDataSourceResult(request.Take, request.Skip, request.Sort, request.Filter, request.Aggregate, request.Group);
        }

        public static DataSourceResult ToDataSourceResult<T>(this IQueryable<T> queryable, int take, int skip, IEnumerable<Sort> sort, Filter filter, IEnumerable<Aggregator> aggregates, IEnumerable<Group> group)
        {
            var values = new List<object>();
            string where = filter == null ? null : BuildFilter(filter, values);
            if (!string.IsNullOrEmpty(where))
            {
                queryable = queryable.Where(where, values.ToArray());
            }

            var result = new DataSourceResult { Total = queryable.Count() };
            if (aggregates != null && aggregates.Any())
            {
                result.Aggregates = Aggregate(queryable, aggregates);
            }

            // Groups sort first, so each page holds whole runs of a group.
            var ordering = (group ?? Enumerable.Empty<Group>()).Cast<Sort>().Concat(sort ?? Enumerable.Empty<Sort>())
                .Where(x => !string.IsNullOrEmpty(x.Field))
                .Select(x => x.Field + (string.Equals(x.Dir, "desc", StringComparison.OrdinalIgnoreCase) ? " descending" : " ascending"))
                .ToList();
            if (ordering.Any())
            {
                queryable = queryable.OrderBy(string.Join(", ", ordering));
            }

            if (skip > 0)
            {
                queryable = queryable.Skip(skip);
            }

            if (take > 0)
            {
                queryable = queryable.Take(take);
            }

            var page = queryable.ToList();
            if (group != null && group.Any())
            {
                result.Groups = GroupBy(page, group.ToList(), 0);
            }
            else
            {
                result.Data = page;
            }

            return result;
        }

        private static List<GroupResult> GroupBy<T>(IEnumerable<T> items, IList<Group> groups, int level)
        {
            var group = groups[level];
            var list = items.ToList();
            var keys = list.AsQueryable().Select(group.Field).ToDynamicList();
            return list.Select((item, i) => new { Key = (object)keys[i], Item = item })
                .GroupBy(x => x.Key)
                .Select(g => new GroupResult
                {
                    Field = group.Field,
                    Value = g.Key,
                    Count = g.Count(),
                    HasSubgroups = level + 1 < groups.Count,
                    Items = level + 1 < groups.Count ? (System.Collections.IEnumerable)GroupBy(g.Select(x => x.Item), groups, level + 1) : g.Select(x => x.Item).ToList()
                }).ToList();
        }

        private static Dictionary<string, Dictionary<string, object>> Aggregate<T>(IQueryable<T> queryable, IEnumerable<Aggregator> aggregates)
        {
            var result = new Dictionary<string, Dictionary<string, object>>();
            foreach (var aggregator in aggregates)
            {
                if (!result.TryGetValue(aggregator.Field, out var byFunction))
                {
                    result[aggregator.Field] = byFunction = new Dictionary<string, object>();
                }

                var selected = queryable.Select(aggregator.Field);
                switch ((aggregator.Aggregate ?? string.Empty).ToLowerInvariant())
                {
                    case "count": byFunction["count"] = queryable.Count(); break;
                    case "sum": byFunction["sum"] = selected.Sum(); break;
                    case "average": byFunction["average"] = selected.Average(); break;
                    case "min": byFunction["min"] = selected.Min(); break;
                    case "max": byFunction["max"] = selected.Max(); break;
                }
            }

            return result;
        }

        private static string BuildFilter(Filter filter, List<object> values)
        {
            if (filter.Filters != null && filter.Filters.Any())
            {
                var logic = string.Equals(filter.Logic, "or", StringComparison.OrdinalIgnoreCase) ? " or " : " and ";
                var parts = filter.Filters.Select(x => BuildFilter(x, values)).Where(x => !string.IsNullOrEmpty(x)).ToList();
                return parts.Count == 0 ? null : "(" + string.Join(logic, parts) + ")";
            }

            if (string.IsNullOrEmpty(filter.Field))
            {
                return null;
            }

            var field = filter.Field;
            var index = values.Count;
            switch ((filter.Operator ?? "eq").ToLowerInvariant())
            {
                case "isnull": return $"{field} == null";
                case "isnotnull": return $"{field} != null";
                case "isempty": return $"{field} == \"\"";
                case "isnotempty": return $"{field} != \"\"";
            }

            values.Add(Plain(filter.Value));
            switch (filter.Operator.ToLowerInvariant())
            {
                case "neq": return $"{field} != @{index}";
                case "lt": return $"{field} < @{index}";
                case "lte": return $"{field} <= @{index}";
                case "gt": return $"{field} > @{index}";
                case "gte": return $"{field} >= @{index}";
                case "startswith": return $"{field}.StartsWith(@{index})";
                case "endswith": return $"{field}.EndsWith(@{index})";
                case "contains": return $"{field}.Contains(@{index})";
                case "doesnotcontain": return $"!{field}.Contains(@{index})";
                default: return $"{field} == @{index}";
            }
        }

        /// <summary>A value read from JSON arrives as a JsonElement: hand on its plain .NET value.</summary>
        private static object Plain(object value)
        {
            if (value is JsonElement element)
            {
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.TryGetDateTime(out var date) ? date : (object)element.GetString();
                    case JsonValueKind.Number:
                        return element.TryGetInt64(out var integer) ? integer : (object)element.GetDouble();
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    default: return null;
                }
            }

            return value is string text && DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var parsed) && text.Contains("T") ? parsed : value;
        }
    }
}
