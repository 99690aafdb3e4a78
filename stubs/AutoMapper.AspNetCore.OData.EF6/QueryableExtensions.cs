// Stands in for AutoMapper.AspNet.OData.QueryableExtensions.GetQueryAsync and LinqExtensions.GetExpansions: the
// entity query is projected to the model type (expanding the members $expand names), then $filter, $orderby,
// $skip, $top and $count of the model's query options are applied to the projection. As the EF6 flavour of the
// package, the projection's default(T) expressions (AutoMapper's null checks) are written as constants, which
// Entity Framework 6 can translate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LogicBuilder.Expressions.Utils.Expansions;
using Microsoft.AspNet.OData.Query;
using Microsoft.OData.UriParser;

namespace AutoMapper.AspNet.OData
{
    public static class QueryableExtensions
    {
        public static Task<IQueryable<TModel>> GetQueryAsync<TModel, TData>(this IQueryable<TData> query, IMapper mapper, ODataQueryOptions<TModel> options, HandleNullPropagationOption handleNullPropagation = HandleNullPropagationOption.Default)
        {
            var membersToExpand = options.SelectExpand.GetExpansions(typeof(TModel))
                .Select(path => string.Join(".", path.Select(x => x.MemberName)))
                .ToArray();

            IQueryable<TModel> projected = query.ProjectTo<TModel>(mapper.ConfigurationProvider, null, membersToExpand);
            projected = projected.Provider.CreateQuery<TModel>(DefaultToConstantVisitor.Instance.Visit(projected.Expression));
            var settings = new ODataQuerySettings { HandleNullPropagation = handleNullPropagation, EnsureStableOrdering = false };
            var result = (IQueryable<TModel>)options.ApplyTo(projected, settings, AllowedQueryOptions.Select | AllowedQueryOptions.Expand);
            return Task.FromResult(result);
        }
    }

    internal sealed class DefaultToConstantVisitor : System.Linq.Expressions.ExpressionVisitor
    {
        public static readonly DefaultToConstantVisitor Instance = new DefaultToConstantVisitor();

        protected override System.Linq.Expressions.Expression VisitDefault(System.Linq.Expressions.DefaultExpression node) =>
            node.Type == typeof(void) ? node : System.Linq.Expressions.Expression.Constant(node.Type.IsValueType ? Activator.CreateInstance(node.Type) : null, node.Type);
    }

    public static class LinqExtensions
    {
        /// <summary>Each path of navigation members that $expand names, from the top-level type down.</summary>
        public static List<List<Expansion>> GetExpansions(this SelectExpandQueryOption clause, Type parentType)
        {
            var expansions = new List<List<Expansion>>();
            if (clause?.SelectExpandClause != null)
            {
                Collect(clause.SelectExpandClause, parentType, new List<Expansion>(), expansions);
            }

            return expansions;
        }

        private static void Collect(SelectExpandClause clause, Type parentType, List<Expansion> path, List<List<Expansion>> expansions)
        {
            foreach (var item in clause.SelectedItems.OfType<ExpandedNavigationSelectItem>())
            {
                var segment = item.PathToNavigationProperty.OfType<NavigationPropertySegment>().Last();
                var memberName = segment.NavigationProperty.Name;
                var property = parentType.GetProperty(memberName);
                var memberType = property?.PropertyType ?? typeof(object);
                var elementType = memberType.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(memberType)
                    ? memberType.GetGenericArguments()[0]
                    : memberType;
                var expansion = new Expansion
                {
                    MemberName = memberName,
                    MemberType = memberType,
                    ParentType = parentType,
                    Selects = item.SelectAndExpand?.SelectedItems.OfType<PathSelectItem>()
                        .Select(x => x.SelectedPath.LastSegment.Identifier).ToList() ?? new List<string>()
                };
                var current = new List<Expansion>(path) { expansion };
                expansions.Add(current);
                if (item.SelectAndExpand != null)
                {
                    Collect(item.SelectAndExpand, elementType, current, expansions);
                }
            }
        }
    }
}

namespace LogicBuilder.Expressions.Utils
{
    /// <summary>Namespace of the LogicBuilder.Expressions.Utils helpers.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace LogicBuilder.Expressions.Utils.Expansions
{
    /// <summary>One navigation member that $expand names.</summary>
    public class Expansion
    {
        public string MemberName { get; set; }
        public Type MemberType { get; set; }
        public Type ParentType { get; set; }
        public List<string> Selects { get; set; }
    }
}
