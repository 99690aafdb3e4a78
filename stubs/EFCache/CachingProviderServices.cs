// Stands in for EFCache's CachingProviderServices: wraps the provider services of the store so
// every command built from a command tree goes through the cache (reads) or invalidates it
// (inserts, updates, deletes).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;

namespace EFCache
{
    public class CachingProviderServices : DbProviderServices
    {
        private readonly DbProviderServices providerServices;
        private readonly CacheTransactionHandler cacheTransactionHandler;
        private readonly CachingPolicy cachingPolicy;

        public CachingProviderServices(DbProviderServices providerServices, CacheTransactionHandler cacheTransactionHandler, CachingPolicy cachingPolicy = null)
        {
            this.providerServices = providerServices;
            this.cacheTransactionHandler = cacheTransactionHandler;
            this.cachingPolicy = cachingPolicy ?? new CachingPolicy();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return new CachingCommandDefinition(
                providerServices.CreateCommandDefinition(providerManifest, commandTree),
                new CommandTreeFacts(commandTree),
                cacheTransactionHandler,
                cachingPolicy);
        }

        public override DbCommandDefinition CreateCommandDefinition(DbCommand prototype) => providerServices.CreateCommandDefinition(prototype);
        protected override string GetDbProviderManifestToken(DbConnection connection) => providerServices.GetProviderManifestToken(connection);
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) => providerServices.GetProviderManifest(manifestToken);
        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value) => providerServices.SetParameterValue(parameter, parameterType, value);
        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection) => providerServices.CreateDatabaseScript(providerManifestToken, storeItemCollection);
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) => providerServices.CreateDatabase(connection, commandTimeout, storeItemCollection);
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) => providerServices.DatabaseExists(connection, commandTimeout, storeItemCollection);
        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection) => providerServices.DeleteDatabase(connection, commandTimeout, storeItemCollection);
        public override void RegisterInfoMessageHandler(DbConnection connection, Action<string> handler) => providerServices.RegisterInfoMessageHandler(connection, handler);
        public override object GetService(Type type, object key) => providerServices.GetService(type, key);
        public override IEnumerable<object> GetServices(Type type, object key) => providerServices.GetServices(type, key);
    }

    internal class CachingCommandDefinition : DbCommandDefinition
    {
        private readonly DbCommandDefinition commandDefinition;
        private readonly CommandTreeFacts commandTreeFacts;
        private readonly CacheTransactionHandler cacheTransactionHandler;
        private readonly CachingPolicy cachingPolicy;

        public CachingCommandDefinition(DbCommandDefinition commandDefinition, CommandTreeFacts commandTreeFacts, CacheTransactionHandler cacheTransactionHandler, CachingPolicy cachingPolicy)
        {
            this.commandDefinition = commandDefinition;
            this.commandTreeFacts = commandTreeFacts;
            this.cacheTransactionHandler = cacheTransactionHandler;
            this.cachingPolicy = cachingPolicy;
        }

        public override DbCommand CreateCommand()
        {
            return new CachingCommand(commandDefinition.CreateCommand(), commandTreeFacts, cacheTransactionHandler, cachingPolicy);
        }
    }

    /// <summary>What a command tree reads or writes: its entity sets, whether it is a query, and
    /// whether its result can change without a write (functions like CurrentDateTime).</summary>
    internal class CommandTreeFacts : BasicCommandTreeVisitor
    {
        /// <summary>
        /// Only the four Edm functions are listed here, so store functions such as
        /// SqlServer.GETDATE or SqlServer.NEWID leave UsesNonDeterministicFunctions false and their
        /// queries stay cacheable. EFCache's list also names those SQL Server functions.
        /// </summary>
        private static readonly HashSet<string> NonDeterministicFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Edm.CurrentDateTime", "Edm.CurrentUtcDateTime", "Edm.CurrentDateTimeOffset", "Edm.NewGuid",
        };

        private readonly List<EntitySetBase> affectedEntitySets = new List<EntitySetBase>();

        public CommandTreeFacts(DbCommandTree commandTree)
        {
            IsQuery = commandTree is DbQueryCommandTree;
            if (commandTree is DbQueryCommandTree || commandTree is DbModificationCommandTree)
            {
                VisitCommandTree(commandTree);
            }

            AffectedEntitySets = affectedEntitySets.AsReadOnly();
        }

        public ReadOnlyCollection<EntitySetBase> AffectedEntitySets { get; }

        public bool IsQuery { get; }

        public bool UsesNonDeterministicFunctions { get; private set; }

        public override void Visit(DbScanExpression expression)
        {
            base.Visit(expression);
            if (!affectedEntitySets.Contains(expression.Target))
            {
                affectedEntitySets.Add(expression.Target);
            }
        }

        public override void Visit(DbFunctionExpression expression)
        {
            base.Visit(expression);
            UsesNonDeterministicFunctions |= NonDeterministicFunctions.Contains(expression.Function.FullName);
        }
    }
}
