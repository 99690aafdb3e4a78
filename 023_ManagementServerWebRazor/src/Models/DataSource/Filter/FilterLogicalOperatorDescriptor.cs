/*
 * Pairs a text label with a Telerik filter composition logical operator.
 */
using Telerik.DataSource;

namespace ManagementServer.Web.Razor.Models.DataSource.Filter
{
    internal class FilterLogicalOperatorDescriptor
    {
        public string Text { get; set; }

        public FilterCompositionLogicalOperator Operator { get; set; }
    }
}
