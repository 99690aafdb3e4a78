using System;
using System.Linq;
using System.Linq.Expressions;

namespace ManagementServer.Web.Extensions
{
    /// <summary>
    /// Entity Framework 6 cannot translate default(T) expressions ("Unknown LINQ expression of type
    /// 'Default'"), and AutoMapper's projections (ProjectTo) write their null checks with them:
    /// src.group == default(object) ? default(Group) : new Group { ... }. These rewrite each
    /// default(T) as the constant it stands for (null, 0, false...), which EF6 translates.
    /// </summary>
    public static class EntityFrameworkQueryableExtensions
    {
        public static IQueryable<T> WithConstantDefaults<T>(this IQueryable<T> query) =>
            (IQueryable<T>)((IQueryable)query).WithConstantDefaults();

        public static IQueryable WithConstantDefaults(this IQueryable query)
        {
            if (query == null)
            {
                return null;
            }

            var expression = DefaultToConstantVisitor.Instance.Visit(query.Expression);
            return ReferenceEquals(expression, query.Expression) ? query : query.Provider.CreateQuery(expression);
        }

        private sealed class DefaultToConstantVisitor : ExpressionVisitor
        {
            public static readonly DefaultToConstantVisitor Instance = new DefaultToConstantVisitor();

            protected override Expression VisitDefault(DefaultExpression node) =>
                node.Type == typeof(void) ? node : Expression.Constant(node.Type.IsValueType ? Activator.CreateInstance(node.Type) : null, node.Type);
        }
    }
}
