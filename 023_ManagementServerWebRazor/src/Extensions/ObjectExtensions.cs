/*
 * Turns an object's public properties into a query-string collection: each property name maps to
 * its value's ToString, with null values written as empty strings, and ToString on the result
 * gives encoded query text.
 */
using System.Collections.Specialized;
using System.Reflection;
using System.Web;

namespace ManagementServer.Web.Razor.Extensions
{
    public static class ObjectExtensions
    {
        public static NameValueCollection ToHttpValueCollection(this object obj)
        {
            var nameValueCollection = HttpUtility.ParseQueryString(string.Empty);

            var properties = obj.GetType().GetProperties();

            foreach (var property in properties)
            {
                nameValueCollection.Add(property.Name, property.GetValue(obj)?.ToString() ?? string.Empty);
            }

            return nameValueCollection;
        }
    }
}
