// Stands in for the LINQ-to-URI translation of Microsoft.OData.Client on net48: turns the leading
// Where, OrderBy(Descending), ThenBy(Descending), Skip, Take and Expand calls of a query into
// $filter, $orderby, $skip, $top and $expand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace Microsoft.OData.Client
{
    internal class QueryTranslator
    {
        private readonly List<string> filters = new List<string>();
        private readonly List<string> orderBy = new List<string>();
        private readonly List<string> expands = new List<string>();
        private string skip;
        private string top;

        public QueryTranslator(Uri baseUri, string entitySetName, Expression expression)
        {
            var chain = new List<MethodCallExpression>();
            var node = expression;
            while (node is MethodCallExpression call)
            {
                chain.Insert(0, call);
                node = call.Arguments[0];
            }

            Translated = node;
            ElementType = node.Type.GetGenericArguments()[0];
            foreach (var call in chain)
            {
                if (!Accept(call))
                {
                    break;
                }

                Translated = call;
            }

            var options = new List<string>();
            if (filters.Count > 0)
            {
                options.Add("$filter=" + Uri.EscapeDataString(string.Join(" and ", filters)));
            }

            if (orderBy.Count > 0)
            {
                options.Add("$orderby=" + Uri.EscapeDataString(string.Join(",", orderBy)));
            }

            if (skip != null)
            {
                options.Add("$skip=" + skip);
            }

            if (top != null)
            {
                options.Add("$top=" + top);
            }

            if (expands.Count > 0)
            {
                options.Add("$expand=" + Uri.EscapeDataString(string.Join(",", expands.Distinct())));
            }

            RequestUri = new Uri(baseUri, entitySetName + (options.Count > 0 ? "?" + string.Join("&", options) : string.Empty));
        }

        public Expression Translated { get; }

        public Type ElementType { get; }

        public Uri RequestUri { get; }

        public static IEnumerable<string> MemberPath(Expression expression)
        {
            var names = new List<string>();
            while (expression is UnaryExpression unary)
            {
                expression = unary.Operand;
            }

            while (expression is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                expression = member.Expression;
            }

            if (!(expression is ParameterExpression))
            {
                throw new NotSupportedException("Only member access on the query's element is supported: " + expression);
            }

            return names;
        }

        private bool Accept(MethodCallExpression call)
        {
            var name = call.Method.Name;
            if (name == "ExpandMarker")
            {
                expands.Add((string)((ConstantExpression)call.Arguments[1]).Value);
                return true;
            }

            if (call.Method.DeclaringType != typeof(Queryable) || call.Arguments.Count != 2)
            {
                return false;
            }

            var argument = call.Arguments[1];
            var ordered = skip != null || top != null;
            if (name == "Where" && orderBy.Count == 0 && !ordered)
            {
                var predicate = Lambda(argument);
                if (predicate == null || predicate.Parameters.Count != 1)
                {
                    return false;
                }

                filters.Add("(" + Filter(predicate.Body) + ")");
                return true;
            }

            if (name.StartsWith("OrderBy") || name.StartsWith("ThenBy"))
            {
                if (ordered)
                {
                    return false;
                }

                if (name.StartsWith("OrderBy"))
                {
                    orderBy.Clear();
                }

                orderBy.Add(string.Join("/", MemberPath(Lambda(argument).Body)) + (name.EndsWith("Descending") ? " desc" : string.Empty));
                return true;
            }

            if (name == "Skip" && !ordered)
            {
                skip = Literal(Evaluate(argument));
                return true;
            }

            if (name == "Take" && top == null)
            {
                top = Literal(Evaluate(argument));
                return true;
            }

            return false;
        }

        private static LambdaExpression Lambda(Expression expression)
        {
            while (expression is UnaryExpression unary && unary.NodeType == ExpressionType.Quote)
            {
                expression = unary.Operand;
            }

            return expression as LambdaExpression;
        }

        private static readonly Dictionary<ExpressionType, string> Operators = new Dictionary<ExpressionType, string>
        {
            { ExpressionType.Equal, "eq" },
            { ExpressionType.NotEqual, "ne" },
            { ExpressionType.GreaterThan, "gt" },
            { ExpressionType.GreaterThanOrEqual, "ge" },
            { ExpressionType.LessThan, "lt" },
            { ExpressionType.LessThanOrEqual, "le" },
            { ExpressionType.AndAlso, "and" },
            { ExpressionType.OrElse, "or" }
        };

        private static string Filter(Expression expression)
        {
            if (!UsesParameter(expression))
            {
                return Literal(Evaluate(expression));
            }

            switch (expression)
            {
                case BinaryExpression binary when Operators.ContainsKey(binary.NodeType):
                    return "(" + Filter(binary.Left) + " " + Operators[binary.NodeType] + " " + Filter(binary.Right) + ")";
                case UnaryExpression unary when unary.NodeType == ExpressionType.Not:
                    return "not (" + Filter(unary.Operand) + ")";
                case UnaryExpression unary when unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked:
                    return Filter(unary.Operand);
                case MemberExpression member:
                    return string.Join("/", MemberPath(member));
                case MethodCallExpression call:
                    return Method(call);
                default:
                    throw new NotSupportedException("The expression cannot be sent to the server: " + expression);
            }
        }

        private static string Method(MethodCallExpression call)
        {
            var arguments = call.Object == null ? call.Arguments.ToList() : new[] { call.Object }.Concat(call.Arguments).ToList();
            if (call.Method.Name == "Contains" && arguments.Count == 2 && !UsesParameter(arguments[0]))
            {
                var values = ((IEnumerable)Evaluate(arguments[0])).Cast<object>().Select(Literal).ToList();
                if (arguments[0].Type == typeof(string))
                {
                    return "contains(" + Literal(Evaluate(arguments[0])) + "," + Filter(arguments[1]) + ")";
                }

                return values.Count == 0 ? "false" : "(" + Filter(arguments[1]) + " in (" + string.Join(",", values) + "))";
            }

            if (call.Method.DeclaringType == typeof(string) && arguments.Count == 2)
            {
                switch (call.Method.Name)
                {
                    case "Contains":
                        return "contains(" + Filter(arguments[0]) + "," + Filter(arguments[1]) + ")";
                    case "StartsWith":
                        return "startswith(" + Filter(arguments[0]) + "," + Filter(arguments[1]) + ")";
                    case "EndsWith":
                        return "endswith(" + Filter(arguments[0]) + "," + Filter(arguments[1]) + ")";
                    case "Equals":
                        return "(" + Filter(arguments[0]) + " eq " + Filter(arguments[1]) + ")";
                }
            }

            // String methods other than Contains, StartsWith, EndsWith and Equals, such as
            // ToLower, Trim or Substring, throw NotSupportedException here, while the library
            // translates them to tolower, trim and substring.
            throw new NotSupportedException("The method cannot be sent to the server: " + call.Method);
        }

        private static bool UsesParameter(Expression expression)
        {
            var finder = new ParameterFinder();
            finder.Visit(expression);
            return finder.Found;
        }

        private static object Evaluate(Expression expression)
        {
            return expression is ConstantExpression constant
                ? constant.Value
                : Expression.Lambda(Expression.Convert(expression, typeof(object))).Compile().DynamicInvoke();
        }

        private static string Literal(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case string text:
                    return "'" + text.Replace("'", "''") + "'";
                case bool flag:
                    return flag ? "true" : "false";
                case DateTimeOffset dateTimeOffset:
                    return dateTimeOffset.ToString("o", CultureInfo.InvariantCulture);
                case DateTime dateTime:
                    return new DateTimeOffset(dateTime.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(dateTime, DateTimeKind.Utc) : dateTime).ToString("o", CultureInfo.InvariantCulture);
                case Guid guid:
                    return guid.ToString();
                case Enum enumValue:
                    // An enum becomes a bare quoted name here, e.g. 'Red', while the library
                    // writes the enum type's qualified name before the quoted value.
                    return "'" + enumValue + "'";
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private class ParameterFinder : ExpressionVisitor
        {
            public bool Found { get; private set; }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                Found = true;
                return node;
            }
        }
    }
}
