/*
 * Lets an AutoMapper map ignore several destination members in one call, returning the same
 * expression so the configuration can be chained further.
 */
using AutoMapper;
using System;
using System.Linq.Expressions;

namespace ManagementServer.Web.Common.Extensions
{
    public static class IMappingExpressionExtensions
    {
        public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination>(
            this IMappingExpression<TSource, TDestination> mappingExpression,
            params Expression<Func<TDestination, object>>[] destinationMembers)
        {
            // Each expression is passed to ForMember with Ignore in turn; an empty array leaves
            // the mapping unchanged.
            foreach (var destinationMember in destinationMembers)
            {
                mappingExpression.ForMember(destinationMember,
                    memberOptions => memberOptions.Ignore());
            }

            return mappingExpression;
        }
    }
}
