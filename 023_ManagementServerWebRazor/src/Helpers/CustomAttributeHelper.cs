/*
 * Resolves a lambda such as () => model.Name to the field or property it reads, then returns that
 * member's custom attributes. Both attribute methods depend on GetExpressionMember, which accepts
 * only a plain member access.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace ManagementServer.Web.Razor.Helpers
{
    public static class CustomAttributeHelper
    {

        public static MemberInfo GetExpressionMember<T>(Expression<Func<T>> accessor)
        {
            var expression = accessor.Body;
            var unaryExpression = expression as UnaryExpression;
            // A value-type member read through a Func<object> is wrapped in a Convert node.
            // Unwrapping it lets () => model.Count resolve to Count.
            if (unaryExpression?.NodeType == ExpressionType.Convert && unaryExpression.Type == typeof(object))
            {
                expression = unaryExpression.Operand;
            }

            var memberExpression = expression as MemberExpression;
            // Method calls, constants and other expression shapes are rejected with an
            // ArgumentException that names the node type found.
            if (!(expression is MemberExpression))
            {
                throw new ArgumentException("The provided expression contains a " + expression.GetType().Name + " which is not supported." +
                " GetExpressionMember only supports simple member accessors (fields, properties) of an" +
                " object.");
            }

            return memberExpression.Member;
        }


        public static IEnumerable<Attribute> GetExpressionCustomAttributes<T>(Expression<Func<T>> accessor)
        {
            var member = GetExpressionMember(accessor);
            return member.GetCustomAttributes();
        }


        /// <summary>
        /// Returns only attributes of type TAttribute. The inherit flag is passed straight to
        /// reflection, and its default is false.
        /// </summary>
        public static IEnumerable<TAttribute> GetExpressionCustomAttributes<T, TAttribute>(Expression<Func<T>> accessor, bool inherit = false) where TAttribute : Attribute
        {
            var member = GetExpressionMember(accessor);
            return member.GetCustomAttributes<TAttribute>(inherit);
        }
    }
}
