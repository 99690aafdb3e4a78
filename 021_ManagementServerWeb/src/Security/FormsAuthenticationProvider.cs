/*
 * Exposes the static FormsAuthentication cookie creation and sign-out calls through
 * IAuthenticationProvider, passing arguments and results straight through.
 */
using System.Web;

namespace ManagementServer.Web.Security
{
    internal class FormsAuthenticationProvider : IAuthenticationProvider
    {
        public HttpCookie GetAuthCookie(string userName, bool createPersistentCookie)
        {
            return System.Web.Security.FormsAuthentication.GetAuthCookie(userName, createPersistentCookie);
        }

        public void SignOut()
        {
            System.Web.Security.FormsAuthentication.SignOut();
        }
    }
}
