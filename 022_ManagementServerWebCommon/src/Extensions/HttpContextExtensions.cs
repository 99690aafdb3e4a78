/*
 * Reads a route value from a possibly null HttpContext, returning defaultValue when the context is
 * null or the key has no non-null value; the inner call binds to ASP.NET Core's two-argument
 * overload.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace ManagementServer.Web.Common.Extensions
{
    public static class HttpContextExtensions
    {
        public static object GetRouteValue(this HttpContext httpContext, string key, object defaultValue)
        {
            var routeItem = httpContext?.GetRouteValue(key);

            if (routeItem != null)
            {
                return routeItem;
            }

            return defaultValue;
        }
    }
}
