/*
 * Declares creating a user's authentication cookie and signing out, mapped in UnityConfig to
 * FormsAuthenticationProvider.
 */
using System.Web;

namespace ManagementServer.Web.Security
{
    public interface IAuthenticationProvider
    {
        HttpCookie GetAuthCookie(string userName, bool createPersistentCookie);
        void SignOut();
    }
}
