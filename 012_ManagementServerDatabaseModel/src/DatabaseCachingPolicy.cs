/*
 * Decides which Entity Framework query results EFCache keeps. A query is cached only if every
 * entity set it touches is in the "CodeFirstDatabase" container and not on that container's
 * exclude list. Cached results have no row limit and no time-based expiry, so entries leave only
 * through invalidation or DatabaseConfiguration.ClearCache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using EFCache;

namespace ManagementServer.Database.Model
{
    class DatabaseCachingPolicy : CachingPolicy
    {
        /// <summary>
        /// Keyed by entity-container name, then by entity-set name. Both lookups use ordinal,
        /// case-sensitive string matching.
        /// </summary>
        private static readonly Dictionary<string, List<string>> ExcludeList = new Dictionary<string, List<string>>
        {
            {
                "CodeFirstDatabase", new List<string>
                {
                    "agent",
                    "AgentAmazonS3CompatibleDevice",
                    "agent_network_devices",
                    "agent_policy_device",
                    "agent_policy_schedule",
                    "agent_policy_selections",
                    "agent_policy_settings",
                    "job_log",
                    "storage_server"
                }
            }
        };

        /// <summary>
        /// A query that joins "user" with "job_log" is not cached, because one excluded set is
        /// enough. Any set from a container that is not a key here also blocks caching. With no
        /// affected sets at all, All returns true and the query is cached.
        /// </summary>
        protected override bool CanBeCached(ReadOnlyCollection<EntitySetBase> affectedEntitySets, string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            return affectedEntitySets.All(x => 
                ExcludeList.ContainsKey(x.EntityContainer.Name) && 
                !ExcludeList[x.EntityContainer.Name].Contains(x.Name));
        }

        protected override void GetCacheableRows(ReadOnlyCollection<EntitySetBase> affectedEntitySets, out int minCacheableRows, out int maxCacheableRows)
        {
            // Any result size, including zero rows, is cached.
            minCacheableRows = 0;
            maxCacheableRows = int.MaxValue;
        }

        protected override void GetExpirationTimeout(ReadOnlyCollection<EntitySetBase> affectedEntitySets, out TimeSpan slidingExpiration, out DateTimeOffset absoluteExpiration)
        {
            // Maximum sliding and absolute expiry mean entries never expire by time.
            slidingExpiration = TimeSpan.MaxValue;
            absoluteExpiration = DateTimeOffset.MaxValue;
        }
    }
}
