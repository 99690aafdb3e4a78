/*
 * Runs a whole-database migration and supplies the connection, adapter, routine-listing and
 * logging helpers it relies on. Migrate logs its options and builds a source helper. It may then
 * stop early for the delete, connection-check, existence-check, script-only or SQL-only modes.
 * Otherwise it reads the source schema, inspects the destination and creates a temporary database
 * named from the destination. It locks the databases and hands the source, schema, temporary and
 * destination helpers to MigrateInternal. Logging, retry and dialog settings are copied from this
 * instance onto each helper it creates, and a finally block closes connections, unlocks the
 * destination and drops the temporary database.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using Microsoft.Extensions.Logging;
using System.Data.SQLite;
using System.Diagnostics.CodeAnalysis;

namespace OleDbHelper
{
    public partial class OleDbHelper : MarshalByRefObject
    {
        /// <summary>
        /// Writes one information log entry per reported MySQL error, with its level, message and
        /// code on separate lines; nothing is written when no logger is set.
        /// </summary>
        private void OnInfoMessageMySql(object sender, MySqlInfoMessageEventArgs e)
        {
            foreach (MySqlError error in e.errors)
            {
                logger?.LogInformation("MySqlError Level: " + error.Level.ToString(CultureInfo.InvariantCulture) + Environment.NewLine
                    + "MySqlError Message: " + error.Message + Environment.NewLine
                    + "MySqlError Code: " + error.Code.ToString());
            }
        }

        /// <summary>
        /// Maps a provider key, compared after lower-casing, to a concrete connection type. The SQL
        /// Server keys get SqlConnection, the four OLE DB provider names share OleDbConnection, and
        /// MySQL and SQLite get their own classes. For example "SQLite" lowers to "sqlite" and
        /// yields a SQLiteConnection. Any other key throws OleDbHelperException. The connection is
        /// only constructed here, not opened.
        /// </summary>
        private IDbConnection CreateConnectionInternal(string provider, string connectionString)
        {
            IDbConnection connection;
            switch (provider.ToLower())
            {
                case "mssql":
                case "microsoft.data.sqlclient":
                    connection = new SqlConnection(connectionString);
                    break;
                case "sqloledb":
                case "msoledbsql":
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                    connection = new OleDbConnection(connectionString);
                    break;
                case "mysqlprov":
                    connection = new MySqlConnection(connectionString);
                    break;
                case "sqlite":
                    connection = new SQLiteConnection(connectionString);
                    break;
                default:
                    {
                        throw new OleDbHelperException("Unknown provider: " + Provider);
                    }
            }
            return connection;
        }

        /// <summary>
        /// Picks the adapter overload by connection mode. Without a persistent connection the
        /// adapter is built from OleDbConnectionString; otherwise it is bound to the already-open
        /// PersistentConnection.
        /// </summary>
        private DbDataAdapter CreateDataAdapter(string sql)
        {
            if (!HasPersistentConnection)
            {
                return CreateDataAdapter(sql, OleDbConnectionString);
            }
            return CreateDataAdapter(sql, PersistentConnection);
        }

        /// <summary>
        /// Lists user objects on SQL Server whose type_desc is in routineTypes, returning the
        /// parent table name and the object name under the column named by columnName.
        /// Microsoft-shipped objects, rows tagged with the microsoft_database_tools_support
        /// extended property and children of sysdiagrams are left out, and the rows are ordered by
        /// name. Each type is quoted and comma-joined, so {"VIEW","SQL_STORED_PROCEDURE"} becomes
        /// 'VIEW','SQL_STORED_PROCEDURE'. The connection must be a SqlConnection or the cast throws
        /// InvalidCastException.
        /// </summary>
        private DataTable GetRoutines(IDbConnection connection, IEnumerable<string> routineTypes, string columnName = "ROUTINE_NAME")
        {
            using (var sqlDataAdapter = new SqlDataAdapter(string.Format(CultureInfo.InvariantCulture,
@"select OBJECT_NAME(o.parent_object_id) AS TableName, o.name as {0} " +
@"from     sys.objects             O LEFT OUTER JOIN " +
@"    sys.extended_properties E ON O.object_id = E.major_id " +
@"WHERE     O.name IS NOT NULL " +
@"    AND ISNULL(O.is_ms_shipped, 0) = 0 " +
@"    AND ISNULL(E.name, '') <> 'microsoft_database_tools_support' " +
@"    AND O.type_desc IN ({1}) " +
@"    AND ((OBJECT_NAME(o.parent_object_id) is null) " +
@"         OR (OBJECT_NAME(o.parent_object_id) <> 'sysdiagrams')) " +
@"ORDER BY O.name",
                columnName,
                string.Join(",", routineTypes.Select(x => string.Format(CultureInfo.InvariantCulture, "'{0}'", x)).ToArray())),
                (SqlConnection)connection))
            {
                // A command timeout of zero means no limit, so a large catalog query is not cut
                // off by the default timeout.
                sqlDataAdapter.SelectCommand.CommandTimeout = 0;
                DataTable dataTable = new DataTable();
                // Fill opens a closed connection and closes it again afterwards, but leaves an
                // already-open connection open.
                sqlDataAdapter.Fill(dataTable);
                return dataTable;
            }
        }

        /// <summary>
        /// Logs an info message.
        /// </summary>
        /// <param name="message">Informational message.</param>
        public void LogInfo(string message)
        {
            // Info messages, including the LogMessage event, are dropped entirely unless
            // DetailedLogging is on. The error, connection and schema methods below raise and log
            // unconditionally.
            if (DetailedLogging)
            {
                OnLogMessage(message);
                logger?.LogInformation(message);
            }
        }

        /// <summary>
        /// Logs an error message.
        /// </summary>
        /// <param name="message">Error message.</param>
        public void LogError(string message)
        {
            OnLogMessage(message);
            logger?.LogError(message);
        }

        /// <summary>
        /// Logs a connection message.
        /// </summary>
        /// <param name="message">Connection message.</param>
        public void LogConnection(string message)
        {
            OnLogMessage(message);
            // The second argument is passed to LogInformation as a message-template argument, not
            // as a category.
            logger?.LogInformation(message, "Connection");
        }

        /// <summary>
        /// Logs a schema message.
        /// </summary>
        /// <param name="message">Schema message.</param>
        public void LogSchema(string message)
        {
            OnLogMessage(message);
            logger?.LogInformation(message, "Schema");
        }

        /// <summary>
        /// Handles the LogMessage event.
        /// </summary>
        /// <param name="message">LogMessage event message.</param>
        private void OnLogMessage(string message)
        {
            // Wraps the text in MessageEventArgs and forwards it to the overload taking event
            // arguments, so every Log method reaches subscribers through one path.
            OnLogMessage(new MessageEventArgs(message));
        }

        /// <summary>
        /// Migrates the schema and data from the source database to the destination database.
        /// </summary>
        /// <param name="options">Migrate options.</param>
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Best effort to close connections.")]
        public int Migrate(MigrateOptions options)
        {
            // The start time and runtime version go through LogInfo, so they appear only when
            // DetailedLogging is on.
            LogInfo(DateTime.Now.ToString(CultureInfo.InvariantCulture));
            LogInfo(string.Format(CultureInfo.InvariantCulture, "Activated in runtime {0}", System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion()));
            // Collects the options for a single diagnostic dump. Passwords are replaced by a fixed
            // mask, or by null when empty, so their text is never written to the log.
            Dictionary<string, object> propertyNameValues = new Dictionary<string, object>
            {
                { "Source Database Connection String", options.SourceDatabaseConnectionString },
                { "Destination Database Connection String", options.DestinationDatabaseConnectionString },
                { "Database Update Assembly", options.DatabaseUpdateAssembly },
                { "Database Constraints Creation Script", options.DatabaseConstraintsCreationScript },
                { "Database Default Data Script", options.DatabaseDefaultDataScript },
                { "Database Stored Procedure Script Files", options.DatabaseStoredProcedureFiles },
                { "Database Index Script Files", options.DatabaseIndexFiles },
                { "SQL Script", options.SqlScript },
                { "SQL Script Output File", options.SqlScriptOutputFile },
                { "Execute Sql", options.ExecuteSql },
                { "Execute Sql Output File", options.ExecuteSqlOutputFile },
                { "ServiceUserName", options.ServiceUserName },
                { "SourceImpersonateUserDomain", options.SourceImpersonateUserDomain },
                { "SourceImpersonateUserName", options.SourceImpersonateUserName },
                { "SourceImpersonateUserPassword", string.IsNullOrEmpty(options.SourceImpersonateUserPassword) ? null : "********" },
                { "DestinationImpersonateUserDomain", options.DestinationImpersonateUserDomain },
                { "DestinationImpersonateUserName", options.DestinationImpersonateUserName },
                { "DestinationImpersonateUserPassword", string.IsNullOrEmpty(options.DestinationImpersonateUserPassword) ? null : "********" },
                { "GrantPermission", options.GrantPermission },
                { "GrantPermissionUserDomain", options.GrantPermissionUserDomain },
                { "GrantPermissionUserName", options.GrantPermissionUserName },
                { "Delete Destination Rows Before Insert", options.DeleteDestinationRowsBeforeInsert },
                { "Use Creation Script", options.UseCreationScript },
                { "Verify Connection Only", options.VerifyConnectionOnly },
                { "Verify Database Exists Only", options.VerifyDatabaseExistsOnly },
                { "Invoke Before Update Method Only", options.InvokeBeforeUpdateMethodOnly },
                { "Run SQL Script Only", options.RunSqlScriptOnly },
                { "Delete Database", options.DeleteDatabase },
                { "Execute Sql Only", options.ExecuteSqlOnly },
                { "Maximum Rows Per Read", options.MaxRowsPerRead },
                { "AutoShrink", options.AutoShrink },
                { "AutoClose", options.AutoClose },
                { "DetailedLogging", DetailedLogging },
                { "GrantPermissionsOnDatabaseFiles", options.GrantPermissionsOnDatabaseFiles },
                { "BackupDatabase", options.BackupDatabase },
                { "DatabaseCollation", options.DatabaseCollation },
                { "DisplayRetryDialogs", DisplayRetryDialogs }
            };
            // Creation script files are added only when the array is set, joined with a comma and
            // a space, e.g. a.sql, b.sql.
            if (options.DatabaseCreationScriptFiles != null)
            {
                propertyNameValues.Add("Database Creation Script", string.Join(", ", options.DatabaseCreationScriptFiles));
            }
            foreach (KeyValuePair<string, object> keyValuePair in propertyNameValues)
            {
                // Null values and values whose ToString is empty are skipped, so unset strings
                // produce no line, while booleans always print as True or False.
                if (keyValuePair.Value != null && keyValuePair.Value.ToString() != string.Empty)
                {
                    LogInfo(keyValuePair.Key + ": " + keyValuePair.Value?.ToString());
                }
            }
            // Declared outside the try so the finally block can clean up whatever was created
            // before a failure. The two flags tell cleanup which helpers hold a connection to
            // close and which database to unlock.
            OleDbHelper source = null;
            OleDbHelper destination = null;
            OleDbHelper sworn = null;
            bool sourceDatabaseExists = false;
            bool destinationDatabaseExists = false;
            DataSet dataSet = null;
            try
            {
                // The source helper copies logging and retry settings from this instance. Where
                // the destination passes GrantPermissionsOnDatabaseFiles and ServiceUserName, the
                // source passes false and null.
                source = new OleDbHelper(options.SourceDatabaseConnectionString, false, null, options.SourceImpersonateUserDomain, options.SourceImpersonateUserName, options.SourceImpersonateUserPassword, logger)
                {
                    DetailedLogging = DetailedLogging,
                    DisplayRetryDialogs = DisplayRetryDialogs,
                    SetRetryDialogOwnerByProcessName = SetRetryDialogOwnerByProcessName,
                    RetryDialogOwnerProcessName = RetryDialogOwnerProcessName,
                    NumberOfRetries = NumberOfRetries,
                    WaitRetriesInSeconds = WaitRetriesInSeconds
                };
                // Mode flags are tested in a fixed order and the first match returns.
                // DeleteDatabase wins over VerifyConnectionOnly, and both are checked before the
                // source's existence is tested.
                if (options.DeleteDatabase)
                {
                    source.DeleteDatabase();
                    return 0;
                }
                else if (options.VerifyConnectionOnly)
                {
                    // Exit code 0 means the check succeeded and 1 means it failed.
                    return source.CanConnect() ? 0 : 1;
                }
                LogAndDisplayMessage("Checking if source database exists...");
                LogInfo(string.Format(CultureInfo.InvariantCulture, "Source Database: {0} {1}", source.ServerAddress, source.DatabaseName));
                sourceDatabaseExists = source.DatabaseExists();
                if (options.VerifyDatabaseExistsOnly)
                {
                    LogInfo("Verified if database exists.");
                    return sourceDatabaseExists ? 0 : 1;
                }
                else if (options.RunSqlScriptOnly)
                {
                    // The script runs without regard to sourceDatabaseExists.
                    source.RunSqlFile(options.SqlScript, options.SqlScriptOutputFile, true);
                    return 0;
                }
                else if (options.ExecuteSqlOnly)
                {
                    // If the source database is missing, no SQL runs, yet the method still returns
                    // 0.
                    if (sourceDatabaseExists)
                    {
                        if (options.ExecuteSqlOutputFile.Length > 0)
                        {
                            // With an output file, the SQL text is written to a temporary file so
                            // that RunSqlFile can execute it and produce the output; the temporary
                            // file is deleted afterwards.
                            string tempFile = Path.GetTempFileName();
                            File.WriteAllText(tempFile, options.ExecuteSql);
                            source.RunSqlFile(tempFile, options.ExecuteSqlOutputFile, true);
                            File.Delete(tempFile);
                        }
                        else
                        {
                            source.ExecuteSql(options.ExecuteSql);
                        }
                    }
                    return 0;
                }
                else if (sourceDatabaseExists)
                {
                    LogInfo("Source database exists.");
                    // A persistent connection is opened before BeforeUpdate and GetSchema, and the
                    // finally block closes it because sourceDatabaseExists is now true.
                    source.EstablishPersistentConnection();
                    // BeforeUpdate runs inside RetryAction, which receives the caption and message
                    // reported if validation fails.
                    RetryAction(
                        () => BeforeUpdate(options.DatabaseUpdateAssembly, options.DatabaseUpdateClassName, source),
                        0,
                        0,
                        "Failed to validate database integrity",
                        "Failed to validate database integrity.  Please fix the following issues in the database and then try again.");
                    if (options.InvokeBeforeUpdateMethodOnly)
                    {
                        return 0;
                    }
                    LogAndDisplayMessage("Retrieving database schema from source database...");
                    // dataSet stays null when the source does not exist, and MigrateInternal then
                    // receives that null.
                    dataSet = source.GetSchema();
                }
                else if (options.InvokeBeforeUpdateMethodOnly)
                {
                    // With no source database there is nothing to validate, so this mode exits
                    // before the destination is touched.
                    return 0;
                }
                // Beyond the shared settings, the destination also receives the file-permission,
                // service user, AutoClose, AutoShrink and Filestream settings.
                destination = new OleDbHelper(options.DestinationDatabaseConnectionString, options.GrantPermissionsOnDatabaseFiles, options.ServiceUserName, options.DestinationImpersonateUserDomain, options.DestinationImpersonateUserName, options.DestinationImpersonateUserPassword, logger)
                {
                    DetailedLogging = DetailedLogging,
                    DisplayRetryDialogs = DisplayRetryDialogs,
                    SetRetryDialogOwnerByProcessName = SetRetryDialogOwnerByProcessName,
                    RetryDialogOwnerProcessName = RetryDialogOwnerProcessName,
                    NumberOfRetries = NumberOfRetries,
                    WaitRetriesInSeconds = WaitRetriesInSeconds,
                    AutoClose = options.AutoClose,
                    AutoShrink = options.AutoShrink,
                    EnableFilestream = EnableFilestream
                };
                LogAndDisplayMessage("Checking if destination database exists...");
                LogInfo(string.Format(CultureInfo.InvariantCulture, "Destination Database: {0} {1}", destination.ServerAddress, destination.DatabaseName));
                destinationDatabaseExists = destination.DatabaseExists();
                if (destinationDatabaseExists)
                {
                    LogInfo("Destination database exists");
                    // When source and destination share a connection, the destination reuses the
                    // source's open connection. The update class may then declare that neither
                    // data nor stored procedures need migrating.
                    if (source.IsSameConnection(destination))
                    {
                        destination.PersistentConnection = source.PersistentConnection;
                        if (CanSkipDataMigration(options.DatabaseUpdateAssembly, options.DatabaseUpdateClassName, source))
                        {
                            LogInfo("Skipping data migration.");
                            if (CanSkipStoredProcedureUpdate(options.DatabaseUpdateAssembly, options.DatabaseUpdateClassName, source))
                            {
                                LogInfo("Skipping stored procedure update.");
                            }
                            else if (string.IsNullOrEmpty(options.DatabaseStoredProcedureFiles) == false)
                            {
                                // Stored procedure files are a semicolon-separated list, so
                                // "a.sql;b.sql" gives two entries; empty segments are kept.
                                var storedProcedureFileList = new List<string>(options.DatabaseStoredProcedureFiles.Split(';'));
                                destination.AddStoredProcedures(storedProcedureFileList);
                            }
                            LogInfo("Calling OnUpdated.");
                            // OnUpdated still runs on this shortcut. The return skips backup,
                            // temporary database creation and locking, while the finally block
                            // still closes connections and unlocks the destination.
                            OnUpdated(options.DatabaseUpdateAssembly, options.DatabaseUpdateClassName, source);
                            return 0;
                        }
                    }
                    // Backup and row deletion apply only to an existing destination, and both
                    // happen before the temporary database is created.
                    if (options.BackupDatabase)
                    {
                        LogAndDisplayMessage("Backing up database...");
                        destination.BackupDatabase(null, false, false, null, null);
                    }
                    if (options.DeleteDestinationRowsBeforeInsert)
                    {
                        LogAndDisplayMessage("Deleting all data in destination database...");
                        destination.RemoveData();
                    }
                }
                else
                {
                    LogInfo("Destination database does not exist");
                }
                LogAndDisplayMessage("Creating temporary destination database...");
                // sworn is the temporary database built from the destination connection string.
                // Its settings are assigned one by one because it comes from the Create factory
                // rather than an object initializer.
                sworn = Create(options.DestinationDatabaseConnectionString, options.GrantPermissionsOnDatabaseFiles, options.ServiceUserName, options.DestinationImpersonateUserDomain, options.DestinationImpersonateUserName, options.DestinationImpersonateUserPassword, logger);
                sworn.DetailedLogging = DetailedLogging;
                sworn.DisplayRetryDialogs = DisplayRetryDialogs;
                sworn.SetRetryDialogOwnerByProcessName = SetRetryDialogOwnerByProcessName;
                sworn.RetryDialogOwnerProcessName = RetryDialogOwnerProcessName;
                sworn.NumberOfRetries = NumberOfRetries;
                sworn.WaitRetriesInSeconds = WaitRetriesInSeconds;
                sworn.EnableFilestream = EnableFilestream;
                // When the connection string names a database, that name is replaced by a unique
                // one from the destination so it cannot collide with the real database.
                if (sworn.DatabaseName != null)
                {
                    sworn.DatabaseName = destination.GetUniqueDatabaseName();
                    // The check uses this instance's Provider. For SQLite the database is a file,
                    // so the path is rebuilt beside the configured file: C:\data\app.sqlite with
                    // unique name tmp1 becomes C:\data\tmp1.sqlite.
                    if (Provider != null && Provider.ToLower() == "sqlite".ToLower())
                    {
                        string directoryName = Path.GetDirectoryName(sworn.serverAddress);
                        if (directoryName == null)
                        {
                            // Path.GetDirectoryName returns null for a root path or null input,
                            // which would leave no folder for the new file.
                            throw new OleDbHelperException("Failed to get directory name");
                        }
                        sworn.ServerAddress = Path.Combine(directoryName, sworn.DatabaseName + ".sqlite");
                    }
                }
                List<DatabaseFile> databaseFiles;
                // When the destination exists, the file layout comes from it, keyed by the
                // temporary name. Otherwise the temporary helper derives its own layout with no
                // base name.
                if (destinationDatabaseExists)
                {
                    databaseFiles = destination.GetUniqueDatabaseFiles(sworn.DatabaseName);
                }
                else
                {
                    databaseFiles = sworn.GetUniqueDatabaseFiles(null);
                }
                LogInfo("Temporary destination database name: " + sworn.DatabaseName);
                sworn.AutoClose = options.AutoClose;
                sworn.AutoShrink = options.AutoShrink;
                sworn.Collation = options.DatabaseCollation;
                // AutoClose, AutoShrink and Collation are assigned just before CreateDatabase, so
                // they are in place when the database is created.
                sworn.CreateDatabase(databaseFiles, false);
                if (destinationDatabaseExists)
                {
                    LogAndDisplayMessage("Locking destination database...");
                    // The destination is locked while its persistent connection is closed. The
                    // connection is reopened afterwards only if ClosePersistentConnection reports
                    // that one had been open.
                    bool hadPersistentConnection = destination.ClosePersistentConnection();
                    destination.LockDatabase();
                    if (hadPersistentConnection)
                    {
                        destination.EstablishPersistentConnection();
                    }
                }
                // A temporary database sharing the destination's connection reuses it and is not
                // locked separately; otherwise it is locked and given its own persistent
                // connection.
                if (sworn.IsSameConnection(destination))
                {
                    sworn.PersistentConnection = destination.PersistentConnection;
                }
                else
                {
                    LogAndDisplayMessage("Locking temporary destination database...");
                    sworn.LockDatabase();
                    sworn.EstablishPersistentConnection();
                }
                // MigrateInternal performs the actual copy; dataSet may be null when the source
                // database was absent.
                MigrateInternal(source, dataSet, sworn, destination, options);
            }
            finally
            {
                // Cleanup is best effort. Any exception here is logged through LogError and
                // swallowed, so it never replaces an exception thrown from the try block.
                try
                {
                    // Each step is guarded by what was set up: the source connection is closed
                    // only if the source existed, and the destination is closed and unlocked only
                    // if it existed.
                    if (sourceDatabaseExists)
                    {
                        source.ClosePersistentConnection();
                    }
                    if (destinationDatabaseExists)
                    {
                        destination.ClosePersistentConnection();
                        destination.UnlockDatabase();
                    }
                    if (sworn != null)
                    {
                        // The temporary database is closed and deleted only when it does not share
                        // the destination's connection; a temporary database sharing that
                        // connection is left in place.
                        if (!sworn.IsSameConnection(destination))
                        {
                            sworn.ClosePersistentConnection();
                            if (options.VerifyConnectionOnly == false && options.VerifyDatabaseExistsOnly == false && options.RunSqlScriptOnly == false && options.ExecuteSqlOnly == false)
                            {
                                sworn.DeleteDatabase();
                            }
                        }
                    }
                    if (dataSet != null)
                    {
                        // Clear empties the schema tables held in the DataSet; the DataSet itself
                        // is not disposed.
                        dataSet.Clear();
                    }
                }
                catch (Exception e)
                {
                    LogError(e.ToString());
                }
            }
            // A full migration returns 0; failures surface as exceptions rather than as a nonzero
            // code.
            return 0;
        }
    }
}
