// Stands in for the UrlCombine library (namespace UrlCombineLib): joins a base URL and a relative
// part with exactly one slash between them.
using System;

namespace UrlCombineLib
{
    public static class UrlCombine
    {
        public static string Combine(string baseUrl, string relativeUrl)
        {
            if (string.IsNullOrEmpty(relativeUrl))
            {
                return baseUrl;
            }

            if (string.IsNullOrEmpty(baseUrl))
            {
                return relativeUrl;
            }

            return baseUrl.TrimEnd('/') + "/" + relativeUrl.TrimStart('/');
        }

        public static Uri Combine(this Uri baseUri, string relativeUrl)
        {
            return new Uri(Combine(baseUri.OriginalString, relativeUrl));
        }
    }
}
