/*
 * Pairs display text with a filter comparison operator, for binding in dropdowns.
 */
using Telerik.DataSource;

namespace ManagementServer.Web.Razor.Models.DataSource.Filter
{
    public class FilterOperatorDescriptor
    {
        public string Text { get; set; }
        public FilterOperator Operator { get; set; }
    }
}
