/*
 * Pairs display text with a composite filter's logical operator, for binding in dropdown lists.
 */
using Telerik.DataSource;

namespace ManagementServer.Web.Razor.Models.DataSource.Filter
{
    public class FilterLogicalOperatorDescriptor
    {
        public string Text { get; set; }

        public FilterCompositionLogicalOperator Operator { get; set; }
    }
}
