/*
 * Lets the OData authorization attribute take roles as separate arguments, joined into Roles with
 * commas.
 */
using System.Linq;

namespace ManagementServer.Web.Security
{
    public class AuthorizeAnyRoleAttribute : ODataAuthorizeAttribute
    {
        public AuthorizeAnyRoleAttribute(params string[] roles)
        {
            Roles = string.Join(",", roles);
        }
    }
}
