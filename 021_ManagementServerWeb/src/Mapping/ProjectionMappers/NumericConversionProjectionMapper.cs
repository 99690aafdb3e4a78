using System;
using System.Linq.Expressions;
using AutoMapper;
using AutoMapper.Internal;
using AutoMapper.QueryableExtensions.Impl;

namespace ManagementServer.Web.Mapping.ProjectionMappers
{
    /// <summary>
    /// Lets projections (ProjectTo) widen a number the way a plain map does, for example a byte
    /// column (job_history.JobType, job_status.Value) onto an int member of a web model:
    /// the projection converts it in the query, as (int)x.JobType.
    /// </summary>
    public class NumericConversionProjectionMapper : IProjectionMapper
    {
        public bool IsMatch(TypePair context) =>
            IsNumber(context.SourceType) && IsNumber(context.DestinationType) && context.SourceType != context.DestinationType
            && (Nullable.GetUnderlyingType(context.DestinationType) != null || Nullable.GetUnderlyingType(context.SourceType) == null);

        public Expression Project(IGlobalConfiguration configuration, in ProjectionRequest request, Expression resolvedSource, LetPropertyMaps letPropertyMaps) =>
            Expression.Convert(resolvedSource, request.DestinationType);

        private static bool IsNumber(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return !type.IsEnum;
                default:
                    return false;
            }
        }
    }
}
