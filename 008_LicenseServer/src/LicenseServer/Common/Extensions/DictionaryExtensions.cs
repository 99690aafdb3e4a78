/*
 * Builds key/value maps from objects and sequences. ToDictionary reads an object's properties
 * through TypeDescriptor and stores each value's ToString under the property name.
 * ToOrderedDictionary keys each source item with keyFn and keeps the source order.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LicenseServer.Common.Extensions
{
   static class DictionaryExtensions
   {
      /// <summary>
      /// A null object yields an empty dictionary. Null property values are left out, unless
      /// nullHandler is given, in which case the ToString of its result is stored instead.
      /// </summary>
      public static Dictionary<string, string> ToDictionary(this object @object, Func<string, object> nullHandler = null)
      {
         if (@object == null)
            return new Dictionary<string, string>();

         PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(@object);

         Dictionary<string, string> dict = new Dictionary<string, string>(properties.Count);
         foreach (PropertyDescriptor property in properties)
         {
            string key = property.Name;
            object value = property.GetValue(@object);
            if (value == null)
            {
               if (nullHandler != null)
               {
                  dict.Add(key, nullHandler(key).ToString());
                  continue;
               }
               continue;
            }
            dict.Add(key, value.ToString());
         }
         return dict;
      }

      /// <summary>
      /// OrderedDictionary.Add throws ArgumentException when keyFn returns a key that was already
      /// added.
      /// </summary>
      public static OrderedDictionary ToOrderedDictionary<TKey, TValue, TObj>(this IEnumerable<TObj> src, Func<TObj, TKey> keyFn, Func<TObj, TValue> valueFn)
      {
         OrderedDictionary thisDictionary = new OrderedDictionary();
         foreach (TObj obj in src)
         {
            thisDictionary.Add(keyFn(obj), valueFn(obj));
         }

         return thisDictionary;
      }
   }
}
