/*
 * Typed reads from a string-keyed object dictionary that fall back to default instead of throwing
 * when the key or type does not match.
 */
using System.Collections.Generic;

namespace ManagementServer.Web.Extensions
{
    public static class DictionaryExtensions
    {
        public static bool TryGetValue<TValue>(this IDictionary<string, object> dictionary, string key, out TValue value)
        {
            // A null dictionary, a missing key or a stored value of another type all return false.
            // For example, a boxed int stored under "n" read as long gives false and 0.
            if ((dictionary != null) && dictionary.TryGetValue(key, out object val) && (val is TValue))
            {
                value = (TValue)val;
                return true;
            }

            value = default;
            return false;
        }

        public static TValue GetValueOrDefault<TValue>(this IDictionary<string, object> dictionary, string key)
        {
            // With out TValue, this call binds to the generic extension above, not to the
            // dictionary's own TryGetValue.
            dictionary.TryGetValue(key, out TValue value);
            return value;
        }
    }
}
