using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AutoMapper;
using ManagementServer.Web.Extensions;

// In the web server's root namespace on purpose: extension methods of an enclosing namespace are
// found before those of a using directive, so the web server's ProjectTo calls bind here.
namespace ManagementServer.Web
{
    /// <summary>
    /// AutoMapper's ProjectTo, with the projection's default(T) expressions written as constants
    /// so Entity Framework 6 can run it (see EntityFrameworkQueryableExtensions). The overloads are
    /// AutoMapper's own.
    /// </summary>
    public static class EntityFrameworkProjectionExtensions
    {
        public static IQueryable<TDestination> ProjectTo<TDestination>(this IQueryable source, IConfigurationProvider configuration, params Expression<Func<TDestination, object>>[] membersToExpand) =>
            AutoMapper.QueryableExtensions.Extensions.ProjectTo(source, configuration, membersToExpand).WithConstantDefaults();

        public static IQueryable<TDestination> ProjectTo<TDestination>(this IQueryable source, IConfigurationProvider configuration, object parameters, params Expression<Func<TDestination, object>>[] membersToExpand) =>
            AutoMapper.QueryableExtensions.Extensions.ProjectTo(source, configuration, parameters, membersToExpand).WithConstantDefaults();

        public static IQueryable<TDestination> ProjectTo<TDestination>(this IQueryable source, IConfigurationProvider configuration, IDictionary<string, object> parameters, params string[] membersToExpand) =>
            AutoMapper.QueryableExtensions.Extensions.ProjectTo<TDestination>(source, configuration, parameters, membersToExpand).WithConstantDefaults();
    }
}
