// Stands in for Telerik.DataSource's request and descriptor types: the page, sort and filter state a Telerik grid
// hands to its OnRead handler (DataSourceRequest) and the filter/sort descriptors it is built from.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telerik.DataSource
{
    public enum ListSortDirection
    {
        Ascending,
        Descending
    }

    public enum FilterCompositionLogicalOperator
    {
        And,
        Or
    }

    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        IsContainedIn,
        DoesNotContain,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty,
        IsNullOrEmpty,
        IsNotNullOrEmpty
    }

    public interface IFilterDescriptor
    {
    }

    public class FilterDescriptor : IFilterDescriptor
    {
        public FilterDescriptor()
        {
        }

        public FilterDescriptor(string member, FilterOperator filterOperator, object filterValue)
        {
            Member = member;
            Operator = filterOperator;
            Value = filterValue;
        }

        public string Member { get; set; }

        public Type MemberType { get; set; }

        public FilterOperator Operator { get; set; }

        public object Value { get; set; }
    }

    public class FilterDescriptorCollection : Collection<IFilterDescriptor>
    {
    }

    public class CompositeFilterDescriptor : IFilterDescriptor
    {
        public FilterCompositionLogicalOperator LogicalOperator { get; set; }

        public FilterDescriptorCollection FilterDescriptors { get; set; } = new FilterDescriptorCollection();
    }

    public class SortDescriptor
    {
        public string Member { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    /// <summary>
    /// Groups and aggregates are absent here, unlike the Telerik DataSourceRequest, which also
    /// carries them.
    /// </summary>
    public class DataSourceRequest
    {
        public int Page { get; set; }

        public int PageSize { get; set; }

        public int Skip { get; set; }

        public IList<SortDescriptor> Sorts { get; set; } = new List<SortDescriptor>();

        public IList<IFilterDescriptor> Filters { get; set; } = new List<IFilterDescriptor>();
    }
}
