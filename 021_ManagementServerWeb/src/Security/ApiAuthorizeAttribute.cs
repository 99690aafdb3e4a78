/*
 * Authorizes MVC requests with the base per-session check, then also denies a signed-in user whose
 * account still requires setting a password on first login.
 */
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Filters;
using System.Web;
using System.Web.Mvc;

namespace ManagementServer.Web.Security
{
    public class ApiAuthorizeAttribute : PerSessionAuthorizeAttribute
    {
        protected override bool AuthorizeCore(HttpContextBase httpContext)
        {
            var isAuthorizationSuccessfull = base.AuthorizeCore(httpContext);

            if (isAuthorizationSuccessfull)
            {
                var username = httpContext.User.Identity.Name;

                var userRepository = System.Web.Mvc.DependencyResolverExtensions.GetService<UserRepository>(System.Web.Mvc.DependencyResolver.Current);
                var user = userRepository.Get(username);

                // A user name with no repository record keeps the base result, so only an existing
                // user with the flag set is refused.
                if (user != null && user.RequireSetPasswordOnFirstLogin)
                {
                    return false;
                }
            }

            return isAuthorizationSuccessfull;
        }
    }
}
