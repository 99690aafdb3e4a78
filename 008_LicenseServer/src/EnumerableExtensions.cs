/*
 * Provides two lazy sequence helpers: cutting a string into fixed-length pieces and pairing two
 * sequences element by element.
 */
using System;
using System.Collections.Generic;

internal static class EnumerableExtensions
{
    internal static IEnumerable<string> SplitIntoChunks( string text, int chunkLength )
    {
        for ( int position = 0; position < text.Length; position += chunkLength )
            yield return text.Substring( position, System.Math.Min( chunkLength, text.Length - position ) );
    }

    internal static IEnumerable<TResult> Zip<TFirst, TSecond, TResult>( IEnumerable<TFirst> first,
      IEnumerable<TSecond> second, Func<TFirst, TSecond, TResult> selector )
    {
        using ( IEnumerator<TFirst> firstEnumerator = first.GetEnumerator() )
        using ( IEnumerator<TSecond> secondEnumerator = second.GetEnumerator() )
        {
            // Stops as soon as either sequence ends, so the result is as long as the shorter
            // input; both enumerators are disposed even if the caller stops early.
            while ( firstEnumerator.MoveNext() && secondEnumerator.MoveNext() )
                yield return selector( firstEnumerator.Current, secondEnumerator.Current );
        }
    }
}
