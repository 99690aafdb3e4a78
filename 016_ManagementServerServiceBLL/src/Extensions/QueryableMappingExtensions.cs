using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Microsoft.AspNet.OData.Query;

namespace ManagementServer.Service.BLL.Extensions
{
    public static class QueryableMappingExtensions
    {
        /// <summary>
        /// Runs the (remote) query and maps its elements to TDestination. The OData query options are
        /// applied to the returned list by the caller's query attribute, so they are not applied here
        /// a second time.
        /// </summary>
        public static IEnumerable<TDestination> GetList<TDestination, TSource>(this IQueryable<TSource> source, IMapper mapper, ODataQueryOptions<TDestination> options)
        {
            return mapper.Map<List<TDestination>>(source.ToList());
        }
    }
}
