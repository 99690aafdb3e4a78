/*
 * Sequence helpers for cutting a string into fixed-length pieces and for exchanging one item's
 * position with another index. Swap returns a new array and leaves the source sequence as it was,
 * because ToArray copies it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LicenseServer.Common.Extensions
{
   static class IEnumerableExtensions
   {
      /// <summary>
      /// Lazy: pieces are produced only on enumeration. "abcdefg" with maxLength 3 gives "abc",
      /// "def", "g", and an empty string gives no pieces.
      /// </summary>
      public static IEnumerable<string> SplitByLength(this string str, int maxLength)
      {
         for (int index = 0; index < str.Length; index += maxLength)
         {
            yield return str.Substring(index, Math.Min(maxLength, str.Length - index));
         }
      }

      /// <summary>
      /// Finds the first element equal to item and swaps it with the element at targetIndex, so [a,
      /// b, c, d] with item d and targetIndex 1 gives [a, d, c, b]. It throws if targetIndex is
      /// outside the sequence or item is absent. The source is enumerated twice, once for Count and
      /// once for ToArray.
      /// </summary>
      public static IEnumerable<T> Swap<T>(this IEnumerable<T> source, T item, int targetIndex)
      {
         if (source == null)
         {
            throw new ArgumentNullException(nameof(source));
         }

         // ReSharper disable once PossibleMultipleEnumeration
         if (targetIndex < 0 || targetIndex >= source.Count())
         {
            throw new ArgumentOutOfRangeException(nameof(targetIndex));
         }

         // ReSharper disable once PossibleMultipleEnumeration
         T[] array = source.ToArray();
         int sourceIndex = Array.FindIndex(array, i => i.Equals(item));
         if (sourceIndex < 0)
         {
            throw new KeyNotFoundException(item.ToString());
         }
         if (sourceIndex == targetIndex)
         {
            return array;
         }

         return Swap(array, sourceIndex, targetIndex);
      }

      /// <summary>
      /// Swaps the two positions in place on the given array and returns that same array.
      /// </summary>
      private static IEnumerable<T> Swap<T>(T[] array, int sourceIndex, int targetIndex)
      {
         if (sourceIndex < 0 || sourceIndex >= array.Length)
         {
            throw new ArgumentOutOfRangeException(nameof(sourceIndex));
         }

         if (targetIndex < 0 || targetIndex >= array.Length)
         {
            throw new ArgumentOutOfRangeException(nameof(targetIndex));
         }

         T temporary = array[targetIndex];
         array[targetIndex] = array[sourceIndex];
         array[sourceIndex] = temporary;

         return array;
      }
   }
}
