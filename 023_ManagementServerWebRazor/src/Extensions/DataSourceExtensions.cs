/*
 * Converts a Telerik DataSourceRequest's filters and sorts into OData $filter and $orderby
 * expression strings for a model type T. Filtering first walks the descriptor tree and sets each
 * leaf's MemberType to the reflected type of its dotted property path, because quoting and
 * formatting of the value depend on that type. The recursive serializers then turn each leaf into
 * an OData comparison or function call and join siblings with their composite's logical operator.
 * Member paths become OData names through an ODataMemberNameAttribute on the last property, or by
 * turning dots into slashes.
 */
using ManagementServer.Web.Common.Attributes.OData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Telerik.DataSource;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class DataSourceExtensions
    {
        /// <summary>
        /// The request's own descriptors are changed here, since MemberType is written onto them;
        /// SetMemberTypes must run before serializing, or every value would be quoted as a string.
        /// </summary>
        public static string ToODataFilterString<T>(this DataSourceRequest request)
        {
            SetMemberTypes(typeof(T), request.Filters);

            return SerializeFilters<T>(request.Filters);
        }

        public static string ToODataOrderByString<T>(this DataSourceRequest request)
        {
            return SerializeSorts<T>(request.Sorts);
        }

        private static string SerializeFilters<T>(IList<IFilterDescriptor> filters)
        {
            string result = null;

            if (filters.Count > 0)
            {
                List<string> serializedFilters = new List<string>();

                foreach (var descriptor in filters)
                {
                    serializedFilters.Add(SerializeFilter<T>(descriptor));
                }

                // Top-level filters are always and-ed inside one pair of parentheses, e.g. two
                // filters give "(Age gt 5 and Name eq 'x')"; an empty list gives null.
                result = $"({string.Join(" and ", serializedFilters)})";
            }

            return result;
        }

        private static string SerializeFilter<T>(IFilterDescriptor filter)
        {
            if (filter is CompositeFilterDescriptor)
            {
                return SerializeCompositeFilter<T>(filter as CompositeFilterDescriptor);
            }

            return SerializeSingleFilter<T>(filter as FilterDescriptor);
        }

        private static string SerializeCompositeFilter<T>(CompositeFilterDescriptor compositeFilter)
        {
            // The enum name is lowercased, so Or becomes " or " between items; a nested composite
            // adds its own parentheses, e.g. "(A eq 1 and (B eq 2 or C eq 3))".
            string op = compositeFilter.LogicalOperator.ToString().ToLowerInvariant();
            List<string> serializedFilters = new List<string>();

            foreach (var descriptor in compositeFilter.FilterDescriptors)
            {
                serializedFilters.Add(SerializeFilter<T>(descriptor));
            }

            return $"({string.Join($" {op} ", serializedFilters)})";
        }

        private static string SerializeSingleFilter<T>(FilterDescriptor filter)
        {
            string result = string.Empty;

            // Types with no branch below, such as numbers, keep this ToString text unquoted.
            string valueToFilter = filter?.Value?.ToString() ?? string.Empty;

            string memberName = GetMemberName<T>(filter.Member);
            if (filter.Value != null)
            {
                // A null MemberType, strings and enums are quoted as OData literals, with embedded
                // single quotes doubled: O'Brien becomes 'O''Brien'.
                if (filter.MemberType == null || filter.MemberType.Equals(typeof(string)) || filter.MemberType.IsEnum)
                {
                    valueToFilter = $"'{valueToFilter.Replace("'", "''")}'";
                }
                else if (filter.MemberType.Equals(typeof(bool)))
                {
                    // Turns the .NET "True"/"False" text into the OData literals true and false.
                    valueToFilter = valueToFilter.ToLowerInvariant();
                }
                else if (filter.MemberType.Equals(typeof(DateTime)) || filter.MemberType.Equals(typeof(DateTime?)))
                {
                    // Only the Kind is set to Utc and the clock value is not shifted, so the "o"
                    // round-trip format ends in Z.
                    valueToFilter = DateTime.SpecifyKind((DateTime)filter.Value, DateTimeKind.Utc).ToString("o");
                }
                else if (filter.MemberType.Equals(typeof(DateTimeOffset)) || filter.MemberType.Equals(typeof(DateTimeOffset?)))
                {
                    // Here the offset is applied first, since UtcDateTime converts to the UTC
                    // instant before formatting.
                    valueToFilter = DateTime.SpecifyKind(((DateTimeOffset)filter.Value).UtcDateTime, DateTimeKind.Utc).ToString("o");
                }
            }

            // Each operator maps to an OData comparison or string function, e.g. IsEqualTo on Name
            // with value x gives "Name eq 'x'"; an operator not listed leaves the empty string.
            switch (filter.Operator)
            {
                case FilterOperator.IsLessThan:
                    result = memberName + " lt " + valueToFilter;
                    break;
                case FilterOperator.IsLessThanOrEqualTo:
                    result = memberName + " le " + valueToFilter;
                    break;
                case FilterOperator.IsEqualTo:
                    result = memberName + " eq " + valueToFilter;
                    break;
                case FilterOperator.IsNotEqualTo:
                    result = memberName + " ne " + valueToFilter;
                    break;
                case FilterOperator.IsGreaterThanOrEqualTo:
                    result = memberName + " ge " + valueToFilter;
                    break;
                case FilterOperator.IsGreaterThan:
                    result = memberName + " gt " + valueToFilter;
                    break;
                case FilterOperator.StartsWith:
                    result = "startswith(" + memberName + "," + valueToFilter + ")";
                    break;
                case FilterOperator.EndsWith:
                    result = "endswith(" + memberName + "," + valueToFilter + ")";
                    break;
                case FilterOperator.Contains:
                    result = "contains(" + memberName + "," + valueToFilter + ")";
                    break;
                case FilterOperator.IsContainedIn:
                    // The value and member swap places here, so the value is searched for the
                    // member's field.
                    result = "contains(" + valueToFilter + "," + memberName + ")";
                    break;
                case FilterOperator.DoesNotContain:
                    // indexof returns -1 when the value is absent, which expresses "does not
                    // contain".
                    result = "indexof(" + memberName + "," + valueToFilter + ") eq -1";
                    break;
                // The null and empty checks ignore the value and compare with null or the empty
                // literal.
                case FilterOperator.IsNull:
                    result = memberName + " eq null";
                    break;
                case FilterOperator.IsNotNull:
                    result = memberName + " ne null";
                    break;
                case FilterOperator.IsEmpty:
                    result = memberName + $" eq ''";
                    break;
                case FilterOperator.IsNotEmpty:
                    result = memberName + $" ne ''";
                    break;
                case FilterOperator.IsNullOrEmpty:
                    // Parenthesized so the or/and stays grouped when this is joined with other
                    // filters.
                    result = $"({memberName} eq null or {memberName} eq '')";
                    break;
                case FilterOperator.IsNotNullOrEmpty:
                    result = $"({memberName} ne null and {memberName} ne '')";
                    break;
            }

            return result;
        }

        private static string SerializeSorts<T>(IList<SortDescriptor> sorts)
        {
            string result = null;

            if (sorts.Count > 0)
            {
                var serializedSorts = new List<string>();

                foreach (var descriptor in sorts)
                {
                    // Ascending adds no suffix, relying on OData's default ascending order.
                    var sortDirection = descriptor.SortDirection == ListSortDirection.Ascending ? string.Empty : " desc";

                    var memberName = GetMemberName<T>(descriptor.Member);

                    serializedSorts.Add(memberName + sortDirection);
                }

                // Sorts are comma-joined in request order, e.g. "Name,Created desc"; no sorts
                // gives null.
                result = string.Join(',', serializedSorts);
            }

            return result;
        }

        /// <summary>
        /// Composites are recursed into first, then each leaf's dotted path is followed one
        /// property at a time, e.g. "Address.City" ends at City's type. Nullable properties keep
        /// their Nullable type, so the DateTime? and DateTimeOffset? checks match them.
        /// </summary>
        private static void SetMemberTypes(Type type, IList<IFilterDescriptor> filters)
        {
            foreach (var descriptor in filters.OfType<CompositeFilterDescriptor>())
            {
                SetMemberTypes(type, descriptor.FilterDescriptors);
            }

            foreach (var descriptor in filters.OfType<FilterDescriptor>())
            {
                string[] members = descriptor.Member.Split('.');
                Type memberType = type;
                foreach (string propName in members)
                {
                    memberType = memberType.GetProperty(propName).PropertyType;
                }
                descriptor.MemberType = memberType;
            }
        }

        /// <summary>
        /// Follows the same dotted path as SetMemberTypes, but only the last property's attribute
        /// is consulted, and its name replaces the whole path.
        /// </summary>
        private static string GetMemberName<T>(string member)
        {
            Type type = typeof(T);
            var members = member.Split('.');
            PropertyInfo prop = null;
            foreach (var propName in members)
            {
                prop = type.GetProperty(propName);
                type = prop.PropertyType;
            }

            // Inherited attribute declarations are included.
            var memberNameAttribute = prop.GetCustomAttributes<ODataMemberNameAttribute>(true).SingleOrDefault();
            if (memberNameAttribute != null)
            {
                return memberNameAttribute.MemberName;
            }

            // Without an attribute, "Address.City" becomes "Address/City", the OData navigation
            // path syntax.
            return member.Replace(".", "/");
        }
    }
}
