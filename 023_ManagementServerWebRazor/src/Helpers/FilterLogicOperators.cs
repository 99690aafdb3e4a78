/*
 * Supplies the choices for filter dropdowns. Each entry pairs a display text with a Telerik filter
 * operator or logical operator. Each property or method builds a new list on every call, so a
 * caller can reorder or trim its copy without changing the lists other callers get.
 */
using System.Collections.Generic;
using Telerik.Blazor.Components;
using Telerik.DataSource;
using ManagementServer.Web.Razor.Models.DataSource.Filter;

namespace ManagementServer.Web.Razor.Helpers
{
    internal static class FilterLogicOperators
    {
        /// <summary>
        /// Holds the six text comparisons plus "Is empty" and "Is not empty". It has no null
        /// checks, so it suits fields where an empty value is meaningful but a null value is not
        /// offered.
        /// </summary>
        internal static List<FilterListOperator> FilterOperatorsWithoutNull
        {
            get
            {
                // A fresh list per access means changes made by one filter UI cannot affect
                // another.
                return new List<FilterListOperator>()
                {
                    new FilterListOperator() { Text = "Is equal to", Operator = FilterOperator.IsEqualTo },
                    new FilterListOperator() { Text = "Is not equal to", Operator = FilterOperator.IsNotEqualTo },
                    new FilterListOperator() { Text = "Starts with", Operator = FilterOperator.StartsWith },
                    new FilterListOperator() { Text = "Contains", Operator = FilterOperator.Contains },
                    new FilterListOperator() { Text = "Does not contain", Operator = FilterOperator.DoesNotContain },
                    new FilterListOperator() { Text = "Ends with", Operator = FilterOperator.EndsWith },
                    new FilterListOperator() { Text = "Is empty", Operator = FilterOperator.IsEmpty },
                    new FilterListOperator() { Text = "Is not empty", Operator = FilterOperator.IsNotEmpty }
                };
            }
        }


        /// <summary>
        /// Holds only the six text comparisons, with neither emptiness nor null checks. Use it
        /// where an empty value is not a meaningful filter target.
        /// </summary>
        internal static List<FilterListOperator> FilterOperatorsWithoutEmptyOrNull
        {
            get
            {
                return new List<FilterListOperator>()
                {
                    new FilterListOperator() { Text = "Is equal to", Operator = FilterOperator.IsEqualTo },
                    new FilterListOperator() { Text = "Is not equal to", Operator = FilterOperator.IsNotEqualTo },
                    new FilterListOperator() { Text = "Starts with", Operator = FilterOperator.StartsWith },
                    new FilterListOperator() { Text = "Contains", Operator = FilterOperator.Contains },
                    new FilterListOperator() { Text = "Does not contain", Operator = FilterOperator.DoesNotContain },
                    new FilterListOperator() { Text = "Ends with", Operator = FilterOperator.EndsWith }
                };
            }
        }


        /// <summary>
        /// Holds only "Is equal to" and "Is not equal to", for fields where partial text matching
        /// makes no sense.
        /// </summary>
        internal static List<FilterListOperator> FiltersWithOnlyEqualityOperators
        {
            get
            {
                return new List<FilterListOperator>()
                {
                    new FilterListOperator() { Text = "Is equal to", Operator = FilterOperator.IsEqualTo },
                    new FilterListOperator() { Text = "Is not equal to", Operator = FilterOperator.IsNotEqualTo }
                };
            }
        }


        /// <summary>
        /// Lists the operators that combine filter conditions. "Or" comes first, so a dropdown
        /// bound to this list shows "Or" as its first option.
        /// </summary>
        internal static List<FilterLogicalOperatorDescriptor> GetFilterLogicalOperators()
        {
            return new List<FilterLogicalOperatorDescriptor>()
            {
                new FilterLogicalOperatorDescriptor() { Text = "Or", Operator = FilterCompositionLogicalOperator.Or },
                new FilterLogicalOperatorDescriptor() { Text = "And", Operator = FilterCompositionLogicalOperator.And }
            };
        }

    }
}
