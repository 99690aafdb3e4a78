// Stands in for EFCache's InMemoryCache: query results kept in process memory, each entry tied to
// the entity sets its query read, so a write to one of those sets drops it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace EFCache
{
    /// <summary>
    /// Unlike EFCache's InMemoryCache, this class implements no ICache interface and has no
    /// InvalidateItem member for dropping a single key.
    /// </summary>
    public class InMemoryCache
    {
        private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
        private readonly Dictionary<string, HashSet<string>> keysByEntitySet = new Dictionary<string, HashSet<string>>();
        private readonly object sync = new object();

        public bool GetItem(string key, out object value)
        {
            lock (sync)
            {
                value = null;
                if (!entries.TryGetValue(key, out var entry))
                {
                    return false;
                }

                var now = DateTimeOffset.Now;
                if (entry.IsExpired(now))
                {
                    entries.Remove(key);
                    return false;
                }

                entry.LastAccess = now;
                value = entry.Value;
                return true;
            }
        }

        public void PutItem(string key, object value, IEnumerable<string> dependentEntitySets, TimeSpan slidingExpiration, DateTimeOffset absoluteExpiration)
        {
            lock (sync)
            {
                entries[key] = new Entry { Value = value, LastAccess = DateTimeOffset.Now, SlidingExpiration = slidingExpiration, AbsoluteExpiration = absoluteExpiration };
                foreach (var entitySet in dependentEntitySets)
                {
                    if (!keysByEntitySet.TryGetValue(entitySet, out var keys))
                    {
                        keysByEntitySet[entitySet] = keys = new HashSet<string>();
                    }

                    keys.Add(key);
                }
            }
        }

        public void InvalidateSets(IEnumerable<string> entitySets)
        {
            lock (sync)
            {
                foreach (var entitySet in entitySets)
                {
                    if (keysByEntitySet.TryGetValue(entitySet, out var keys))
                    {
                        foreach (var key in keys)
                        {
                            entries.Remove(key);
                        }

                        keysByEntitySet.Remove(entitySet);
                    }
                }
            }
        }

        /// <summary>Drops expired entries, or every entry when <paramref name="removeUnexpiredItems"/> is true.</summary>
        public void Purge(bool removeUnexpiredItems)
        {
            lock (sync)
            {
                var now = DateTimeOffset.Now;
                foreach (var key in entries.Where(x => removeUnexpiredItems || x.Value.IsExpired(now)).Select(x => x.Key).ToList())
                {
                    entries.Remove(key);
                }

                if (removeUnexpiredItems)
                {
                    keysByEntitySet.Clear();
                }
            }
        }

        private class Entry
        {
            public object Value;
            public DateTimeOffset LastAccess;
            public TimeSpan SlidingExpiration;
            public DateTimeOffset AbsoluteExpiration;

            public bool IsExpired(DateTimeOffset now)
            {
                return now > AbsoluteExpiration || now - LastAccess > SlidingExpiration;
            }
        }
    }
}
