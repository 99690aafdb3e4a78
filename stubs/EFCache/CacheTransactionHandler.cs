// Stands in for EFCache's CacheTransactionHandler: inside a transaction the cache is neither read
// nor filled, and the entity sets written there are invalidated when the transaction commits.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;

namespace EFCache
{
    public class CacheTransactionHandler : IDbTransactionInterceptor
    {
        private readonly ConcurrentDictionary<DbTransaction, HashSet<string>> affectedSetsInTransaction = new ConcurrentDictionary<DbTransaction, HashSet<string>>();
        private readonly InMemoryCache cache;

        /// <summary>
        /// This stub's handler takes the InMemoryCache class itself, where EFCache's
        /// CacheTransactionHandler takes any ICache.
        /// </summary>
        public CacheTransactionHandler(InMemoryCache cache)
        {
            this.cache = cache;
        }

        public bool GetItem(DbTransaction transaction, string key, out object value)
        {
            if (transaction == null)
            {
                return cache.GetItem(key, out value);
            }

            value = null;
            return false;
        }

        public void PutItem(DbTransaction transaction, string key, object value, IEnumerable<string> dependentEntitySets, TimeSpan slidingExpiration, DateTimeOffset absoluteExpiration)
        {
            if (transaction == null)
            {
                cache.PutItem(key, value, dependentEntitySets, slidingExpiration, absoluteExpiration);
            }
        }

        public void InvalidateSets(DbTransaction transaction, IEnumerable<string> entitySets)
        {
            if (transaction == null)
            {
                cache.InvalidateSets(entitySets);
                return;
            }

            var sets = affectedSetsInTransaction.GetOrAdd(transaction, _ => new HashSet<string>());
            lock (sets)
            {
                sets.UnionWith(entitySets);
            }
        }

        public void Committed(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext)
        {
            if (interceptionContext.Exception == null && affectedSetsInTransaction.TryRemove(transaction, out var sets))
            {
                cache.InvalidateSets(sets);
            }
        }

        public void RolledBack(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext)
        {
            affectedSetsInTransaction.TryRemove(transaction, out _);
        }

        public void Disposed(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext)
        {
            affectedSetsInTransaction.TryRemove(transaction, out _);
        }

        public void ConnectionGetting(DbTransaction transaction, DbTransactionInterceptionContext<DbConnection> interceptionContext) { }
        public void ConnectionGot(DbTransaction transaction, DbTransactionInterceptionContext<DbConnection> interceptionContext) { }
        public void IsolationLevelGetting(DbTransaction transaction, DbTransactionInterceptionContext<IsolationLevel> interceptionContext) { }
        public void IsolationLevelGot(DbTransaction transaction, DbTransactionInterceptionContext<IsolationLevel> interceptionContext) { }
        public void Committing(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) { }
        public void Disposing(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) { }
        public void RollingBack(DbTransaction transaction, DbTransactionInterceptionContext interceptionContext) { }
    }
}
