/*
 * Provider-specific helpers for one database connection: they turn the configured Provider name
 * into SQL text, connection strings and typed parameters, and run maintenance tasks such as
 * dropping a database, clearing rows, creating tables and loading stored procedures. Many methods
 * switch on Provider.ToLower() and throw OleDbHelperException when no case matches. Server-side
 * file work, such as moving data files or granting file permissions, is built as T-SQL from three
 * fragment builders placed around an xp_fileexist or xp_cmdshell call. That text is wrapped by
 * GetSqlAsStoredProcedure and run over the master connection by RunSqlAsStoredProcedure, which
 * executes it, calls the named procedure and then drops it. Progress text goes through LogInfo and
 * LogError and the DisplayMessage and LogMessage events.
 */
using CustomXmlSerializer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;

namespace OleDbHelper
{
    public partial class OleDbHelper : MarshalByRefObject
    {
        #region OleDb Helper Methods

        /// <summary>
        /// Removes all of the data in the database.
        /// </summary>
        public void RemoveData()
        {
            // Each row of each table in GetDataSet() gets its own DELETE statement keyed on the
            // table's first column only. Rows that share a first-column value therefore produce
            // repeated statements, and every one of them matches all such rows. The table name is
            // used as it stands, without brackets.
            foreach (DataTable dataTable in GetDataSet().Tables)
            {
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    var columnName = dataTable.Columns[0].ColumnName;
                    // GetSqlDelimiter is given the full CLR type name of the first column, and
                    // whatever it returns is placed on both sides of the value in the WHERE
                    // clause.
                    var sqlDelimiter = GetSqlDelimiter(dataTable.Columns[0].DataType.FullName);
                    // Single quotes are doubled, so O'Brien becomes O''Brien inside a quoted
                    // literal. A DBNull value turns into an empty string here, so it is compared
                    // as an empty value rather than with IS NULL.
                    var value = dataRow[columnName].ToString().Replace("'", "''");
                    var sql = "DELETE FROM " + dataTable.TableName + " WHERE [" + columnName + "] = " + sqlDelimiter + value + sqlDelimiter;

                    // Each statement runs through ExecuteSql on its own, so the deletes are
                    // separate calls rather than one batch.
                    ExecuteSql(sql);
                }
            }
        }

        /// <summary>
        /// Deletes the database.
        /// </summary>
        public void DeleteDatabase()
        {
            // When DatabaseExists() is false the method returns without doing anything and without
            // raising an error.
            if (DatabaseExists())
            {
                // Both the persistent connection and any other connections to this database are
                // closed before the drop, because the server refuses to drop a database that a
                // session is still using.
                ClosePersistentConnection();
                CloseOpenConnections(DatabaseName);

                var localDatabaseName = DatabaseName;
                string sql;

                // Provider names are matched case-insensitively because the value is lowered
                // first. SQL Server style providers quote the name with brackets, MySQL with
                // backticks.
                switch (Provider.ToLower())
                {
                    case "mssql":
                    case "microsoft.data.sqlclient":
                        sql = "DROP DATABASE [" + localDatabaseName + "]";
                        break;
                    case "microsoft.jet.oledb.4.0":
                    case "sybase.aseoledbprovider":
                    case "sqloledb":
                    case "msoledbsql":
                        sql = "DROP DATABASE [" + localDatabaseName + "]";
                        break;
                    case "mysqlprov":
                        sql = "DROP DATABASE `" + localDatabaseName + "`";
                        break;
                    case "sqlite":
                        // Release all resources
                        System.GC.Collect();
                        // Forcing a collection and waiting for finalizers lets unreferenced SQLite
                        // connection objects release their file handles, so File.Delete on
                        // ServerAddress does not fail with the file in use. This branch returns
                        // early and never reaches the SQL drop below.
                        System.GC.WaitForPendingFinalizers();
                        File.Delete(ServerAddress);
                        return;
                    default:
                        throw new OleDbHelperException("Unknown provider: " + Provider);
                }

                // The DROP statement runs over a fresh master connection, because a database
                // cannot be dropped from a connection that is using it.
                ExecuteSql(CreateMasterConnection(), sql);
            }
        }

        /// <summary>
        /// Adds the stored procedures to the database.
        /// </summary>
        /// <param name="storedProcedureFileList">The list of sql files to run as stored procedures against the database.</param>
        public void AddStoredProcedures( List<string> storedProcedureFileList)
        {
            // Nothing happens when the database is absent. Otherwise every existing stored
            // procedure is removed first, so rerunning the list replaces procedures instead of
            // colliding with them.
            if (DatabaseExists())
            {
                RemoveStoredProcedures();

                foreach (var storedProcedureFile in storedProcedureFileList)
                {
                    // Empty entries in the list are skipped. The files run in list order, and each
                    // one is announced through both the log and the DisplayMessage event before it
                    // runs.
                    if (storedProcedureFile.Length > 0)
                    {
                        LogAndDisplayMessage("Running stored procedures sql script files on destination database: " + storedProcedureFile);

                        RunSqlFile(storedProcedureFile, null, true);
                    }
                }
            }
        }

        /// <summary>
        /// Generates a create table script for a dataset.
        /// </summary>
        /// <param name="ds">The dataset to create the script from.</param>
        /// <returns>A create table script for a dataset.</returns>
        public string GenerateCreateTablesScript(DataSet ds)
        {
            // One script is built per table by GenerateCreateTableScript, each followed by a
            // newline, in DataSet table order. An empty DataSet yields an empty string.
            var builder = new StringBuilder();

            foreach (DataTable table in ds.Tables)
            {
                builder.AppendLine(GenerateCreateTableScript(table));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Creates the passed in tables in the destination database.
        /// </summary>
        /// <param name="ds">The dataset to create the tables in.</param>
        public void CreateTables(DataSet ds)
        {
            // The script for all the tables is sent as a single ExecuteSql call rather than one
            // call per table.
            ExecuteSql(GenerateCreateTablesScript(ds));
        }

        /// <summary>
        /// Gets the escaped file name.
        /// </summary>
        /// <param name="pathName">Name of the path.</param>
        /// <returns>The escaped file name.</returns>
        public string GetEscapedPathName(string pathName)
        {
            // Only MySQL changes the path, because its string literals treat a backslash as an
            // escape character. For example, C:\data\db becomes C:\\data\\db. Every other listed
            // provider gets the path back unchanged.
            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqlite":
                    return pathName;
                case "mysqlprov":
                    return pathName.Replace(@"\", @"\\");
            }
            throw new OleDbHelperException("Unknown provider: " + Provider);
        }

        /// <summary>
        /// Wraps a table name in the provider's identifier quotes unless the name already contains
        /// the opening quote character anywhere, in which case it is returned unchanged. For
        /// example, Orders becomes [Orders], but dbo.[Orders] is left as it is. dbo.Orders becomes
        /// [dbo.Orders], which the server reads as a single identifier.
        /// </summary>
        public string GetEscapedTableName(string tableName)
        {
            switch (Provider.ToLower())
             {
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqlite":
                     if (tableName.IndexOf("[", StringComparison.Ordinal) < 0)
                     {
                         return "[" + tableName + "]";
                     }
                     break;
                case "mysqlprov":
                     if (tableName.IndexOf("`", StringComparison.Ordinal) < 0)
                     {
                         return "`" + tableName + "`";
                     }
                     break;
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
             }
             return tableName;
        }

        /// <summary>
        /// Gets the database path.
        /// </summary>
        /// <returns>The database path.</returns>
        public string GetDatabasePath()
        {
            string sql;
            int fieldIndex = 0;

            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                case "mssql":
                case "microsoft.data.sqlclient":
                    // This query cuts physical_name at its last backslash by reversing the string.
                    // For C:\Data\master.mdf, LEN is 18 and CHARINDEX of '\' in the reversed text
                    // is 11, so LEFT(…, 7) gives C:\Data. It runs on the master connection and
                    // filters on the logical file name 'master'.
                    sql = "SELECT LEFT(physical_name,LEN(physical_name) - CHARINDEX('\\',REVERSE(physical_name))) FROM sys.database_files WHERE name = 'master'";
                    break;
                case "mysqlprov":
                    // SHOW VARIABLES returns the columns Variable_name and Value, so a field index
                    // of 1 reads the data directory path itself.
                    sql = "show variables WHERE Variable_name='datadir'";
                    fieldIndex = 1;
                    break;
                case "sqlite":
                    // SQLite has no server to query. The folder comes straight from the database
                    // file path held in ServerAddress.
                    return Path.GetDirectoryName(ServerAddress);
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            var returnedValue = ExecuteSqlReturnString(CreateMasterConnection(), sql, fieldIndex);

            // A null result from ExecuteSqlReturnString is turned into an exception, so callers
            // receive either a path or a thrown OleDbHelperException.
            if (returnedValue == null)
            {
                throw new OleDbHelperException("Could not get database path.");
            }

            return returnedValue;
        }

        /// <summary>
        /// Called when [display message].
        /// </summary>
        /// <param name="e">The <see cref="MessageEventArgs" /> instance containing the event data.</param>
        protected virtual void OnDisplayMessage(MessageEventArgs e)
        {
            // The null-conditional invoke means raising the event with no subscribers does
            // nothing. Subclasses can override this to intercept messages.
            DisplayMessage?.Invoke(this, e);
        }

        /// <summary>
        /// Called when [log message].
        /// </summary>
        /// <param name="e">The <see cref="MessageEventArgs" /> instance containing the event data.</param>
        protected virtual void OnLogMessage(MessageEventArgs e)
        {
            LogMessage?.Invoke(this, e);
        }

        #endregion
        #region Table Methos

        private static string BuildConnectionString(bool includeProvider, string provider, string serverAddress, string databaseName, string security, string username, string password, bool disableConnectionPooling, bool alwaysIncludeIntegratedSecurity = false, Dictionary<string, string> additionalConnectionOptions = null)
        {
            // Supplies the default key names "provider", "data source", "initial catalog",
            // "integrated security", "user id" and "password" to the keyed overload.
            return BuildConnectionString(includeProvider, "provider", provider, "data source", serverAddress, "initial catalog", databaseName, "integrated security", security, "user id", username, "password", password, disableConnectionPooling, alwaysIncludeIntegratedSecurity, additionalConnectionOptions);
        }

        private static string BuildConnectionString(bool includeProvider, string providerKey, string provider, string serverAddressKey, string serverAddress, string databaseKey, string databaseName, string securityKey, string security, string usernameKey, string username, string passwordKey, string password, bool disableConnectionPooling, bool alwaysIncludeIntegratedSecurity = false, Dictionary<string, string> additionalConnectionOptions = null)
        {
            // Builds key=value pairs joined by semicolons, with a trailing semicolon. For example,
            // with provider sqloledb, server S, database D, empty security, user u, password p and
            // includeProvider false, the result is data source=S;initial catalog=D;user
            // id=u;password=p; because security defaults to "false" and is then left out.
            var connectionOptions = new Dictionary<string, string>();

            if (includeProvider && !string.IsNullOrEmpty(providerKey))
            {
                connectionOptions.Add(providerKey, provider);
            }

            // Dictionary.Add throws ArgumentException if two of the supplied key names are equal,
            // for example if serverAddressKey and databaseKey match, and it throws
            // ArgumentNullException for a null key.
            connectionOptions.Add(serverAddressKey, serverAddress);
            connectionOptions.Add(databaseKey, databaseName);

            // With a null provider, the integrated security, credential and foreign-key entries
            // are all skipped. Only the server, database, pooling and extra options remain.
            if (provider != null)
            {
                // MySQL and SQLite providers never get an integrated security entry. For the other
                // providers, an empty security value defaults to "false" and an empty key defaults
                // to "integrated security".
                if ((provider.ToLower() != "mysqlprov" && provider.ToLower() != "mysql.data.mysqlclient") && (provider.ToLower() != "sqlite" && provider.ToLower() != "system.data.sqlite.ef6"))
                {
                    if (string.IsNullOrEmpty(security))
                    {
                        security = "false";
                    }

                    if (string.IsNullOrEmpty(securityKey))
                    {
                        securityKey = "integrated security";
                    }

                    // The entry is written when security is anything other than "false" in any
                    // casing, or when the caller forces it. A forced write produces integrated
                    // security=false.
                    if (security.ToLower() != "false" || alwaysIncludeIntegratedSecurity)
                    {
                        connectionOptions.Add(securityKey, security);
                    }
                }

                if (provider.ToLower() != "sqlite" && provider.ToLower() != "system.data.sqlite.ef6")
                {
                    // Credentials are added only when both the key name and the value are
                    // non-empty, so a blank password contributes no password entry at all.
                    if (!string.IsNullOrEmpty(usernameKey) && !string.IsNullOrEmpty(username))
                    {
                        connectionOptions.Add(usernameKey, username);
                    }

                    if (!string.IsNullOrEmpty(passwordKey) && !string.IsNullOrEmpty(password))
                    {
                        connectionOptions.Add(passwordKey, password);
                    }
                }

                if (provider.ToLower() == "sqlite" || provider.ToLower() == "system.data.sqlite.ef6")
                {
                    // SQLite connections carry foreign keys=true, so the engine enforces
                    // foreign-key constraints on this connection.
                    connectionOptions.Add("foreign keys", "true");
                }
            }

            if (disableConnectionPooling)
            {
                connectionOptions.Add("Pooling", "False");
            }

            if (additionalConnectionOptions != null)
            {
                foreach (var connectionOption in additionalConnectionOptions)
                {
                    // Extra options never override an entry built above. ContainsKey uses the
                    // dictionary's default case-sensitive comparer, so only an exactly matching
                    // key is skipped, and a key that differs only in case is added alongside the
                    // existing one.
                    if (!connectionOptions.ContainsKey(connectionOption.Key))
                    {
                        connectionOptions.Add(connectionOption.Key, connectionOption.Value);
                    }
                }
            }

            return string.Join(";", connectionOptions.Select(x => x.Key + "=" + x.Value).ToArray()) + ";";
        }

        /// <summary>
        /// Gets the SQL data type for a column.
        /// </summary>
        /// <param name="column">The column to get the SQL data type for.</param>
        /// <returns>The SQL data type, or null if the column type is not supported.</returns>
        static string GetSqlDataType(DataColumn column)
        {
            // Maps a column by its CLR type name. For example, a String with MaxLength 50 becomes
            // nvarchar(50). A MaxLength of -1, the DataColumn default, or 1073741823 becomes TEXT.
            // Byte and Int16 widen to int, and TimeSpan maps to datetime.
            switch (column.DataType.FullName)
            {
                case "System.String":
                case "System.Char":
                    if (column.MaxLength < 0 || column.MaxLength == 1073741823)
                    {
                        return "TEXT";
                    }
                    return "nvarchar(" + column.MaxLength + ")";
                case "System.DateTime":
                case "System.TimeSpan":
                    return "datetime";
                case "System.Int16":
                case "System.Int32":
                case "System.Byte":
                    return "int";
                case "System.Boolean":
                    return "bit";
                case "System.Double":
                    return "float";
                case "System.Decimal":
                    // A bare decimal keeps no fraction on SQL Server; 28 is the largest precision
                    // Jet takes.
                    return "decimal(28,10)";
            }
            // Types not listed, such as Int64, Guid or byte arrays, fall through to null, so
            // callers have to check the result before building a column definition.
            return null;
        }

        #endregion

        /// <summary>
        /// Gets the file exists SQL.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="returnParameterName">Name of the return parameter.</param>
        /// <returns></returns>
        private static string GetFileExistsSql(string filePath, string returnParameterName)
        {
            // The fragments are joined in this order: setup ending in INSERT INTO #Params2, then
            // the EXEC whose result rows that INSERT captures, then the cursor that prints the
            // captured rows, then the configuration restore and return. Single quotes in the path
            // are doubled, and a null path yields ''.
            string[] lines = { GetSpSqlPart1("xp_fileexist"), "EXEC xp_fileexist '" + filePath?.Replace("'", "''") + "', " + returnParameterName + " OUT", GetSpSqlPart2(), GetSpSqlPart3("xp_fileexist") };

            return String.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Gets the folder exists SQL.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <param name="returnParameterName">Name of the return parameter.</param>
        /// <returns></returns>
        private static string GetFolderExistsSql(string folderPath, string returnParameterName)
        {
            // The first EXEC's result set feeds the INSERT INTO #Params2 left open by part 1. A
            // second call captures xp_fileexist's three columns into #temp, and the return
            // parameter is set to 1 only when some row has IsDirectory=1, otherwise 0.
            folderPath = folderPath?.Replace("'", "''");
            string[] lines = {
                GetSpSqlPart1("xp_fileexist"),
                $"EXEC xp_fileexist '{folderPath}', {returnParameterName} OUT",
                "CREATE TABLE #temp (FileExists int, IsDirectory int, ParentDirExists int)",
                $"INSERT INTO #temp EXEC xp_fileexist '{folderPath}'",
                "IF EXISTS(SELECT IsDirectory FROM #temp WHERE IsDirectory=1)",
                $"SELECT {returnParameterName} = 1",
                "ELSE",
                $"SELECT {returnParameterName} = 0",
                "DROP TABLE #temp",
                GetSpSqlPart2(),
                GetSpSqlPart3("xp_fileexist")
            };

            return String.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Gets the command shell SQL.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns></returns>
        private static string GetCmdShellSql(string command)
        {
            // The return code of xp_cmdshell goes into @ReturnCode while its output lines fill
            // #Params2 and are then printed. A code of 1 raises a severity-16 error before part 3
            // restores the configuration and returns @ReturnCode.
            string[] lines = { GetSpSqlPart1("xp_cmdshell"), "EXEC @ReturnCode = xp_cmdshell '" + command?.Replace("'", "''") + "'", GetSpSqlPart2(), "IF @ReturnCode = 1", "BEGIN", "\tRAISERROR('The command failed.', 16, 1)", "END", GetSpSqlPart3("xp_cmdshell") };

            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Gets the stored procedure SQL part1.
        /// </summary>
        /// <param name="storedProcedureName">Name of the stored procedure.</param>
        /// <returns></returns>
        private static string GetSpSqlPart1(string storedProcedureName)
        {
            // Builds the shared prologue. It prints the current and system user names, and returns
            // -1 unless the caller is in the sysadmin role. It records and, if needed, enables
            // 'show advanced options', then enables the named option when sp_configure lists it as
            // off. When the option is not listed, @XP_Enabled stays NULL and part 3 leaves it
            // alone. #Params is emptied between the two sp_configure reads so the full list does
            // not collide with the primary key on name. The text ends with an open INSERT INTO
            // #Params2 that must be followed directly by an EXEC.
            string[] lines =
            {
                "DECLARE @UserName NVARCHAR(30)",
                "SET @UserName = CURRENT_USER",
                "PRINT @UserName",
                "SET @UserName = SYSTEM_USER",
                "PRINT @UserName",
                "-- Verify that user is an admin",
                "IF ISNULL(CAST(IS_SRVROLEMEMBER('SYSADMIN') AS INT), 0) <> 1",
                "BEGIN",
                "       RAISERROR('You are not a member of the sysadmin server role therefore cannot execute this script. Script is aborting.', 16, 1)",
                "       RETURN -1",
                "END",
                "SET NOCOUNT ON",
                "DECLARE @AdvancedOptionsEnabled BIT",
                "DECLARE @XP_Enabled BIT",
                "DECLARE @i INT",
                "IF OBJECT_ID('tempdb..#Params', 'TABLE') IS NOT NULL",
                "       DROP TABLE #Params",
                "CREATE TABLE #Params (",
                "       [name] NVARCHAR(200) COLLATE SQL_Latin1_General_CP1_CI_AS NOT NULL PRIMARY KEY CLUSTERED,",
                "       minimum BIGINT,",
                "     maximum BIGINT,",
                "     config_value BIGINT,",
                "       run_value BIGINT)",
                "INSERT INTO #Params ([name], minimum, maximum, config_value, run_value)",
                "EXEC sp_configure 'show advanced options'",
                "SELECT @AdvancedOptionsEnabled = run_value FROM #Params",
                "DELETE FROM #Params",
                "-- Make sure that advanced options is true.",
                "-- If not, set it to true and the reset it to false later.",
                "IF @AdvancedOptionsEnabled = 0",
                "BEGIN",
                "       EXEC sp_configure 'show advanced options', 1",
                "       RECONFIGURE WITH OVERRIDE",
                "END",
                "INSERT INTO #Params ([name], minimum, maximum, config_value, run_value)",
                "EXEC sp_configure",
                "-- Check that xp_sp is enabled. This is only needed",
                "-- for versions after SQL 2000.",
                "IF EXISTS(SELECT * FROM #Params WHERE [name] = '" + storedProcedureName + "')",
                "BEGIN",
                "       SELECT @XP_Enabled = run_value",
                "       FROM #Params",
                "       WHERE [name] = '" + storedProcedureName + "'",
                "       IF @XP_Enabled = 0",
                "       BEGIN",
                "               EXEC sp_configure '" + storedProcedureName + "', 1",
                "               RECONFIGURE WITH OVERRIDE",
                "       END",
                "END",
                "CREATE TABLE #Params2 ([output] NVARCHAR(500) COLLATE SQL_Latin1_General_CP1_CI_AS)",
                "INSERT INTO #Params2 ([output])"
            };

            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Gets the stored procedure SQL part2.
        /// </summary>
        /// <returns></returns>
        private static string GetSpSqlPart2()
        {
            // Walks #Params2 with a cursor and prints each captured output line, so command output
            // is sent back as informational messages. The cursor is closed and deallocated so the
            // fixed name temp_cursor can be declared again.
            string[] lines =
            {
                "DECLARE @output NVARCHAR(500)",
                "DECLARE temp_cursor CURSOR FOR",
                "SELECT * FROM #Params2",
                "OPEN temp_cursor",
                "-- Perform the first fetch.",
                "FETCH NEXT FROM temp_cursor",
                "INTO @output",
                "-- Check @@FETCH_STATUS to see if there are any more rows to fetch.",
                "WHILE @@FETCH_STATUS = 0",
                "BEGIN",
                "  -- This is executed as long as the previous fetch succeeds.",
                "  PRINT @output",
                "  FETCH NEXT FROM temp_cursor",
                "  INTO @output",
                "END",
                "CLOSE temp_cursor",
                "DEALLOCATE temp_cursor"
            };

            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Gets the stored procedure SQL part3.
        /// </summary>
        /// <param name="storedProcedureName">Name of the stored procedure.</param>
        /// <returns></returns>
        private static string GetSpSqlPart3(string storedProcedureName)
        {
            // Turns off only what part 1 turned on, since both variables are 0 only when part 1
            // found the option disabled. The named option is reset before 'show advanced options',
            // because an advanced option can be changed only while advanced options are still
            // shown.
            string[] lines =
            {
                "-- Restore server configuration to previous state if needed.",
                "IF @XP_Enabled = 0",
                "BEGIN",
                "\t\tEXEC sp_configure '" + storedProcedureName + "', 0",
                "\t\tRECONFIGURE WITH OVERRIDE",
                "END",
                "IF @AdvancedOptionsEnabled = 0",
                "BEGIN",
                "\t\tEXEC sp_configure 'show advanced options', 0",
                "\t\tRECONFIGURE WITH OVERRIDE",
                "END",
                "RETURN @ReturnCode"
            };

            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Logs the and display message.
        /// </summary>
        /// <param name="message">The message.</param>
        private void LogAndDisplayMessage(string message)
        {
            // Each message is written to the log first and then raised through DisplayMessage for
            // any listener.
            LogInfo(message);
            OnDisplayMessage(new MessageEventArgs(message));
        }

        /// <summary>
        /// Builds the connection string.
        /// </summary>
        /// <param name="includeProvider">if set to <c>true</c> [include provider].</param>
        /// <param name="includeConnectionOptions">if set to <c>true</c> [include connection options].</param>
        /// <param name="alwaysIncludeIntegratedSecurity">if set to <c>true</c> [always include integrated security].</param>
        /// <returns></returns>
        private string BuildConnectionString(bool includeProvider, bool includeConnectionOptions, bool alwaysIncludeIntegratedSecurity = false)
        {
            // Uses the instance's DatabaseName as the catalog.
            return BuildConnectionString(includeProvider, DatabaseName, includeConnectionOptions, alwaysIncludeIntegratedSecurity);
        }

        /// <summary>
        /// Builds the connection string.
        /// </summary>
        /// <param name="includeProvider">if set to <c>true</c> [include provider].</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="includeConnectionOptions">if set to <c>true</c> [include connection options].</param>
        /// <param name="alwaysIncludeIntegratedSecurity">if set to <c>true</c> [always include integrated security].</param>
        /// <returns></returns>
        private string BuildConnectionString(bool includeProvider, string databaseName, bool includeConnectionOptions, bool alwaysIncludeIntegratedSecurity = false)
        {
            // Feeds the instance's key names and credentials into the static builder. The stored
            // connectionOptions are appended only when includeConnectionOptions is true, and they
            // cannot override the entries built from the instance.
            return BuildConnectionString(includeProvider, providerKey, Provider, databaseServerKey, ServerAddress, databaseKey, databaseName, securityKey, serverAuthentication, usernameKey, UserName, passwordKey, Password, DisableConnectionPooling, alwaysIncludeIntegratedSecurity, includeConnectionOptions ? connectionOptions : null);
        }

        /// <summary>
        /// Builds the entity framework provider connection string.
        /// </summary>
        /// <param name="additionalConnectionOptions">The additional connection options.</param>
        /// <returns></returns>
        private string BuildEntityFrameworkProviderConnectionString(Dictionary<string, string> additionalConnectionOptions = null)
        {
            // Passes the instance's provider, server, database, authentication setting, credential
            // fields and pooling flag to the Entity Framework overload, along with any extra
            // options.
            return BuildEntityFrameworkProviderConnectionString(Provider, ServerAddress, DatabaseName, serverAuthentication, username, password, DisableConnectionPooling, additionalConnectionOptions);
        }

        /// <summary>
        /// Gets the OleDb connection string for a database.
        /// </summary>
        /// <param name="strDatabaseName">Name of the database.</param>
        /// <returns></returns>
        private string GetOleDbConnectionString( string strDatabaseName)
        {
            // The string starts as null, and C# concatenation treats null as empty, so the first
            // += works. OLE DB providers get a Provider= prefix and then jump into the shared
            // branch. For example, SQLOLEDB with server S, database D, user u, password p, and no
            // Windows authentication or pooling change yields Provider=SQLOLEDB;Data
            // Source=S;<databaseKey>=D;User Id=u;Password=p; when usernameKey is empty.
            string connectionString = null;

            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                    connectionString += "Provider=" + Provider + ";";
                    goto case "mssql";
                case "mssql":
                case "microsoft.data.sqlclient":
                case "mysqlprov":
                case "sqlite":
                case "system.data.sqlclient":
                case "mysql.data.mysqlclient":
                case "system.data.sqlite.ef6":
                    connectionString += "Data Source=" + ServerAddress + ";";
                    // Jet connects to a file named by Data Source, so it gets no catalog, security
                    // or credential entries.
                    if (string.Compare(Provider, "microsoft.jet.oledb.4.0", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        connectionString += databaseKey + "=" + strDatabaseName + ";";

                        // Only the lowered names mysqlprov and sqlite are excluded here. The other
                        // listed providers get integrated security when UsesWindowsAuthentication
                        // is true, using serverAuthentication as its value.
                        if (Provider.ToLower() != "mysqlprov" && Provider.ToLower() != "sqlite")
                        {
                            if (string.IsNullOrEmpty(serverAuthentication))
                            {
                                // These defaults are written back into the instance fields, so
                                // later calls and other builders see "false", "integrated
                                // security", "User Id" and "Password" rather than empty values.
                                serverAuthentication = "false";
                            }

                            if (string.IsNullOrEmpty(securityKey))
                            {
                                securityKey = "integrated security";
                            }

                            if (UsesWindowsAuthentication)
                            {
                                connectionString += securityKey + "=" + serverAuthentication + ";";
                            }
                        }
                        if (Provider.ToLower() != "sqlite")
                        {
                            if (string.IsNullOrEmpty(usernameKey))
                            {
                                usernameKey = "User Id";
                            }

                            if (string.IsNullOrEmpty(passwordKey))
                            {
                                passwordKey = "Password";
                            }

                            // Credentials are appended even when they are empty, which gives User
                            // Id=;Password=; for a blank user.
                            connectionString += usernameKey + "=" + UserName + ";" + passwordKey + "=" + Password + ";";
                        }
                    }

                    // When pooling is disabled, each provider gets its own setting.
                    // system.data.sqlclient, mysql.data.mysqlclient and system.data.sqlite.ef6
                    // reach the default case and throw, although they build a string without error
                    // while pooling is enabled.
                    if (DisableConnectionPooling)
                    {
                        switch (Provider.ToLower())
                        {
                            case "microsoft.jet.oledb.4.0":
                            case "sybase.aseoledbprovider":
                            case "sqloledb":
                            case "msoledbsql":
                                connectionString += @"OLE DB Services=-4;";
                                break;
                            case "mysqlprov":
                                // For mysqlprov, the user-variable, procedure-body and charset
                                // options are appended only in this pooling-disabled branch.
                                connectionString += @"Pooling=False;allow user variables = true;use procedure bodies=false;CharSet=utf8;";
                                break;
                            case "mssql":
                            case "microsoft.data.sqlclient":
                            case "sqlite":
                                connectionString += @"Pooling=False;";
                                break;
                            default:
                                throw new OleDbHelperException("Unknown provider: " + Provider);
                        }
                    }

                    return connectionString;
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        /// Gets the master database name.
        /// </summary>
        /// <returns></returns>
        private string GetMasterDatabaseName()
        {
            // Returns the name used for the server-wide connection. For SQLite this is the name of
            // its schema table rather than a separate database.
            switch (Provider.ToLower())
            {
                case "mssql":
                case "microsoft.data.sqlclient":
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                    return "master";
                case "mysqlprov":
                    return "mysql";
                case "sqlite":
                    return "sqlite_master";
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        /// Displays the retry message box.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        private DialogResult DisplayRetryMessageBox(string caption, string message)
        {
            // With no owner configured, MessageBox.Show gets a null owner. The returned
            // DialogResult is either Retry or Cancel.
            WindowWrapper windowWrapper = null;

            if (SetRetryDialogOwnerByProcessName)
            {
                windowWrapper = new WindowWrapper(RetryDialogOwnerProcessName);
            }

            return MessageBox.Show(windowWrapper, message, caption, MessageBoxButtons.RetryCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Gets the name of the SQL server service logon user.
        /// </summary>
        /// <returns></returns>
        private string GetSqlServerServiceLogonUserName()
        {
            // Three values are read, each through a new master connection. An empty result for any
            // of them stops the lookup with an OleDbHelperException before the service is queried.
            var clientMachineName = ExecuteSqlReturnString(CreateMasterConnection(), "SELECT HOST_NAME()", 0);

            if (clientMachineName.Length == 0)
            {
                throw new OleDbHelperException("Could not get client machine name");
            }

            var machineName = ExecuteSqlReturnString(CreateMasterConnection(), "SELECT SERVERPROPERTY('MachineName')", 0);

            if (machineName.Length == 0)
            {
                throw new OleDbHelperException("Could not get machine name");
            }

            var serviceName = ExecuteSqlReturnString(CreateMasterConnection(), "SELECT @@servicename", 0);

            if (serviceName.Length == 0)
            {
                throw new OleDbHelperException("Could not get service name");
            }

            LogInfo("ClientMachineName: " + clientMachineName);

            // A server reported as SRV\INSTANCE is reduced to SRV, the machine that hosts the
            // service. A value without a backslash is kept whole.
            var parts = machineName.Split('\\');

            if (parts.Length > 1)
            {
                machineName = parts[0];
            }

            LogInfo("MachineName: " + machineName);

            // The default instance's service name is MSSQLSERVER, in any casing. A named instance
            // such as INST is addressed as MSSQL$INST.
            if (string.Compare(serviceName, "mssqlserver", StringComparison.OrdinalIgnoreCase) != 0)
            {
                serviceName = "MSSQL$" + serviceName;
            }

            LogInfo("ServiceName: " + serviceName);

            // The service is looked up on the server machine using the serverDomain,
            // serverUsername and serverPassword fields.
            var serviceController = new ServiceController.ServiceController(serviceName, machineName, serverDomain, serverUsername, serverPassword);
            var downLevelLogOnName = serviceController.LogOnUserName;

            // A local account reported as .\sqlsvc becomes sqlsvc. The string .\ on its own is
            // kept, because at least one character must follow the prefix.
            if (downLevelLogOnName.IndexOf(@".\", StringComparison.Ordinal) == 0 && downLevelLogOnName.Length > 2)
            {
                downLevelLogOnName = downLevelLogOnName.Substring(2, downLevelLogOnName.Length - 2);
            }

            return (downLevelLogOnName);
        }

        /// <summary>
        /// Runs the SQL as stored procedure.
        /// </summary>
        /// <param name="storedProcedureName">Name of the stored procedure.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="returnParameterName">Name of the return parameter.</param>
        /// <returns></returns>
        private int RunSqlAsStoredProcedure(string storedProcedureName, string sql, string returnParameterName)
        {
            // The command first runs the supplied SQL as a batch. The same command object is then
            // pointed at storedProcedureName, given an Int32 output parameter and executed again.
            // Every outcome reaches the finally block, which drops the procedure on the same
            // connection.
            var connection = CreateMasterConnection();
            // -1 stands for a run that failed or gave no return code; callers take only 0 as
            // success.
            var retVal = -1;
            bool connectionOpen = false;

            try
            {
                // The info-message handler is attached before the connection opens, so PRINT
                // output from both executions reaches it.
                HookInfoMessageEvent(connection);
                connectionOpen = OpenConnection(connection);

                using (var command = CreateCommand(sql, connection))
                {
                    LogInfo(command.CommandText);
                    command.ExecuteNonQuery();
                    command.CommandText = storedProcedureName;
                    command.CommandType = CommandType.StoredProcedure;

                    var parameter = CreateInt32Parameter(returnParameterName);

                    parameter.Direction = ParameterDirection.Output;
                    command.Parameters.Add(parameter);

                    LogInfo(command.CommandText);

                    command.ExecuteNonQuery();
                    // A DBNull output value makes int.Parse throw; the catch blocks below log that
                    // and leave retVal at -1.
                    retVal = int.Parse(((IDataParameter)command.Parameters[returnParameterName]).Value.ToString());
                }
            }
            catch (OleDbException oleDbException)
            {
                // Errors are logged and swallowed, so a failed run returns -1.
                foreach (OleDbError oleDbError in oleDbException.Errors)
                {
                    LogError("OleDbError NativeError: " + oleDbError.NativeError.ToString(CultureInfo.InvariantCulture) + Environment.NewLine + "OleDbError Message: " + oleDbError.Message + Environment.NewLine + "OleDbError Source: " + oleDbError.Source + Environment.NewLine + "OleDbError SQLState: " + oleDbError.SQLState);
                }
            }
            catch (Exception exc)
            {
                // Non-OLE DB failures are logged at info level and also leave retVal at -1.
                LogInfo(exc.ToString());
            }
            finally
            {
                try
                {
                    // The drop runs after both success and failure. Any error here, including a
                    // connection that never opened, is logged and does not change retVal.
                    using (var command = CreateCommand("DROP PROCEDURE " + storedProcedureName, connection))
                    {
                        command.CommandType = CommandType.Text;
                        LogInfo(command.CommandText);
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception exc)
                {
                    LogError(exc.ToString());
                }
                finally
                {
                    // The connection is closed only when OpenConnection reported that it opened
                    // it.
                    if (connectionOpen)
                    {
                        CloseConnection(connection);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Determines whether the specified user name user exists.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>
        ///   <c>true</c> if the specified user name user exists; otherwise, <c>false</c>.
        /// </returns>
        private bool UserExists(string userName)
        {
            // Counts database-level principals in the database that ProviderLessConnectionString
            // points to. Quotes in the name are doubled, and a null name formats as ''. The cast
            // assumes COUNT(*) comes back as a boxed int.
            var sql = string.Format("SELECT COUNT(*) from sys.database_principals where name = '{0}'", userName?.Replace("'", "''"));

            return (int)ExecuteSqlScalar(ProviderLessConnectionString, sql, "User exists") > 0;
        }

        /// <summary>
        /// Determines whether a login with the specified user name exists.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>
        ///   <c>true</c> if a login with the specified user name exists; otherwise, <c>false</c>.
        /// </returns>
        private bool LoginExists(string userName)
        {
            // Same check as UserExists, but against server-level logins.
            var sql = string.Format("SELECT COUNT(*) from sys.server_principals where name = '{0}'", userName?.Replace("'", "''"));

            return (int)ExecuteSqlScalar(ProviderLessConnectionString, sql, "Login exists") > 0;
        }

        /// <summary>
        /// Grants the permissions on database file.
        /// </summary>
        /// <param name="dataFile">The data file.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="permissions">The permissions.</param>
        /// <param name="runLocal">if set to <c>true</c> [run local].</param>
        /// <param name="includeAllSubdirectories">if set to <c>true</c> [include all subdirectories].</param>
        private void GrantPermissionsOnDatabaseFile(string dataFile, string userName, string permissions, bool runLocal = false, bool includeAllSubdirectories = false)
        {
            int retVal;

            // "LocalSystem" or an empty name is replaced by the local system account's name after
            // the domain part. For example, NT AUTHORITY\SYSTEM becomes SYSTEM.
            if (userName == "LocalSystem" || userName.Length == 0)
                userName = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Translate(typeof(NTAccount)).Value.Split('\\')[1];

            // Builds the cacls arguments. For data file C:\D\x.mdf, user svc and permissions F
            // without subdirectories, the result is "C:\D\x.mdf" /E /G "svc":F, where /E edits the
            // existing ACL, /G grants the permission and /T adds recursion.
            var arguments = new List<string> { "\"" + dataFile + "\"" };

            if (includeAllSubdirectories)
            {
                arguments.Add("/T");
            }

            arguments.AddRange(new[] { "/E", "/G", "\"" + userName + "\":" + permissions });
            var arg = string.Join(" ", arguments);

            if (runLocal)
            {
                // In local mode, cacls.exe runs from the System folder on this machine through
                // ProcessHelper, and no return code is checked here.
                var processHelper = new ProcessHelper.ProcessHelper(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), string.Format("{0}.exe", "cacls")), arg);
                processHelper.StartProcess(true, true, true, false);
            }
            else
            {
                // In remote mode, cacls runs on the server through xp_cmdshell inside a temporary
                // procedure. Any result other than 0, including the -1 that
                // RunSqlAsStoredProcedure returns for a swallowed error, throws with the full SQL
                // in the message.
                var sql = GetSqlAsStoredProcedure("#sp_executesql", GetCmdShellSql(string.Format("{0} {1}", "cacls", arg)));
                retVal = RunSqlAsStoredProcedure("#sp_executesql", sql, "@ReturnCode");

                if (retVal != 0)
                {
                    throw new OleDbHelperException(sql + " returned " + retVal.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Moves the database file.
        /// </summary>
        /// <param name="sourceDataFile">The source data file.</param>
        /// <param name="destinationDataFile">The destination data file.</param>
        private void MoveDatabaseFile(string sourceDataFile, string destinationDataFile)
        {
            // Runs move on the server through xp_cmdshell with both paths in double quotes. A
            // non-zero return throws, and success is then confirmed by finding the destination as
            // either a file or a folder.
            var runSql = GetSqlAsStoredProcedure("#sp_executesql", GetCmdShellSql(@"move """ + sourceDataFile + @""" """ + destinationDataFile + @""""));
            var retVal = RunSqlAsStoredProcedure("#sp_executesql", runSql, "@ReturnCode");

            if (retVal != 0)
            {
                throw new OleDbHelperException(runSql + " returned " + retVal.ToString(CultureInfo.InvariantCulture));
            }

            if (!DatabaseFileExists(destinationDataFile) && !DatabaseFolderExists(destinationDataFile))
            {
                throw new OleDbHelperException("MoveDatabaseFile(" + sourceDataFile + ", " + destinationDataFile + ") failed.");
            }
        }

        /// <summary>
        /// Gets the name of the database.
        /// </summary>
        /// <returns></returns>
        private string GetDatabaseName()
        {
            // For file-based providers (Jet and SQLite) the database is named by its file path in
            // ServerAddress. The server providers use DatabaseName.
            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                case "sqlite":
                    return ServerAddress;
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                case "mysqlprov":
                case "mssql":
                case "microsoft.data.sqlclient":
                    return DatabaseName;
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        /// Creates the int32 parameter.
        /// </summary>
        /// <param name="returnParameterName">Name of the return parameter.</param>
        /// <returns></returns>
        private IDataParameter CreateInt32Parameter(string returnParameterName)
        {
            // Each provider gets the matching CreateParameter overload with its own integer type
            // enum: OleDbType, MySqlDbType, DbType or SqlDbType.
            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                    return CreateParameter(returnParameterName, OleDbType.Integer);
                case "mysqlprov":
                    return CreateParameter(returnParameterName, MySql.Data.MySqlClient.MySqlDbType.Int32);
                case "sqlite":
                    return CreateParameter(returnParameterName, DbType.Int32);
                case "mssql":
                case "microsoft.data.sqlclient":
                    return CreateParameter(returnParameterName, SqlDbType.Int);
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        /// Executes the SQL.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="returnParameterName">Name of the return parameter.</param>
        private void ExecuteSqlReturn(IDbConnection connection, string sql, string returnParameterName)
        {
            // The whole open, execute and close sequence runs inside RetryAction with
            // NumberOfRetries and WaitRetriesInSeconds. The lambda reports failure by throwing,
            // including the exception for a non-zero return value.
            RetryAction(() =>
            {
                var connectionOpen = false;

                try
                {
                    connectionOpen = OpenConnection(connection);
                    int retVal;

                    using (var command = CreateCommand(sql, connection))
                    {
                        // The command is serialized to XML for the log before the parameter is
                        // added.
                        LogInfo(CustomXmlSerializer.CustomXmlSerializer.ToXml(command));

                        var parameter = CreateInt32Parameter(returnParameterName);

                        // The parameter's direction is ReturnValue, so it receives the RETURN
                        // value of the executed SQL. For example, 0 passes, while 5 throws "<sql>
                        // returned 5". A DBNull value makes int.Parse throw as well.
                        command.Parameters.Add(parameter);
                        ((IDataParameter)command.Parameters[returnParameterName]).Direction = ParameterDirection.ReturnValue;
                        command.ExecuteNonQuery();
                        retVal = int.Parse(((IDataParameter)command.Parameters[returnParameterName]).Value.ToString());
                    }

                    if (retVal != 0)
                    {
                        throw new OleDbHelperException(sql + " returned " + retVal.ToString(CultureInfo.InvariantCulture));
                    }
                }
                finally
                {
                    // Closing happens only when this call opened the connection, even when the
                    // body threw.
                    if (connectionOpen)
                    {
                        CloseConnection(connection);
                    }
                }
            }, NumberOfRetries, WaitRetriesInSeconds, "Failed to execute sql statement", "Failed to execute sql statement with return parameter name " + returnParameterName + ": " + sql);
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <returns></returns>
        private string GetVersion()
        {
            // Returns the server's @@VERSION text, or null when anything fails. Errors are logged,
            // not thrown. The command is created before the connection is opened, and opening
            // happens inside the using block.
            IDbConnection connection = null;
            object returnedValue = null;
            string obj = null;
            bool connectionOpen = false;

            try
            {
                LogInfo("SELECT @@VERSION");

                connection = CreateMasterConnection();

                using (var command = CreateCommand("SELECT @@VERSION", connection))
                {
                    connectionOpen = OpenConnection(connection);
                    returnedValue = command.ExecuteScalar();
                }
            }
            catch (Exception exc)
            {
                LogError(exc.ToString());
            }
            finally
            {
                if (connectionOpen)
                {
                    CloseConnection(connection);
                }
            }

            // A null scalar stays null. Any other value, including DBNull, is converted with
            // ToString.
            if (returnedValue != null)
            {
                obj = returnedValue.ToString();
            }

            return (obj);
        }

        /// <summary>
        /// Executes the SQL.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="fieldIndex">Index of the field.</param>
        /// <returns></returns>
        private string ExecuteSqlReturnString(string connectionString, string sql, int fieldIndex)
        {
            // Builds a connection from the raw string, with null passed as CreateConnection's
            // second argument, and delegates to the overload that takes a connection.
            IDbConnection connection = CreateConnection(connectionString, null);
            return ExecuteSqlReturnString(connection, sql, fieldIndex);
        }
    }
}
