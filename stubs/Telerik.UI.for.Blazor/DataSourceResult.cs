// Stands in for Telerik.DataSource's DataSourceResult and its ToDataSourceResult extension: filters, sorts and pages
// a query in memory through the request's descriptors, as the grid does for its Data parameter.
using System.Collections;
using System.Linq;

namespace Telerik.DataSource
{
    public class DataSourceResult
    {
        public IEnumerable Data { get; set; }

        public int Total { get; set; }
    }
}

namespace Telerik.DataSource.Extensions
{
    public static class QueryableExtensions
    {
        public static DataSourceResult ToDataSourceResult<T>(this IQueryable<T> source, DataSourceRequest request)
        {
            var items = Telerik.Blazor.Components.DataListBase<T>.Query(source, request.Filters, request.Sorts).ToList();
            int skip = request.Skip > 0 ? request.Skip : request.Page > 0 ? (request.Page - 1) * request.PageSize : 0;
            var page = items.Skip(skip);
            return new DataSourceResult { Data = (request.PageSize > 0 ? page.Take(request.PageSize) : page).ToList(), Total = items.Count };
        }
    }
}
