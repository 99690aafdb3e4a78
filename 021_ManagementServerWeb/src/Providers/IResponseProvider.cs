/*
 * Declares adding a cookie to a cookie collection; UnityConfig maps it to one shared
 * ResponseProvider.
 */
using System.Web;

namespace ManagementServer.Web.Providers
{
    public interface IResponseProvider
    {
        void AddCookie(HttpCookieCollection cookieCollection, HttpCookie cookie);
    }
}
