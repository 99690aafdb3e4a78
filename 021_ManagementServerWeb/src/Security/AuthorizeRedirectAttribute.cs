/*
 * Works as an MVC authorization filter that also carries standard Authorize data, so roles set in
 * Roles are still enforced by the framework's authorization. OnAuthorization lets Razor Pages
 * actions through at once. Any other action that is not a controller action ends in
 * NotImplementedException. An AllowAnonymous attribute on the action method or on its controller
 * ends the check early. Unauthenticated API requests to DatabaseController's ClearCache action are
 * singled out in development.
 */
using ManagementServer.Web.Controllers.Api;
using ManagementServer.Web.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System;
using System.Linq;
using System.Reflection;

namespace ManagementServer.Web.Security
{
    public class AuthorizeRedirectAttribute : AuthorizeAttribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            if(context.ActionDescriptor is CompiledPageActionDescriptor)
            {
                return;
            }

            ControllerActionDescriptor controllerActionDescriptor = context.ActionDescriptor as ControllerActionDescriptor;
            if (controllerActionDescriptor == null)
            { 
                // The exception message is the runtime type name of the descriptor, which shows
                // which endpoint kind reached this filter.
                throw new NotImplementedException(context.ActionDescriptor.GetType().ToString());             
            }

            // The check compares exact runtime types, so a subclass of AllowAnonymousAttribute on
            // the method does not count. The null-conditional chain with == true turns a missing
            // MethodInfo into false.
            bool isAllowAnonymousMethodAttribute = controllerActionDescriptor.MethodInfo
                ?.GetCustomAttributes(true)
                ?.Any(a => a.GetType().Equals(typeof(AllowAnonymousAttribute))) == true;

            if (isAllowAnonymousMethodAttribute)
            {
                // Go on
                return;
            }

            // Unlike the method check, this overload matches derived attribute types and, because
            // inherit is true, attributes declared on base controller classes.
            bool isAllowAnonymousControllerAttribute = controllerActionDescriptor
                .ControllerTypeInfo
                ?.GetCustomAttributes(typeof(AllowAnonymousAttribute), true)
                ?.Any() == true;
            if(isAllowAnonymousControllerAttribute)
            {
                return;
            }

            var actionName = controllerActionDescriptor.ActionName;
            var controllerName = controllerActionDescriptor.ControllerName;            

            var services = context.HttpContext.RequestServices;
            // Only requests that are unauthenticated and that IsApiRequest recognises enter this
            // branch.
            if (!context.HttpContext.User.Identity.IsAuthenticated && context.HttpContext.IsApiRequest())
            {
                var hostingEnvironment = services.GetService<IWebHostEnvironment>();
                if(hostingEnvironment.IsDevelopment() && controllerName == ControllerExtensions.ShortControllerName<DatabaseController>())
                {
                    var allow = actionName == "ClearCache";
                    if (allow)
                    {
                        return;
                    }
                }

                return;
            }

            return;
        }
    }
}
