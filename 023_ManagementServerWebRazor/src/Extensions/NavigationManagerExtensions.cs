/*
 * Builds a URL from a target URI plus the current page's query parameters, optionally overriding
 * some of them, and can navigate to it through Blazor's NavigationManager. Navigation builds its
 * URL through GetUrlWithQueryString, which reads the current parameters through QueryString.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Specialized;
using System.Web;

namespace ManagementServer.Web.Razor.Extensions
{
    internal static class NavigationManagerExtensions
    {
        public static void NavigateToWithQueryString(this NavigationManager navigationManager, Uri uri, NameValueCollection substitutes = null, bool forceLoad = false)
        {
            var absoluteUri = GetUrlWithQueryString(navigationManager, uri, substitutes);
            navigationManager.NavigateTo(absoluteUri, forceLoad);
        }

        public static string GetUrlWithQueryString(this NavigationManager navigationManager, Uri uri, NameValueCollection substitutes = null)
        {
            var queryString = QueryString(navigationManager);

            if (substitutes != null)
            {
                // Keys supplied as substitutes replace any existing values for those keys.
                foreach (var key in substitutes.AllKeys)
                {
                    queryString.Remove(key);
                }
                // After the removal, each substituted key holds only its new values, while keys
                // not substituted keep their current ones.
                queryString.Add(substitutes);
            }

            var uriBuilder = new UriBuilder(uri);
            // The target URI's own query is replaced entirely, and the parsed collection's
            // ToString writes URL-encoded key=value pairs.
            uriBuilder.Query = queryString.ToString();

            return uriBuilder.ToString();
        }

        public static NameValueCollection QueryString(this NavigationManager navigationManager)
        {
            return HttpUtility.ParseQueryString(new Uri(navigationManager.Uri).Query);
        }
    }
}
