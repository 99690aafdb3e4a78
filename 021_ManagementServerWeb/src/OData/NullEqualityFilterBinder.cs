using System;
using System.Linq.Expressions;
using Microsoft.AspNet.OData.Query.Expressions;
using Microsoft.OData.UriParser;

namespace ManagementServer.Web.OData
{
    /// <summary>
    /// The API's $filter binder. With null propagation (a result list filtered in memory) the standard binder lifts
    /// eq and ne to null when an operand is null, as SQL does, and drops the row; OData compares null as a value:
    /// null ne false holds (a type-cast property of an entity of another type is null).
    /// </summary>
    public class NullEqualityFilterBinder : FilterBinder
    {
        public NullEqualityFilterBinder(IServiceProvider requestContainer) : base(requestContainer)
        {
        }

        public override Expression BindBinaryOperatorNode(BinaryOperatorNode binaryOperatorNode)
        {
            var expression = base.BindBinaryOperatorNode(binaryOperatorNode);
            return expression is BinaryExpression { IsLiftedToNull: true, NodeType: ExpressionType.Equal or ExpressionType.NotEqual } binary
                ? Expression.Convert(Expression.MakeBinary(binary.NodeType, binary.Left, binary.Right, false, binary.Method), typeof(bool?))
                : expression;
        }
    }
}
