// Stands in for Microsoft Enterprise Library 5 Common (Microsoft.Practices.EnterpriseLibrary.Common.Utility).
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Utility
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on each item in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (T item in sequence)
            {
                action(item);
            }
        }
    }
}
