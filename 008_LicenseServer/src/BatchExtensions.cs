using System;
using System.Collections.Generic;

internal static class BatchExtensions
{
    internal static IEnumerable<TItem[]> Batch<TItem>( IEnumerable<TItem> source, int batchSize )
    {
        // These checks sit in an iterator, so they throw on the first MoveNext, not at the call.
        if ( source == null )
            throw new ArgumentNullException( ResourceStrings.cyf( -513779903 ) );
        if ( batchSize <= 0 )
            throw new ArgumentOutOfRangeException( ResourceStrings.cyf( -513779937 ) );
        int count = 0;
        TItem[] batch = new TItem[batchSize];
        foreach ( TItem item in source )
        {
            batch[count++] = item;
            if ( count == batchSize )
            {
                yield return batch;
                count = 0;
                // A fresh array for each batch lets callers keep arrays that have already been
                // yielded.
                batch = new TItem[batchSize];
            }
        }
        // The final partial batch is trimmed to the items it holds. For 7 items in batches of 3,
        // it holds only the last item.
        if ( count != 0 )
        {
            Array.Resize( ref batch, count );
            yield return batch;
        }
    }
}
