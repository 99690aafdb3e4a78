// Stands in for KendoNET.DynamicLinq's request/result types (DataSourceRequest, DataSourceResult, Sort, Filter,
// Group, Aggregator) as a Kendo data source sends and reads them.
using System.Collections;
using System.Collections.Generic;

namespace KendoNET.DynamicLinq
{
    /// <summary>
    /// Carries no logic: Filter nests further filters under its Logic, and Group adds per-group
    /// Aggregates to the Field and Dir it inherits from Sort.
    /// </summary>
    public class DataSourceRequest
    {
        public int Take { get; set; }
        public int Skip { get; set; }
        public IEnumerable<Sort> Sort { get; set; }
        public Filter Filter { get; set; }
        public IEnumerable<Group> Group { get; set; }
        public IEnumerable<Aggregator> Aggregate { get; set; }
    }

    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }
        public int Total { get; set; }
        public object Aggregates { get; set; }
        public IEnumerable Groups { get; set; }
        public object Errors { get; set; }
    }

    public class Sort
    {
        public string Field { get; set; }
        public string Dir { get; set; }
    }

    public class Group : Sort
    {
        public IEnumerable<Aggregator> Aggregates { get; set; }
    }

    public class Aggregator
    {
        public string Field { get; set; }
        public string Aggregate { get; set; }
    }

    public class Filter
    {
        public string Field { get; set; }
        public string Operator { get; set; }
        public object Value { get; set; }
        public string Logic { get; set; }
        public IEnumerable<Filter> Filters { get; set; }
    }

    public class GroupResult
    {
        public object Value { get; set; }
        public string Field { get; set; }
        public int Count { get; set; }
        public IEnumerable Items { get; set; }
        public bool HasSubgroups { get; set; }
    }
}
