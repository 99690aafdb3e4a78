/*
 * Observable collection that ignores inserts of items already present and clears by removing each
 * item singly, so change handlers receive every removed item.
 */
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using ManagementServer.DataEntities;
using System.Data.Objects;

namespace ManagementServer.DataEntities
{
    public class FixupCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            // Iterates over a copy, since Remove changes this collection during the loop.
            new List<T>(this).ForEach(t => Remove(t));
        }
        protected override void InsertItem(int index, T item)
        {
            if (Contains(item))
            {
                return;
            }
            base.InsertItem(index, item);
        }
    }
}
