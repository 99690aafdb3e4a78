/*
 * Sets up Entity Framework 6 for both SQL Server and SQLite, converts date-times to UTC through a
 * command interceptor, and adds EFCache result caching. Every context built under this
 * configuration shares the static Cache. The transaction handler and DatabaseCachingPolicy are
 * wired into the caching provider services once the configuration has loaded. The static
 * ClearCache overloads empty the cache entirely or invalidate single entity sets.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.SqlServer;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using EFCache;

namespace ManagementServer.Database.Model
{
    public class DatabaseConfiguration : DbConfiguration
    {
        /// <summary>
        /// Static, so every context in the process reads and invalidates one shared cache.
        /// </summary>
        public static InMemoryCache Cache { get; } = new InMemoryCache();

        public DatabaseConfiguration()
        {
            SetDefaultConnectionFactory(new SqlConnectionFactory());
            SetProviderServices("system.data.sqlclient", SqlProviderServices.Instance);
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderFactoryResolver(new ProviderFactoryResolver());
            SetProviderServices("System.Data.SQLite", (System.Data.Entity.Core.Common.DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(System.Data.Entity.Core.Common.DbProviderServices)));
            AddInterceptor(new UtcDateTimeConvertingDbCommandInterceptor());

            // The same handler instance is registered as an interceptor and passed to the caching
            // services, so both work against the one Cache.
            var transactionHandler = new CacheTransactionHandler(Cache);
            AddInterceptor(transactionHandler);

            var cachingPolicy = new DatabaseCachingPolicy();

            // Loaded runs after all services are registered. ReplaceService then wraps whichever
            // DbProviderServices was resolved (SQL Server or SQLite) with the caching layer.
            Loaded += (sender, args) =>
            {
                args.ReplaceService<System.Data.Entity.Core.Common.DbProviderServices>(
                    (services, obj) => new CachingProviderServices(services, transactionHandler, cachingPolicy));
            };
        }

        public static void ClearCache()
        {
            // Policy entries never expire by time, so this call and InvalidateSets are what remove
            // cached results.
            Cache.Purge(true);
        }

        public static void ClearCache<T>() where T : class
        {
            // ClearCache<agent>() invalidates the set named "agent". It only matches when the
            // entity set is named exactly after the class.
            ClearCache(typeof(T).Name);
        }

        public static void ClearCache(string cacheKey)
        {
            // Drops cached results of every query that touched the named entity set.
            Cache.InvalidateSets(new[] { cacheKey });
        }

        /// <summary>
        /// Under Mono, DbProviderFactories finds no factory for a SQLiteConnection, so that one is
        /// named here; every other connection is resolved as before.
        /// </summary>
        private class ProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                // Returns SQLiteFactory.Instance for a SQLiteConnection and defers to
                // DbProviderFactories for any other connection type.
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
