using System.Linq;
using ManagementServer.Web.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace ManagementServer.Web.Filters
{
    /// <summary>
    /// An action's queryable result (an OData list, a ProjectTo query) has its default(T)
    /// expressions made constants before the OData query options are applied to it and it runs
    /// against Entity Framework 6 (see EntityFrameworkQueryableExtensions). The highest order makes
    /// this the first filter to see the result, before [EnableQuery] applies $filter, $count...
    /// </summary>
    public class EntityFrameworkQueryableResultFilter : IActionFilter, IOrderedFilter
    {
        public int Order => int.MaxValue;

        public void OnActionExecuting(ActionExecutingContext context)
        {
        }

        public void OnActionExecuted(ActionExecutedContext context)
        {
            if (context.Result is ObjectResult { Value: IQueryable query } objectResult)
            {
                objectResult.Value = query.WithConstantDefaults();
            }
        }
    }
}
