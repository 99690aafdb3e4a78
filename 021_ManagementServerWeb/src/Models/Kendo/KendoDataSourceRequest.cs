/*
 * Binds the paging, filter, sort and aggregate parameters that a Kendo data source sends with a
 * grid request, using the Kendo.DynamicLinq types for filter, sort and aggregators.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Kendo.DynamicLinq;

namespace ManagementServer.Web.Models.Kendo
{
    public class KendoDataSourceRequest
    {
        public int Take { get; set; }
        public int Skip { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }
        public Filter Filter { get; set; }
        public IEnumerable<Sort> Sort { get; set; }
        public IEnumerable<Aggregator> Aggregates { get; set; }
    }
}
