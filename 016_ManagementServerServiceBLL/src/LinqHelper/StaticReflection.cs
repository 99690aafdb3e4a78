using System;
using System.Linq.Expressions;

namespace LinqHelper
{
    public static class StaticReflection
    {
        /// <summary>The name of the member the expression reads, e.g. x => x.UserId gives "UserId".</summary>
        public static string GetMemberName<T>(Expression<Func<T, object>> expression)
        {
            var body = expression.Body is UnaryExpression unary ? unary.Operand : expression.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
