/*
 * Formats string maps and collections as single strings. Each pair becomes "key: value" and the
 * items are joined with the separator, so {a=1, b=2} with ", " gives "a: 1, b: 2" in enumeration
 * order. The dictionary overload reaches the collection overload because string[] implements
 * ICollection<string>.
 */
namespace LicenseServer.Common.Extensions
{
   using System.Collections.Generic;
   using System.Linq;

   static class CollectionExtensions
   {
      public static string[] ToStringArray(this IDictionary<string, string> values)
      {
         return values.Select(x => $"{x.Key}: {x.Value}").ToArray();
      }

      public static string ToString(this IDictionary<string, string> values, string separator)
      {
         return values.ToStringArray().ToString(separator);
      }

      public static string ToString(this ICollection<string> values, string separator)
      {
         return string.Join(separator, values.ToArray());
      }
   }
}
