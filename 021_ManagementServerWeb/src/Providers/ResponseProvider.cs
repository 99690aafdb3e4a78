/*
 * Adds a cookie to a given collection, wrapping the call behind IResponseProvider.
 */
using System.Web;

namespace ManagementServer.Web.Providers
{
    public class ResponseProvider : IResponseProvider
    {
        public void AddCookie(HttpCookieCollection cookieCollection, HttpCookie cookie)
        {
            cookieCollection.Add(cookie);
        }
    }
}
