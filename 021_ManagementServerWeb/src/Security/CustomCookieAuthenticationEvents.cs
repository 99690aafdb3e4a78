/*
 * Changes how cookie authentication answers a request that needs sign-in or lacks rights. API
 * requests that need sign-in get a bare 401. Browser requests are redirected to the login URL,
 * which keeps the original query parameters. Access-denied challenges always get a 403 status and
 * never a redirect.
 */
using System;
using System.Threading.Tasks;
using ManagementServer.Web.Extensions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using Microsoft.AspNetCore.Mvc.Routing;

namespace ManagementServer.Web.Security
{
    public class CustomCookieAuthenticationEvents : CookieAuthenticationEvents
    {
        private readonly IUrlHelperFactory helper;
        private readonly IActionContextAccessor accessor;
        private readonly UserInRoleRedirector userInRoleRedirector;

        /// <summary>
        /// Creates a new instance of the events instance.
        /// </summary>
        public CustomCookieAuthenticationEvents(IUrlHelperFactory helper, IActionContextAccessor accessor, UserInRoleRedirector userInRoleRedirector)
        {
            this.helper = helper;
            this.accessor = accessor;
            this.userInRoleRedirector = userInRoleRedirector;
        }

        public override Task RedirectToLogin(RedirectContext<CookieAuthenticationOptions> context)
        {
            var isApiRequest = context.HttpContext.IsApiRequest();
            if (isApiRequest)
            {
                // Setting only the status skips the login redirect that the base handler would
                // issue, so API clients see 401 instead of an HTML login page.
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return Task.FromResult(0);
            }

            // RedirectUri from the cookie handler already has a ReturnUrl query, so the request's
            // own query is appended with '&'. For example, ?lang=de becomes &lang=de. An empty
            // query string appends nothing.
            var url = context.Request.QueryString.ToString();
            if (url.StartsWith('?'))
            {
                url = "&" + url.Substring(1);
            }
            context.Response.Redirect(context.RedirectUri + url);

            return Task.FromResult(0);
        }

        public override Task RedirectToAccessDenied(RedirectContext<CookieAuthenticationOptions> context)
        {
            // This applies to API and browser requests alike, and the configured access-denied
            // path is never used.
            context.Response.StatusCode = StatusCodes.Status403Forbidden;
            return Task.FromResult(0);
        }
    }
}
