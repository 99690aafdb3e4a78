/*
 * Works as an authorization filter for OData endpoints and also carries Authorize role data for
 * the framework. It answers 401 when the caller is not authenticated or when no repository user
 * matches the identity name. It answers 403 when that user must still set a password on first
 * login. In every other case it leaves context.Result unset, so the request goes on.
 */
using ManagementServer.Service.BLL.Repository;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.DependencyInjection;

namespace ManagementServer.Web.Security
{
    public class ODataAuthorizeAttribute : AuthorizeAttribute, IAuthorizationFilter
    {
        public void OnAuthorization(AuthorizationFilterContext context)
        {
            var services = context.HttpContext.RequestServices;
            if(!context.HttpContext.User.Identity.IsAuthenticated)
            {
                context.Result = new UnauthorizedResult();
                return;
            }

            UserRepository userRepository = services.GetService<UserRepository>();
            // The lookup uses the identity name, so a valid cookie for a user missing from the
            // repository gets 401.
            var currentUser = userRepository.Get(context.HttpContext.User.Identity.Name);
            if(currentUser == null)
            {
                context.Result = new UnauthorizedResult();
                return;
            }

            if(currentUser.RequireSetPasswordOnFirstLogin)
            {
                context.Result = new ForbidResult();
                return;
            }

            return;
        }
    }
}
