/*
 * Lets the redirecting authorization attribute take roles as separate arguments, joined into Roles
 * with commas.
 */
using System.Linq;

namespace ManagementServer.Web.Security
{
    public class AuthorizeAnyRoleRedirectAttribute : AuthorizeRedirectAttribute
    {
        public AuthorizeAnyRoleRedirectAttribute(params string[] roles)
        {
            Roles = string.Join(",", roles);
        }
    }
}
