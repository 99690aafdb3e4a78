/*
 * Pairs a text label with a Telerik FilterOperator value, named by its full namespace.
 */
using ManagementServer.Web.Common.Extensions;

using Telerik.DataSource.Extensions;

namespace ManagementServer.Web.Razor.Models.DataSource.Filter
{
    internal class FilterOperatorDescriptor
    {
        public string Text { get; set; }

        public Telerik.DataSource.FilterOperator Operator { get; set; }
    }
}
