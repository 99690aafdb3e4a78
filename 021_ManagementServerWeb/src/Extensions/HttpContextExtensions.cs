using System;
using Microsoft.AspNetCore.Http;

namespace ManagementServer.Web.Extensions
{
    public static class HttpContextExtensions
    {
        /// <summary>
        /// A request made by a program rather than a browser page: one under /api (the OData
        /// service, the endpoints, account authentication, web hooks), one to the SignalR hub, or
        /// one a page's script sends (X-Requested-With: XMLHttpRequest). Such requests answer 401
        /// or 403 instead of being redirected to the sign-in page.
        /// </summary>
        public static bool IsApiRequest(this HttpContext httpContext)
        {
            if (httpContext == null)
            {
                return false;
            }

            var path = httpContext.Request.Path;
            if (path.StartsWithSegments("/api", StringComparison.OrdinalIgnoreCase)
                || path.StartsWithSegments("/signalr", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return string.Equals(httpContext.Request.Headers["X-Requested-With"], "XMLHttpRequest", StringComparison.OrdinalIgnoreCase);
        }
    }
}
