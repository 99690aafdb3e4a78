// Stands in for Microsoft.OData.Client's queries on net48: DataServiceQuery<T> (a LINQ query over
// one entity set whose Where, OrderBy, ThenBy, Skip, Take and Expand go to the server as OData
// query options, everything after them running on the results), DataServiceQuerySingle<T> (read
// by GetValue) and DataServiceActionQuery.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Microsoft.OData.Client
{
    public class DataServiceQuery<TElement> : IOrderedQueryable<TElement>
    {
        private readonly DataServiceQueryProvider provider;

        internal DataServiceQuery(DataServiceContext context, string entitySetName)
        {
            provider = new DataServiceQueryProvider(context, entitySetName);
            Expression = Expression.Constant(this);
        }

        internal DataServiceQuery(DataServiceQueryProvider provider, Expression expression)
        {
            this.provider = provider;
            Expression = expression;
        }

        public Type ElementType => typeof(TElement);

        public Expression Expression { get; }

        public IQueryProvider Provider => provider;

        public DataServiceContext Context => provider.Context;

        public Uri RequestUri => provider.Translate(Expression).RequestUri;

        public DataServiceQuery<TElement> Expand<TTarget>(Expression<Func<TElement, TTarget>> navigationPropertyAccessor)
        {
            var path = string.Join("/", QueryTranslator.MemberPath(navigationPropertyAccessor.Body));
            return Expand(path);
        }

        public DataServiceQuery<TElement> Expand(string path)
        {
            var method = typeof(DataServiceQuery<TElement>).GetMethod(nameof(ExpandMarker), BindingFlags.NonPublic | BindingFlags.Static);
            return new DataServiceQuery<TElement>(provider, Expression.Call(method, Expression, Expression.Constant(path)));
        }

        /// <summary>
        /// The path of one entity of the set, e.g. "/Users(3)" for key "3".
        /// </summary>
        public string GetKeyPath(string keyString)
        {
            return "/" + provider.EntitySetName + "(" + keyString + ")";
        }

        /// <summary>
        /// Returns a plain list, while the library's Execute returns a
        /// QueryOperationResponse&lt;TElement&gt;, so casting the result here to reach the status
        /// code or headers fails.
        /// </summary>
        public IEnumerable<TElement> Execute()
        {
            return this.ToList();
        }

        /// <summary>
        /// Sends one request and returns what it brings back, while the library's GetAllPages
        /// follows the server's next links until it has read every page of the set.
        /// </summary>
        public IEnumerable<TElement> GetAllPages()
        {
            return Execute();
        }

        public IEnumerator<TElement> GetEnumerator()
        {
            return provider.Execute<IEnumerable<TElement>>(Expression).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return RequestUri.ToString();
        }

        internal static IQueryable<TElement> ExpandMarker(IQueryable<TElement> source, string path)
        {
            return source;
        }
    }

    internal class DataServiceQueryProvider : IQueryProvider
    {
        public DataServiceQueryProvider(DataServiceContext context, string entitySetName)
        {
            Context = context;
            EntitySetName = entitySetName;
        }

        public DataServiceContext Context { get; }

        public string EntitySetName { get; }

        public IQueryable CreateQuery(Expression expression)
        {
            var elementType = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                .First(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(IQueryable<>)).GetGenericArguments()[0];
            return (IQueryable)Activator.CreateInstance(typeof(DataServiceQuery<>).MakeGenericType(elementType),
                BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this, expression }, null);
        }

        public IQueryable<TElement> CreateQuery<TElement>(Expression expression)
        {
            return new DataServiceQuery<TElement>(this, expression);
        }

        public object Execute(Expression expression)
        {
            return Evaluate(expression);
        }

        public TResult Execute<TResult>(Expression expression)
        {
            return (TResult)Evaluate(expression);
        }

        internal QueryTranslator Translate(Expression expression)
        {
            return new QueryTranslator(Context.BaseUri, EntitySetName, expression);
        }

        /// <summary>
        /// Sends the part of the expression that maps to OData query options and runs the rest
        /// with LINQ to Objects over the entities that came back.
        /// </summary>
        private object Evaluate(Expression expression)
        {
            var translated = Translate(expression);
            var method = typeof(DataServiceContext).GetMethod(nameof(DataServiceContext.ExecuteQuery), BindingFlags.NonPublic | BindingFlags.Instance)
                .MakeGenericMethod(translated.ElementType);
            var entities = (IEnumerable)method.Invoke(Context, new object[] { translated.RequestUri, EntitySetName });
            var source = Queryable.AsQueryable(entities);
            // Operators the URI cannot carry run here over the fetched entities, while the library
            // throws NotSupportedException for such operators when it builds the request.
            var rest = new ReplaceVisitor(translated.Translated, Expression.Constant(source)).Visit(expression);
            if (rest is ConstantExpression constant)
            {
                return constant.Value;
            }

            return Expression.Lambda(rest).Compile().DynamicInvoke();
        }

        private class ReplaceVisitor : ExpressionVisitor
        {
            private readonly Expression from;
            private readonly Expression to;

            public ReplaceVisitor(Expression from, Expression to)
            {
                this.from = from;
                this.to = to;
            }

            public override Expression Visit(Expression node)
            {
                return node == from ? to : base.Visit(node);
            }
        }
    }

    public class DataServiceQuerySingle<TElement>
    {
        private readonly string path;

        public DataServiceQuerySingle(DataServiceContext context, string path)
        {
            Context = context;
            this.path = path;
        }

        public DataServiceContext Context { get; }

        public Uri RequestUri => new Uri(Context.BaseUri, path.TrimStart('/'));

        public string AppendRequestUri(string nextSegment)
        {
            return RequestUri.OriginalString + "/" + nextSegment;
        }

        /// <summary>
        /// Reads the one entity the path addresses; a missing one gives a DataServiceQueryException (404).
        /// </summary>
        public TElement GetValue()
        {
            return Context.ExecuteQuery<TElement>(RequestUri, path.TrimStart('/').Split('(')[0]).Single();
        }
    }

    public class DataServiceActionQuery
    {
        private readonly DataServiceContext context;

        /// <summary>
        /// Takes no body parameters, while the library's constructor also accepts
        /// BodyOperationParameter values that it sends in the POST body.
        /// </summary>
        public DataServiceActionQuery(DataServiceContext context, string requestUriString)
        {
            this.context = context;
            RequestUri = new Uri(requestUriString);
        }

        public Uri RequestUri { get; }

        public OperationResponse Execute()
        {
            return context.ExecuteAction(RequestUri);
        }
    }
}
