// Stands in for EFCache's CachingCommand: a query's rows are served from the cache when present,
// otherwise read from the store and stored; a write invalidates the entity sets it touched.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace EFCache
{
    /// <summary>
    /// No async members are overridden here, so DbCommand's base ExecuteReaderAsync,
    /// ExecuteScalarAsync and ExecuteNonQueryAsync run the synchronous methods below; EFCache's
    /// CachingCommand has its own async overrides.
    /// </summary>
    internal class CachingCommand : DbCommand
    {
        private readonly DbCommand command;
        private readonly CommandTreeFacts commandTreeFacts;
        private readonly CacheTransactionHandler cacheTransactionHandler;
        private readonly CachingPolicy cachingPolicy;

        public CachingCommand(DbCommand command, CommandTreeFacts commandTreeFacts, CacheTransactionHandler cacheTransactionHandler, CachingPolicy cachingPolicy)
        {
            this.command = command;
            this.commandTreeFacts = commandTreeFacts;
            this.cacheTransactionHandler = cacheTransactionHandler;
            this.cachingPolicy = cachingPolicy;
        }

        public override string CommandText { get => command.CommandText; set => command.CommandText = value; }
        public override int CommandTimeout { get => command.CommandTimeout; set => command.CommandTimeout = value; }
        public override CommandType CommandType { get => command.CommandType; set => command.CommandType = value; }
        public override bool DesignTimeVisible { get => command.DesignTimeVisible; set => command.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => command.UpdatedRowSource; set => command.UpdatedRowSource = value; }
        protected override DbConnection DbConnection { get => command.Connection; set => command.Connection = value; }
        protected override DbParameterCollection DbParameterCollection => command.Parameters;
        protected override DbTransaction DbTransaction { get => command.Transaction; set => command.Transaction = value; }

        public override void Cancel() => command.Cancel();
        public override void Prepare() => command.Prepare();
        protected override DbParameter CreateDbParameter() => command.CreateParameter();

        public override int ExecuteNonQuery()
        {
            var recordsAffected = command.ExecuteNonQuery();
            InvalidateSetsForWrite();
            return recordsAffected;
        }

        public override object ExecuteScalar()
        {
            if (!IsCacheable())
            {
                var result = command.ExecuteScalar();
                InvalidateSetsForWrite();
                return result;
            }

            var key = CreateKey();
            if (cacheTransactionHandler.GetItem(Transaction, key, out var value))
            {
                return value;
            }

            value = command.ExecuteScalar();
            PutItem(key, value, 1);
            return value;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            if (!IsCacheable())
            {
                var reader = command.ExecuteReader(behavior);
                InvalidateSetsForWrite();
                return reader;
            }

            var key = CreateKey();
            if (cacheTransactionHandler.GetItem(Transaction, key, out var value))
            {
                return new CachingReader((CachedResults)value);
            }

            CachedResults results;
            using (var reader = command.ExecuteReader(behavior))
            {
                results = CachedResults.Read(reader);
            }

            PutItem(key, results, results.Rows.Count);
            return new CachingReader(results);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                command.Dispose();
            }

            base.Dispose(disposing);
        }

        private bool IsCacheable()
        {
            return commandTreeFacts.IsQuery
                && !commandTreeFacts.UsesNonDeterministicFunctions
                && cachingPolicy.CanBeCached(commandTreeFacts.AffectedEntitySets, CommandText,
                    Parameters.Cast<DbParameter>().Select(p => new KeyValuePair<string, object>(p.ParameterName, p.Value)));
        }

        private void PutItem(string key, object value, int rowCount)
        {
            cachingPolicy.GetCacheableRows(commandTreeFacts.AffectedEntitySets, out var minCacheableRows, out var maxCacheableRows);
            if (rowCount < minCacheableRows || rowCount > maxCacheableRows)
            {
                return;
            }

            cachingPolicy.GetExpirationTimeout(commandTreeFacts.AffectedEntitySets, out var slidingExpiration, out var absoluteExpiration);
            cacheTransactionHandler.PutItem(Transaction, key, value, commandTreeFacts.AffectedEntitySets.Select(x => x.Name), slidingExpiration, absoluteExpiration);
        }

        private void InvalidateSetsForWrite()
        {
            if (!commandTreeFacts.IsQuery && commandTreeFacts.AffectedEntitySets.Count > 0)
            {
                cacheTransactionHandler.InvalidateSets(Transaction, commandTreeFacts.AffectedEntitySets.Select(x => x.Name));
            }
        }

        /// <summary>The key names the database (the connection string), the SQL and every parameter value.</summary>
        private string CreateKey()
        {
            var parameters = Parameters.Cast<DbParameter>().Select(p => p.ParameterName + "=" + FormatValue(p.Value));
            return string.Join("_", new[] { Connection?.ConnectionString, CommandText }.Concat(parameters));
        }

        private static string FormatValue(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return "null";
                case byte[] bytes:
                    return Convert.ToBase64String(bytes);
                case DateTime dateTime:
                    return dateTime.ToString("o", CultureInfo.InvariantCulture);
                case DateTimeOffset dateTimeOffset:
                    return dateTimeOffset.ToString("o", CultureInfo.InvariantCulture);
                default:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
