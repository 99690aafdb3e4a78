/*
 * Extension methods on HttpRequest that decide whether the body's content type is JSON and read
 * key values out of OData links. CreateODataPath builds the service root from the request's OData
 * route with no segments, then has the request's path handler parse an absolute URI against it.
 * GetKeyValue relies on that parse and returns the first key of the last key segment. Both OData
 * helpers read the route name, path handler and request container from the request, so they need a
 * request that OData routing has handled.
 */
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.OData.UriParser;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.Extensions
{
    public static class HttpRequestExtensions
    {
        /// <summary>
        /// Indicates whether the request contains JSON.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        /// <c>true</c> if the request contains JSON; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsJson(this HttpRequest request)
        {
            if (request == null || request.ContentType == null)
            {
                return false;
            }

            // Keeps only the media type before the first semicolon. Structured suffixes also
            // count: "application/problem+json" passes the third test, but "image/x+json" fails it
            // because only application/ and text/ types are accepted.
            var contentType = request.ContentType.Split(';')[0].Trim();

            // Matches the media type with any parameters removed, so a value such as
            // "application/json; charset=utf-8" is treated as JSON.
            if (string.Equals(contentType, "application/json", StringComparison.OrdinalIgnoreCase)
                || string.Equals(contentType, "text/json", StringComparison.OrdinalIgnoreCase)
                || ((contentType.StartsWith("application/", StringComparison.OrdinalIgnoreCase)
                    || contentType.StartsWith("text/", StringComparison.OrdinalIgnoreCase))
                        && contentType.EndsWith("+json", StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }

            return false;
        }

        public static Microsoft.AspNet.OData.Routing.ODataPath CreateODataPath(this HttpRequest request, Uri uri)
        {
            var pathHandler = request.GetPathHandler();
            // The link built for this route with an empty segment list is the service root, which
            // Parse removes from the absolute URI before it reads the remaining segments.
            string serviceRoot = request.GetUrlHelper().CreateODataLink(request.ODataFeature().RouteName, pathHandler, new List<ODataPathSegment>());
            return pathHandler.Parse(serviceRoot, uri.AbsoluteUri, request.GetRequestContainer());
        }

        public static TKey GetKeyValue<TKey>(this HttpRequest request, Uri uri)
        {
            if (request == null)
            {
                throw new System.ArgumentNullException(nameof(request));
            }

            if (uri == null)
            {
                throw new System.ArgumentNullException(nameof(uri));
            }

            var path = request.CreateODataPath(uri);
            // Takes the last key segment, so a link such as Orders(1)/Items(2) yields the key of
            // Items.
            var keySegment = path.Segments.OfType<KeySegment>().LastOrDefault();
            if (keySegment == null || !keySegment.Keys.Any())
            {
                throw new InvalidOperationException("The link does not contain a key.");
            }

            // Only the first key is read, so the other parts of a composite key are ignored. The
            // cast unboxes the parsed value, so it throws InvalidCastException when the types
            // differ, for example an Int32 key read as long.
            var value = keySegment.Keys.First().Value;
            return (TKey)value;
        }
    }
}
