/*
 * Sets a value at a dot-separated path inside a JSON object, creating any missing intermediate
 * objects. Each segment is resolved with SelectToken against the current container. A missing
 * segment is added as an empty JObject, or as the value itself when it is the last segment. An
 * existing last segment is replaced in place. For example, the path "Logging.Level" on {} yields
 * {"Logging":{"Level":value}}.
 */
using System;
using Newtonsoft.Json.Linq;

namespace ManagementServer.Service.BLL.Extensions
{
    public static class JObjectExtensions
    {
        public static void ReplaceNested(this JObject self, string path, JToken value)
        {
            if (self == null)
            {
                throw new ArgumentNullException(nameof(self));
            }

            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Path cannot be null or empty", nameof(path));
            }

            var subPaths = path.Split('.');
            var container = self as JToken;

            for (var i = 0; i < subPaths.Length; i++)
            {
                var subPath = subPaths[i];
                var is_last = i == subPaths.Length - 1;

                // Adding a child casts the container to JObject, so every segment that must be
                // created has to sit under an object.
                var subObject = container.SelectToken(subPath);

                if (subObject == null)
                {
                    var newValue = is_last ? value : new JObject();
                    ((JObject)container).Add(subPath, newValue);
                    // This re-selects the token that was just added so the next segment is
                    // resolved beneath it.
                    container = container.SelectToken(subPath);
                }
                else
                {
                    container = subObject;

                    if (is_last)
                    {
                        container.Replace(value);
                    }
                }
            }
        }
    }
}
