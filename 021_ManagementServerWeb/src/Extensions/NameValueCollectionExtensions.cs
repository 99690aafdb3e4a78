/*
 * Converts a NameValueCollection into a dictionary keyed by name, and copies a NameValueCollection
 * or a request query collection into route values. The overloads that take an object first fill a
 * RouteValueDictionary from the properties of the substitutes, then delegate to the overloads that
 * take a RouteValueDictionary. Those overloads add only names not already present, so a substitute
 * takes precedence over an incoming value with the same name.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Primitives;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ManagementServer.Web.Extensions
{
    public static class NameValueCollectionExtensions
    {
        public static Dictionary<string, StringValues> ToDictionary(this NameValueCollection nameValueCollection)
        {
            var dict = new Dictionary<string, StringValues>();
            foreach (var key in nameValueCollection.AllKeys)
            {
                // A key that repeats in the collection arrives as one comma-joined value. A null
                // key from a valueless item is skipped.
                if (key == null)
                {
                    continue;
                }

                // Add does not hit duplicates here because AllKeys lists each key only once.
                dict.Add(key, nameValueCollection[key]);
            }

            return dict;
        }

        public static RouteValueDictionary AsRouteValueDictionary(this NameValueCollection nameValueCollection, object substitutes = null)
        {
            // If substitutes is null, the dictionary starts empty; an object such as new { page =
            // 2 } puts page=2 in first.
            var routeValues = new RouteValueDictionary(substitutes);
            return nameValueCollection.AsRouteValueDictionary(routeValues);
        }

        public static RouteValueDictionary AsRouteValueDictionary(this IQueryCollection queryString, object substitutes = null)
        {
            var routeValues = new RouteValueDictionary(substitutes);
            return queryString.AsRouteValueDictionary(routeValues);
        }

        public static RouteValueDictionary AsRouteValueDictionary(this NameValueCollection nameValueCollection, RouteValueDictionary routeValues)
        {
            foreach (var key in nameValueCollection.AllKeys)
            {
                // Drops null and empty keys, and keeps the existing value for any key that is
                // already in routeValues.
                if (!string.IsNullOrEmpty(key) && !routeValues.ContainsKey(key))
                {
                    routeValues.Add(key, nameValueCollection[key]);
                }
            }

            return routeValues;
        }

        public static RouteValueDictionary AsRouteValueDictionary(this IQueryCollection queryString, RouteValueDictionary routeValues)
        {
            foreach (var queryItem in queryString)
            {
                // The indexer joins all values for the key, so a key whose only value is empty, as
                // in ?a=, is skipped. Otherwise the full StringValues is stored, which keeps
                // multiple values separate.
                if (!string.IsNullOrEmpty(queryString[queryItem.Key]) && !routeValues.ContainsKey(queryItem.Key))
                {
                    routeValues.Add(queryItem.Key, queryItem.Value);
                }
            }

            return routeValues;
        }
    }
}
