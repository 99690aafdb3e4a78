/*
 * Authorization filter that returns 401 unless the request reaches a controller action that allows
 * anonymous access, or arrives with a session and an authenticated user. An action that is not a
 * controller action is refused outright, before the anonymous checks.
 */
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;

namespace ManagementServer.Web.Filters
{
    public class PerSessionAuthorizeAttribute : AuthorizeAttribute, IAuthorizationFilter
    {
        public virtual void OnAuthorization(AuthorizationFilterContext filterContext)
        {
            if (filterContext.ActionDescriptor as ControllerActionDescriptor == null)
            {
                filterContext.Result = new UnauthorizedResult();
                return;
            }

            // If Method or Property or Controller that is called contains AllowAnonymousAttribute, allow its action.  
            if ((filterContext.ActionDescriptor as ControllerActionDescriptor)?.MethodInfo?.GetCustomAttributes(true).Any(a => a.GetType().Equals(typeof(AllowAnonymousAttribute))) == true)
                return;
            // Unlike the method check, which needs the exact AllowAnonymousAttribute type, this
            // one also accepts subclasses and attributes inherited from base controllers.
            if ((filterContext.ActionDescriptor as ControllerActionDescriptor)?.ControllerTypeInfo?.GetCustomAttributes(typeof(AllowAnonymousAttribute), true).Any() == true)
                return;

            // Both a session and an authenticated identity are required; failing either gives 401.
            if (filterContext.HttpContext.Session == null || !filterContext.HttpContext.User.Identity.IsAuthenticated)
            {
                filterContext.Result = new UnauthorizedResult();
            }
        }
    }
}
