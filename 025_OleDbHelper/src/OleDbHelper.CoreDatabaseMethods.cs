/*
 * Runs SQL against several database providers and copies DataSets into their tables, choosing
 * behavior by the lowercased Provider string. Connections are opened through OpenConnection, which
 * reports whether this call opened them, and are closed only in that case, so a caller's open
 * connection stays open. Script files are split into batches that run one after another, and each
 * batch's scalar result is collected into an optional output file. SQL Server commits go through
 * SqlBulkCopy inside RetryAction, while MySQL and SQLite commits use data adapters whose command
 * builders insert every row as new. Name and file helpers append a rising counter until the
 * existence checks report a free name, and RetryAction repeats failed actions and can ask the user
 * before it gives up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ADODB;
using ADOX;
using CustomXmlSerializer;
using FileSystemHelper;
using Microsoft.Experimental.IO;
using Microsoft.Extensions.Logging;
using MySql.Data.MySqlClient;
using ProcessHelper;
using File = System.IO.File;
using Path = System.IO.Path;

namespace OleDbHelper
{
    public partial class OleDbHelper : MarshalByRefObject
    {
        /// <summary>
        /// Static, so a single list is shared by every instance in the process.
        /// </summary>
        private static readonly List<string> AssemblyPaths = new List<string>();

        /// <summary>
        ///     Execute SQL String Return
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="sql">SQL Query</param>
        /// <param name="fieldIndex">Field Index</param>
        /// <returns>String</returns>
        private string ExecuteSqlReturnString(IDbConnection conn, string sql, int fieldIndex)
        {
            // Stays null when the query fails, returns no rows, or cannot be read.
            string result = null;
            // Tracks whether this call opened the connection, so a connection that was already
            // open when passed in is left open on exit.
            var wasConnectionOpen = false;
            try
            {
                // The open happens inside the try, so a failure to open is only logged and the
                // method returns null instead of throwing.
                wasConnectionOpen = OpenConnection(conn);
                using (var cmd = CreateCommand(sql, conn))
                {
                    // The whole command is serialized to XML and logged before it runs, so the log
                    // shows the exact SQL sent.
                    LogInfo(CustomXmlSerializer.CustomXmlSerializer.ToXml(cmd));
                    using (var dr = cmd.ExecuteReader())
                    {
                        // Every row is read and each overwrites the last, so the value returned
                        // comes from the final row, or null when there are no rows.
                        while (dr.Read())
                        {
                            // fieldIndex is a zero-based column ordinal; an index beyond the row's
                            // columns throws on the first row, and the catch below leaves the
                            // result null.
                            result = dr[fieldIndex].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception stops here and is only logged, so a caller gets the same null
                // for a failed query as for an empty result.
                LogError(ex.ToString());
            }
            finally
            {
                if (wasConnectionOpen)
                {
                    CloseConnection(conn);
                }
            }

            // The literal text "null" is logged when there was no value, so an empty string and a
            // missing value can be told apart in the log.
            LogInfo(result ?? "null");
            return result;
        }

        /// <summary>
        ///     Lock Database
        /// </summary>
        /// <returns>bool</returns>
        private bool InternalLockDatabase(bool lockDatabase)
        {
            LogInfo(string.Format("{0} Database...", lockDatabase ? "Locking" : "Unlocking"));
            // Without a name there is nothing to alter, so the call reports false and sends
            // nothing to the server.
            if (DatabaseName == null)
            {
                LogInfo("Warning: No database name to lock/unlock.");
                return false;
            }

            // For the two SqlClient-style providers this queries master and throws when no
            // database of this name exists, so locking a missing database fails before any ALTER
            // is built.
            var isSingleUserMode = IsDatabaseInSingleUserMode();
            // True only for the providers whose mode IsDatabaseInSingleUserMode actually reads,
            // since for the others "not single-user" carries no information about an unlock.
            var isUserAccessQueried = Provider.ToLower() == "mssql" || Provider.ToLower() == "microsoft.data.sqlclient";
            // Locking a database already in single-user mode, or unlocking one known to be in
            // multi-user mode, does nothing and reports false.
            if (isSingleUserMode && lockDatabase || !isSingleUserMode && !lockDatabase && isUserAccessQueried)
            {
                LogInfo("Warning: Database is already locked/unlocked.");
                return false;
            }

            string sql = null;
            switch (Provider.ToLower())
            {
                // Sybase ASE and the OLE DB SQL Server providers also get the ALTER, but their
                // mode is never queried, so both lock and unlock always go ahead; e.g. "sqloledb"
                // with lockDatabase false gives isSingleUserMode false and isUserAccessQueried
                // false, so the early return is skipped.
                case "sybase.aseoledbprovider":
                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqloledb":
                case "msoledbsql":
                    // Closing brackets in the name are doubled so the name stays inside one
                    // bracketed identifier, e.g. "a]b" becomes [a]]b].
                    sql = "ALTER DATABASE [" + DatabaseName.Replace("]", "]]") + "] SET " + (lockDatabase
                                                                                  ? "SINGLE_USER WITH ROLLBACK IMMEDIATE"
                                                                                  : "MULTI_USER");
                    break;
                // These providers have no lock statement; sql stays null and the method still
                // reports true.
                case "mysqlprov":
                case "microsoft.jet.oledb.4.0":
                case "sqlite":
                    break;
                default:
                    // Any provider not listed fails here, after the opening log line and the mode
                    // check have already run.
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            if (sql != null)
            {
                // This helper's own connections are closed first, because they would otherwise
                // count as other users while the database goes to single-user mode. The persistent
                // connection is reopened afterwards only if it was open before.
                var establishPersistentConnection = ClosePersistentConnection();
                CloseOpenConnections();
                // The ALTER runs through the master connection, since a connection to the target
                // database would itself hold it open.
                ExecuteSql(CreateMasterConnection(), sql);
                if (establishPersistentConnection)
                {
                    // Reopened only after the ALTER, so the persistent connection sees the
                    // database in its new mode.
                    EstablishPersistentConnection();
                }
            }

            // True means the statement ran or the provider needs none; a failing ExecuteSql throws
            // instead of returning false.
            return true;
        }

        /// <summary>
        /// Reads sys.databases.user_access_desc from master; a RESTRICTED_USER database therefore
        /// counts as not single-user.
        /// </summary>
        private bool IsDatabaseInSingleUserMode()
        {
            // Only these two providers are queried; for every other provider this reports false,
            // so a lock always goes ahead.
            if (Provider.ToLower() != "mssql" && Provider.ToLower() != "microsoft.data.sqlclient")
            {
                return false;
            }

            // Single quotes are doubled so the name stays one SQL string literal.
            var sql = string.Format("SELECT user_access_desc FROM sys.databases WHERE name = '{0}'", DatabaseName?.Replace("'", "''"));
            // Runs against the master connection, because the target database may be unreachable
            // while it is locked.
            var result = ExecuteSqlScalar(CreateMasterConnection(), sql, null);
            // A null result means no row matched the name, and this is raised as an error rather
            // than read as multi-user.
            if (result == null)
            {
                throw new Exception(string.Format("Failed to execute SQL: {0}", sql));
            }

            // The comparison is exact and case-sensitive against the catalog's own value.
            return result.ToString() == "SINGLE_USER";
        }

        /// <summary>
        ///     Run Sql File
        /// </summary>
        /// <param name="sqlFileName">Sql File Name</param>
        /// <param name="outputFile">Output File</param>
        /// <param name="parseFile"></param>
        private void InternalRunSqlFile(string sqlFileName, string outputFile, bool parseFile = true)
        {
            // The name is resolved to a real path first; the resolved path is what gets logged and
            // opened.
            var file = FileHelper.FindFile(sqlFileName);
            LogInfo(file);
            StringBuilder builder;
            // Opened read-only through LongPathFile, so script paths longer than the usual Windows
            // limit can be read.
            using (var fs = LongPathFile.Open(file, FileMode.Open, FileAccess.Read))
            using (var reader = new StreamReader(fs))
            {
                // Collects the non-null scalar results of every batch; it becomes the log text and
                // the output file's contents.
                builder = new StringBuilder();
                // Holds the batch being built; it is replaced with a new builder each time a batch
                // is sent.
                var sb = new StringBuilder();
                // Stays null until a "delimiter " line is read, and then applies to every later
                // line of the file.
                string delimiter = null;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // With parsing off, every line, including GO and delimiter lines, is kept and
                    // the whole file runs once after the loop.
                    if (!parseFile)
                    {
                        sb.AppendLine(line);
                    }
                    else if (line == "GO" || delimiter != null && line.IndexOf("END" + delimiter, StringComparison.Ordinal) == 0 || reader.Peek() == -1)
                    {
                        // An empty line that matches a split rule (only possible with an empty
                        // delimiter) and is not the last line does not flush the batch; the line
                        // itself is dropped.
                        if (line.Length > 0 || reader.Peek() == -1)
                        {
                            // The delimiter is dropped from the terminator line, so "END$$" is
                            // sent as just "END".
                            if (delimiter != null && line.IndexOf("END" + delimiter, StringComparison.Ordinal) == 0)
                            {
                                // Anything after the terminator on the same line is dropped too;
                                // with delimiter "$$", the line "END$$ -- done" also becomes
                                // "END".
                                sb.Append("END");
                                sb.Append(Environment.NewLine);
                            }
                            else if (line != "GO")
                            {
                                // Reached for the last line of the file, which joins the batch
                                // being sent; a "GO" line itself is never sent to the server.
                                sb.Append(line);
                                sb.Append(Environment.NewLine);
                            }

                            // A batch is sent when a line is exactly "GO" (case-sensitive, whole
                            // line), starts with END followed by the current delimiter, or is the
                            // last line, so a file without any GO runs as one batch at its end.
                            LogInfo(sb.ToString());
                            var result = ExecuteSqlScalar(sb.ToString());
                            if (result != null)
                            {
                                // Results are appended with no separator, so several batch results
                                // run together in the output text.
                                builder.Append(result);
                            }

                            // Starting a new builder means lines are never carried from one batch
                            // into the next.
                            sb = new StringBuilder();
                        }
                    }
                    else if (line.ToLower().IndexOf("use ", StringComparison.Ordinal) == 0)
                    {
                        // Removes the 4-character "use " prefix, then strips brackets and
                        // semicolons, e.g. "USE [Sales];" gives "Sales".
                        var databaseName = line.Substring(4, line.Length - 4);
                        // The prefix match is case-insensitive but must start at column 0, so an
                        // indented USE line is treated as ordinary SQL.
                        LogInfo(databaseName);
                        databaseName = databaseName.Replace("[", string.Empty);
                        databaseName = databaseName.Replace("]", string.Empty);
                        databaseName = databaseName.Replace(";", string.Empty);
                        // DatabaseName is changed on the helper itself, so it stays in effect for
                        // later calls after the script ends.
                        DatabaseName = databaseName;
                        // The USE line is still sent as part of the batch, so the server switches
                        // databases too.
                        sb.Append(line);
                        sb.Append(Environment.NewLine);
                    }
                    else if (line.ToLower().IndexOf("delimiter ", StringComparison.Ordinal) == 0)
                    {
                        // Removes the 10-character "delimiter " prefix and keeps the rest as is,
                        // e.g. "DELIMITER $$" gives "$$"; the DELIMITER line itself is never added
                        // to a batch.
                        delimiter = line.Substring(10, line.Length - 10);
                    }
                    else
                    {
                        // Ordinary lines join the current batch with a platform newline.
                        sb.Append(line);
                        sb.Append(Environment.NewLine);
                    }
                }

                if (!parseFile)
                {
                    LogInfo(sb.ToString());
                    // In this mode the result is ExecuteSql's return value, which is written out
                    // as a row count instead of scalar values.
                    var result = ExecuteSql(sb.ToString());
                    builder.Append($"{result} affected rows.");
                }
            }

            LogInfo(builder.ToString());
            // Without an output file name the collected results only reach the log.
            if (!string.IsNullOrEmpty(outputFile))
            {
                if (File.Exists(outputFile))
                {
                    // Any existing output file is replaced, not appended to.
                    File.Delete(outputFile);
                }

                // A new StreamWriter uses UTF-8 and creates the file that was just removed.
                using (var sw = new StreamWriter(outputFile))
                {
                    sw.Write(builder.ToString());
                    sw.Flush();
                }
            }
        }

        /// <summary>
        ///     Commit a DataSet to it's respective table
        /// </summary>
        /// <param name="ds">DataSet</param>
        private void SqlCommitData(DataSet ds)
        {
            // Passing 0 retries becomes one attempt per round in RetryAction; choosing Retry in
            // its dialog reruns this whole lambda, including tables already copied.
            RetryAction(
                        () =>
                        {
                            // These locals are fresh on every attempt, so each attempt's finally
                            // block undoes only what that attempt did.
                            SqlConnection bulkConnection = null;
                            var reEstablishPersistentConnection = false;
                            var wasBulkConnectionOpen = false;
                            // Counts of open connections are logged at each stage to show which
                            // step leaves connections behind.
                            LogNumberOfOpenConnections(this, "before before SqlBulkCopy");
                            try
                            {
                                switch (Provider.ToLower())
                                {
                                    case "mssql":
                                    case "microsoft.data.sqlclient":
                                        // SqlClient-based providers open a second connection from
                                        // ProviderLessConnectionString and leave the persistent
                                        // connection open.
                                        bulkConnection = (SqlConnection)CreateConnection(ProviderLessConnectionString, null);
                                        break;
                                    case "sqloledb":
                                    case "msoledbsql":
                                        // For OLE DB providers the persistent connection is closed
                                        // before the separate SqlClient connection is opened, and
                                        // the finally block reopens it.
                                        reEstablishPersistentConnection = ClosePersistentConnection();
                                        // SqlBulkCopy accepts only a SqlConnection, so OLE DB
                                        // setups need their own connection string for it.
                                        bulkConnection = (SqlConnection)CreateConnection(SqlBulkCopyConnectionString, "mssql");
                                        break;
                                    default:
                                        // OleDbHelperException is neither an OleDbException nor a
                                        // SqlException, so RetryAction does not run the attempt
                                        // again for an unknown provider.
                                        throw new OleDbHelperException("Unknown provider: " + Provider);
                                }

                                LogNumberOfOpenConnections(this, "before SqlBulkCopy");
                                // Recorded before the copy starts, so the finally block closes the
                                // bulk connection only when this attempt opened it.
                                wasBulkConnectionOpen = OpenConnection(bulkConnection);
                                // KeepIdentity writes the source identity values, KeepNulls stores
                                // nulls instead of column defaults, and UseInternalTransaction
                                // gives each batch its own transaction; the null argument passes
                                // no outer transaction.
                                using (
                                    var sbc = new SqlBulkCopy(
                                        bulkConnection,
                                        SqlBulkCopyOptions.KeepIdentity | SqlBulkCopyOptions.KeepNulls | SqlBulkCopyOptions.UseInternalTransaction,
                                        null))
                                {
                                    // Zero means no timeout, so large tables are never cut off
                                    // mid-copy.
                                    sbc.BulkCopyTimeout = 0;
                                    // Tables are copied in the DataSet's order, so a table that
                                    // others reference must come first in the DataSet.
                                    foreach (DataTable dt in ds.Tables)
                                    {
                                        LogInfo("SqlBulkCopy " + dt.TableName);
                                        // Mappings are cleared for each table; otherwise columns
                                        // from the previous table would still be mapped.
                                        sbc.ColumnMappings.Clear();
                                        foreach (DataColumn dataColumn in dt.Columns)
                                        {
                                            LogInfo("ColumnMapping: " + dataColumn.ColumnName);
                                            // Columns are mapped by name, so each DataTable column
                                            // must exist under the same name in the target table.
                                            sbc.ColumnMappings.Add(dataColumn.ColumnName, dataColumn.ColumnName);
                                        }

                                        // The table name is used unquoted, so it must be valid as
                                        // written on the server.
                                        sbc.DestinationTableName = dt.TableName;
                                        // Rows are passed in three calls, one per state, so every
                                        // non-deleted row is inserted.
                                        sbc.WriteToServer(dt, DataRowState.Added);
                                        sbc.WriteToServer(dt, DataRowState.Modified);
                                        sbc.WriteToServer(dt, DataRowState.Unchanged);
                                    }
                                }

                                LogNumberOfOpenConnections(this, "after SqlBulkCopy");
                            }
                            finally
                            {
                                // Runs even when the copy throws, so a failed attempt does not
                                // leave its bulk connection open.
                                if (wasBulkConnectionOpen)
                                {
                                    CloseConnection(bulkConnection);
                                }

                                // Restores the persistent connection that the OLE DB branch
                                // closed, also after a failure.
                                if (reEstablishPersistentConnection)
                                {
                                    EstablishPersistentConnection();
                                }
                            }
                        },
                        0,
                        0,
                        "Failed to write data to the database",
                        "Failed to write data to the database.  Please close all external connections to the database and then try again.");
        }

        private MySqlCommand GetInsertCommandWithIdentity(DataTable dt, MySqlCommandBuilder cb)
        {
            // Getting the builder's command first provides the parameter list for every other
            // column.
            var result = cb.GetInsertCommand();
            var dc = dt.Columns[0];
            if (!dc.AutoIncrement)
            {
                return result;
            }

            var result2 = new MySqlCommand();
            try
            {
                var sb = new StringBuilder();
                // Names are wrapped in MySQL backticks; the builder's parameters supply the
                // remaining column names through SourceColumn.
                sb.Append("INSERT INTO `");
                sb.Append(dt.TableName);
                sb.Append("` (`");
                sb.Append(dc.ColumnName);
                sb.Append('`');
                foreach (MySqlParameter mysqlParameter in result.Parameters)
                {
                    sb.Append(", `");
                    sb.Append(mysqlParameter.SourceColumn);
                    sb.Append('`');
                }

                // @id always comes first, matching the first column name written above.
                sb.Append(") VALUES (@id");
                // SourceColumn ties @id to the auto-increment column, so the adapter fills it from
                // each row's own value.
                result2.Parameters.Add("@id", MySqlDbType.Int64, 0, dc.ColumnName);
                foreach (MySqlParameter mysqlParameter2 in result.Parameters)
                {
                    sb.Append(", ");
                    sb.Append(mysqlParameter2.ParameterName);
                    // The builder's parameter objects are moved onto the new command rather than
                    // copied.
                    result2.Parameters.Add(mysqlParameter2);
                }

                sb.Append(')');
                result2.CommandText = sb.ToString();
                // Copying these settings makes the new command behave in the adapter like the
                // builder's own insert.
                result2.UpdatedRowSource = result.UpdatedRowSource;
                result2.CommandType = result.CommandType;
                result2.Connection = result.Connection;
            }
            catch
            {
                // The half-built command is disposed before the exception continues, so a failure
                // does not leave it undisposed.
                result2.Dispose();
                throw;
            }

            return result2;
        }

        /// <summary>
        /// Inserts every row of every non-empty table in the DataSet into the MySQL table of the
        /// same name, over one connection.
        /// </summary>
        private void MySqlCommitData(DataSet ds)
        {
            // The cast requires CreateConnection to return a MySqlConnection for this connection
            // string; anything else throws before the try.
            var conn = (MySqlConnection)CreateConnection(ProviderLessConnectionString, null);
            var wasConnectionOpen = false;
            try
            {
                // AcceptChanges sets every row to Unchanged, and deleted rows are removed. The
                // loop below then marks every row as Added, so the whole data set is inserted.
                ds.AcceptChanges();
                wasConnectionOpen = OpenConnection(conn);
                for (var a = 0; a < ds.Tables.Count; a++)
                {
                    var dt = ds.Tables[a];
                    // Tables without rows are skipped entirely, so no schema is read for them.
                    if (dt.Rows.Count > 0)
                    {
                        LogInfo(dt.Rows.Count + " row(s) in " + dt.TableName);
                        // The SELECT only supplies schema and command-builder input; no data is
                        // read from the table.
                        using (var da = new MySqlDataAdapter(
                                                             "SELECT * FROM `" + dt.TableName + "`",
                                                             conn))
                        {
                            // Zero removes the command timeout.
                            da.SelectCommand.CommandTimeout = 0;

                            // create a dataset to hold the schema information
                            using (var ds1 = new DataSet())
                            {
                                // The schema comes from the target table, so auto-increment
                                // detection is based on the database's column, not on the
                                // DataTable passed in.
                                var table = da.FillSchema(ds1, SchemaType.Source, dt.TableName)[0];
                                using (var cb = new MySqlCommandBuilder(da))
                                {
                                    // Commands are built from the target table's schema before any
                                    // row is marked, so they match the database's columns.
                                    da.UpdateCommand = cb.GetUpdateCommand();
                                    da.DeleteCommand = cb.GetDeleteCommand();
                                    // The schema table, not the caller's DataTable, decides
                                    // whether the identity column is written.
                                    da.InsertCommand = GetInsertCommandWithIdentity(table, cb);
                                    LogInfo("InsertCommand: " + da.InsertCommand.CommandText);
                                    LogInfo("UpdateCommand: " + da.UpdateCommand.CommandText);
                                    LogInfo("DeleteCommand: " + da.DeleteCommand.CommandText);
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        // Every row is turned into an insert, so this commit
                                        // appends data and assumes the target rows do not exist
                                        // yet.
                                        if (dr.RowState == DataRowState.Unchanged)
                                        {
                                            // After this pass every row in the table is Added.
                                            dr.SetAdded();
                                        }
                                    }

                                    // GetChanges returns null when no row is in the given state,
                                    // which is why each pass checks for null.
                                    var chgDtAdd = dt.GetChanges(DataRowState.Added);
                                    if (chgDtAdd != null)
                                    {
                                        LogInfo("Found " + chgDtAdd.Rows.Count + " row(s) to add in " + dt.TableName + ".");
                                        // Update runs the insert command once per row and returns
                                        // the number of rows it reports as affected.
                                        var inserted = da.Update(chgDtAdd);
                                        LogInfo("Inserted " + inserted + " row(s) into " + dt.TableName + ".");
                                    }

                                    var chgDtDel = dt.GetChanges(DataRowState.Deleted);
                                    if (chgDtDel != null)
                                    {
                                        LogInfo("Found " + chgDtDel.Rows.Count + " row(s) to delete in " + dt.TableName + ".");
                                        var deleted = da.Update(chgDtDel);
                                        LogInfo("Deleted " + deleted + " row(s) into " + dt.TableName + ".");
                                    }

                                    var changes = dt.GetChanges(DataRowState.Modified);
                                    if (changes != null)
                                    {
                                        LogInfo("Found " + changes.Rows.Count + " row(s) to modify in " + dt.TableName + ".");
                                        for (var b = 0; b < changes.Rows.Count; b++)
                                        {
                                            var r = changes.Rows[b];
                                            for (var c = 0; c < changes.Columns.Count; c++)
                                            {
                                                // Each modified row is logged column by column
                                                // before the update runs.
                                                LogInfo(changes.Columns[c].ColumnName + "=" + r[c]);
                                            }
                                        }

                                        var inserted = da.Update(changes);
                                        LogInfo("Modified " + inserted + " row(s) into " + dt.TableName + ".");
                                    }

                                    // Update skips Unchanged rows, so this pass writes nothing.
                                    var chgDtUnc = dt.GetChanges(DataRowState.Unchanged);
                                    if (chgDtUnc != null)
                                    {
                                        LogInfo("Found " + chgDtUnc.Rows.Count + " unchanged rows in " + dt.TableName + ".");
                                        var inserted = da.Update(chgDtUnc);
                                        LogInfo("Unchanged " + inserted + " row(s) into " + dt.TableName + ".");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (wasConnectionOpen)
                {
                    // Closed only when this method opened it; the finally block runs even when an
                    // update throws.
                    CloseConnection(conn);
                }
            }
        }

        /// <summary>
        ///     Create a SQLiteCommand with Identity
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="cb">SQLiteCommandBuilder</param>
        /// <returns>SQLiteCommand</returns>
        private SQLiteCommand GetInsertCommandWithIdentity(DataTable dt, SQLiteCommandBuilder cb)
        {
            var result = cb.GetInsertCommand();
            // Only column 0 is checked for AutoIncrement, as in the MySQL version.
            var dc = dt.Columns[0];
            if (!dc.AutoIncrement)
            {
                return result;
            }

            var result2 = new SQLiteCommand();
            try
            {
                var sb = new StringBuilder();
                sb.Append("INSERT INTO [");
                sb.Append(dt.TableName);
                sb.Append("] ([");
                sb.Append(dc.ColumnName);
                sb.Append(']');
                foreach (SQLiteParameter parameter in result.Parameters)
                {
                    sb.Append(", [");
                    sb.Append(parameter.SourceColumn);
                    sb.Append(']');
                }

                sb.Append(") VALUES (@id");
                // SourceColumn makes the adapter read @id from each row's value in the
                // auto-increment column.
                result2.Parameters.Add("@id", DbType.Int64, 0, dc.ColumnName);
                foreach (SQLiteParameter parameter in result.Parameters)
                {
                    sb.Append(", ");
                    sb.Append(parameter.ParameterName);
                    // The builder's parameters are added to the new command after @id, in their
                    // original order.
                    result2.Parameters.Add(parameter);
                }

                sb.Append(')');
                result2.CommandText = sb.ToString();
                result2.UpdatedRowSource = result.UpdatedRowSource;
                result2.CommandType = result.CommandType;
                result2.Connection = result.Connection;
            }
            catch
            {
                // Disposed only on failure; on success the caller owns the returned command.
                result2.Dispose();
                throw;
            }

            return result2;
        }

        /// <summary>
        ///     Commit a DataSet to it's respective table
        /// </summary>
        /// <param name="ds">DataSet</param>
        private void SqLiteCommitData(DataSet ds)
        {
            // The cast requires CreateConnection to return a SQLiteConnection; otherwise it throws
            // before the try.
            var conn = (SQLiteConnection)CreateConnection(ProviderLessConnectionString, null);
            var wasConnectionOpen = false;
            try
            {
                // As in the MySQL commit, accepting changes first and marking every row Added
                // below makes this an insert of the whole DataSet.
                ds.AcceptChanges();
                wasConnectionOpen = OpenConnection(conn);
                for (var a = 0; a < ds.Tables.Count; a++)
                {
                    var dt = ds.Tables[a];
                    // Empty tables are skipped without reading their schema.
                    if (dt.Rows.Count > 0)
                    {
                        LogInfo(dt.Rows.Count + " row(s) in " + dt.TableName + ".");
                        // The table name goes in single quotes, which SQLite also accepts as an
                        // identifier in this position.
                        using (var da = new SQLiteDataAdapter("SELECT * FROM '" + dt.TableName + "'", conn))
                        {
                            // create a dataset to hold the schema information
                            using (var ds1 = new DataSet())
                            {
                                // The full schema is read before the SELECT is narrowed, so the
                                // identity check below still sees the table's real first column.
                                var table = da.FillSchema(ds1, SchemaType.Source, dt.TableName)[0];
                                // Only the columns the source rows hold are written, so the destination's defaults fill
                                // the others, as SqlCommitData's column mappings do.
                                da.SelectCommand.CommandText = "SELECT " + string.Join(", ", table.Columns.Cast<DataColumn>().Where(c => dt.Columns.Contains(c.ColumnName)).Select(c => "[" + c.ColumnName + "]")) + " FROM '" + dt.TableName + "'";
                                // The builder is created after the SELECT was rewritten, so its
                                // generated commands cover only the narrowed column list.
                                using (var cb = new SQLiteCommandBuilder(da))
                                {
                                    da.UpdateCommand = cb.GetUpdateCommand();
                                    // Receives the full schema table, so an auto-increment first
                                    // column is written through @id from the row.
                                    da.InsertCommand = GetInsertCommandWithIdentity(table, cb);
                                    da.DeleteCommand = cb.GetDeleteCommand();
                                    LogInfo("InsertCommand: " + da.InsertCommand.CommandText);
                                    LogInfo("UpdateCommand: " + da.UpdateCommand.CommandText);
                                    LogInfo("DeleteCommand: " + da.DeleteCommand.CommandText);
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        if (dr.RowState == DataRowState.Unchanged)
                                        {
                                            // After this loop every row is Added, so the insert
                                            // pass below handles the whole table.
                                            dr.SetAdded();
                                        }
                                    }

                                    var chgDtAdd = dt.GetChanges(DataRowState.Added);
                                    if (chgDtAdd != null)
                                    {
                                        LogInfo("Found " + chgDtAdd.Rows.Count + " row(s) to add in " + dt.TableName + ".");
                                        // Inserts run one per row through the adapter; a row that
                                        // fails stops the update with an exception.
                                        var inserted = da.Update(chgDtAdd);
                                        LogInfo("Inserted " + inserted + " row(s) into " + dt.TableName + ".");
                                    }

                                    var chgDtDel = dt.GetChanges(DataRowState.Deleted);
                                    if (chgDtDel != null)
                                    {
                                        LogInfo("Found " + chgDtDel.Rows.Count + " row(s) to delete in " + dt.TableName + ".");
                                        var deleted = da.Update(chgDtDel);
                                        LogInfo("Deleted " + deleted + " row(s) into " + dt.TableName + ".");
                                    }

                                    var chgDtMod = dt.GetChanges(DataRowState.Modified);
                                    if (chgDtMod != null)
                                    {
                                        LogInfo("Found " + chgDtMod.Rows.Count + " row(s) to modify in " + dt.TableName + ".");
                                        for (var b = 0; b < chgDtMod.Rows.Count; b++)
                                        {
                                            var r = chgDtMod.Rows[b];
                                            for (var c = 0; c < chgDtMod.Columns.Count; c++)
                                            {
                                                LogInfo(chgDtMod.Columns[c].ColumnName + "=" + r[c]);
                                            }
                                        }

                                        var inserted = da.Update(chgDtMod);
                                        LogInfo("Modified " + inserted + " row(s) into " + dt.TableName + ".");
                                    }

                                    var chgDtUnc = dt.GetChanges(DataRowState.Unchanged);
                                    if (chgDtUnc != null)
                                    {
                                        LogInfo("Found " + chgDtUnc.Rows.Count + " unchanged rows in " + dt.TableName + ".");
                                        var inserted = da.Update(chgDtUnc);
                                        LogInfo("Unchanged " + inserted + " row(s) into " + dt.TableName + ".");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (wasConnectionOpen)
                {
                    // Closed only when this method opened it, and also when an update throws.
                    CloseConnection(conn);
                }
            }
        }

        /// <summary>
        ///     Drop the Stored Procedures in the Database
        /// </summary>
        private void RemoveStoredProcedures()
        {
            // Nothing is dropped when the database is absent, so the procedure list is never
            // requested.
            if (!DatabaseExists())
            {
                return;
            }

            var storedProcedures = GetDatabaseProcedures();
            // Counts failures since the last successful drop; a success resets it to zero.
            var failedInARow = 0;
            // Failed procedures move to the end and are tried again after the others, so one can
            // succeed once something else is gone; the loop stops when the list is empty or every
            // remaining name has just failed in a row. Trace [A, B], A fails: [B, A], 1; B drops:
            // [A], 0; A fails: [A], 1, and 1 < 1 ends the loop.
            while (storedProcedures.Count > 0 && failedInARow < storedProcedures.Count)
            {
                var storedProcedure = storedProcedures[0];
                var removed = false;
                // The name from GetDatabaseProcedures is used exactly as given, with no quoting.
                var sql = "DROP PROCEDURE " + storedProcedure;
                try
                {
                    ExecuteSql(sql);
                    removed = true;
                }
                catch (Exception ex)
                {
                    // A failed drop is logged and the loop goes on instead of throwing.
                    LogError(ex.ToString());
                }

                // Remove takes out the first equal entry, which is the one just tried at index 0.
                storedProcedures.Remove(storedProcedure);
                if (!removed)
                {
                    storedProcedures.Add(storedProcedure);
                    failedInARow++;
                }
                else
                {
                    failedInARow = 0;
                }
            }
        }

        /// <summary>
        ///     Generate a sql CREATE TABLE statement for a given table
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns>CREATE TABLE statement for the given table</returns>
        private string GenerateCreateTableScript(DataTable dt)
        {
            var sb = new StringBuilder();
            sb.Append("CREATE TABLE ");
            // The table name goes in unquoted, while each column name is passed through
            // PrepareColumn first.
            sb.Append(dt.TableName);
            sb.Append(" (");
            for (var a = 0; a < dt.Columns.Count; a++)
            {
                var dc = dt.Columns[a];
                var columnName = PrepareColumn(dc.ColumnName);
                var sqlDataTypeString = GetSqlDataType(dc);
                sb.Append(columnName);
                sb.Append(" ");
                sb.Append(sqlDataTypeString);
                // A unique column becomes PRIMARY KEY and gets no NOT NULL; several unique columns
                // would each get PRIMARY KEY.
                if (dc.Unique)
                {
                    sb.Append(" PRIMARY KEY");
                }
                else if (!dc.AllowDBNull)
                {
                    sb.Append(" NOT NULL");
                }

                // A separator goes after every column but the last; e.g. Id (unique) and Name (no
                // nulls) give "CREATE TABLE T (Id <type> PRIMARY KEY, Name <type> NOT NULL);".
                if (a != dt.Columns.Count - 1)
                {
                    sb.Append(", ");
                }
            }

            sb.Append(");");
            return sb.ToString();
        }

        /// <summary>
        /// Finds a database name not yet in use by appending 1, 2, 3 and so on until DatabaseExists
        /// reports false; the loop has no upper limit.
        /// </summary>
        private string GetUniqueDatabaseName()
        {
            // Only the first check uses GetDatabaseName(); every later candidate is built from the
            // DatabaseName property.
            var databaseName = GetDatabaseName();
            var a = 0;
            while (true)
            {
                LogInfo("Checking if database '" + databaseName + "' exists");
                if (!DatabaseExists(databaseName))
                {
                    LogInfo("Database '" + databaseName + "' is unique");
                    break;
                }

                a++;
                switch (Provider.ToLower())
                {
                    case "microsoft.jet.oledb.4.0":
                    case "sqlite":
                        // For file-based providers DatabaseName is a file path, so the counter
                        // goes between the file name and the extension, e.g. "C:\d\app.db" becomes
                        // "C:\d\app1.db", then "C:\d\app2.db".
                        var dir = Path.GetDirectoryName(DatabaseName);
                        if (dir == null)
                        {
                            throw new OleDbHelperException("Failed to get directory name");
                        }

                        var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(DatabaseName);
                        if (fileNameWithoutExtension == null)
                        {
                            throw new OleDbHelperException("Failed to get directory name");
                        }

                        // The suffix is always built from the original DatabaseName, not the last
                        // candidate, so numbers do not pile up, e.g. "db1" is followed by "db2",
                        // not "db12".
                        databaseName = string.Format("{0}{1}{2}", Path.Combine(dir, fileNameWithoutExtension), a, Path.GetExtension(DatabaseName));
                        break;
                    case "sybase.aseoledbprovider":
                    case "sqloledb":
                    case "msoledbsql":
                    case "mysqlprov":
                    case "mssql":
                    case "microsoft.data.sqlclient":
                        // Server databases just get the counter appended, e.g. "Sales", then
                        // "Sales1", "Sales2".
                        databaseName = string.Format("{0}{1}", DatabaseName, a);
                        break;
                    default:
                        throw new OleDbHelperException("Unknown provider: " + Provider);
                }
            }

            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                case "sqlite":
                    // File-based providers return only the bare name, without directory or
                    // extension, e.g. "app1" for "C:\d\app1.db".
                    return Path.GetFileNameWithoutExtension(databaseName);
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                case "mysqlprov":
                case "mssql":
                case "microsoft.data.sqlclient":
                    return databaseName;
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        ///     Get a list of unique database files to avoid overwriting
        /// </summary>
        /// <param name="uniqueDatabaseName">Unique Database Name</param>
        /// <returns>List of unique database files</returns>
        private List<DatabaseFile> GetUniqueDatabaseFiles(string uniqueDatabaseName = null)
        {
            // With no name given, files are named after the current DatabaseName.
            if (uniqueDatabaseName == null)
            {
                uniqueDatabaseName = DatabaseName;
            }

            LogInfo("Server: " + ServerAddress + ", database: " + DatabaseName);
            var uniqueDatabaseFiles = new List<DatabaseFile>();
            // A missing database gets a planned file list built here; an existing one has its real
            // files read back through GetDatabaseFiles.
            if (!DatabaseExists())
            {
                switch (Provider.ToLower())
                {
                    case "mysqlprov":
                        // MySQL gets no planned files, so the method returns an empty list for it.
                        break;
                    case "mssql":
                    case "microsoft.data.sqlclient":
                    case "sqloledb":
                    case "msoledbsql":
                    case "microsoft.jet.oledb.4.0":
                    case "sybase.aseoledbprovider":
                        var databasePath = GetDatabasePath();
                        // Type "D" marks the data file; it goes in GetDatabasePath()'s folder as
                        // <name>_Data.MDF with growth set to 10 percent.
                        var primaryFile = new DatabaseFile
                        {
                            Type = "D",
                            Name = uniqueDatabaseName + "_Data",
                            PathFileName = databasePath + "\\" + uniqueDatabaseName + "_Data.MDF",
                            MaxSizeIn8KbPages = -1,
                            Growth = 10,
                            IsPercentGrowth = true
                        };
                        LogInfo(primaryFile.Name + " " + primaryFile.PathFileName);
                        uniqueDatabaseFiles.Add(primaryFile);
                        // Type "L" marks the log file, placed next to the data file as
                        // <name>_Log.LDF.
                        var logFile = new DatabaseFile
                        {
                            Type = "L",
                            Name = DatabaseName + "_Log",
                            PathFileName = databasePath + "\\" + uniqueDatabaseName + "_Log.LDF",
                            MaxSizeIn8KbPages = -1,
                            Growth = 10,
                            IsPercentGrowth = true
                        };
                        LogInfo(logFile.Name + " " + logFile.PathFileName);
                        uniqueDatabaseFiles.Add(logFile);
                        // The filestream entry is added only when EnableFilestream is set.
                        if (!EnableFilestream)
                        {
                            break;
                        }

                        uniqueDatabaseFiles.Add(CreateDatabaseFilestream(databasePath, uniqueDatabaseName));
                        break;
                    case "sqlite":
                        // For SQLite the single file entry's path is ServerAddress, and it has no
                        // Type.
                        var databaseFile = new DatabaseFile
                        {
                            Name = uniqueDatabaseName,
                            PathFileName = ServerAddress
                        };
                        uniqueDatabaseFiles.Add(databaseFile);
                        break;
                    default:
                        throw new OleDbHelperException("Unknown provider: " + Provider);
                }
            }
            else
            {
                uniqueDatabaseFiles = GetDatabaseFiles();
            }

            // Every entry, planned or read back, goes through MakeUniqueDatabaseFile, which
            // rewrites PathFileName in place when the path is taken.
            foreach (var f in uniqueDatabaseFiles)
            {
                MakeUniqueDatabaseFile(f);
            }

            return uniqueDatabaseFiles;
        }

        /// <summary>
        ///     Add numberic suffix to database file name if database file exists with same name
        /// </summary>
        /// <param name="databaseFile"></param>
        private void MakeUniqueDatabaseFile(DatabaseFile databaseFile)
        {
            bool itemExists;
            // Type "S" is a filestream folder, so an existing folder or an existing file at that
            // path both count as taken.
            if (databaseFile.Type == "S")
            {
                itemExists = DatabaseFolderExists(databaseFile.PathFileName) || DatabaseFileExists(databaseFile.PathFileName);
                LogInfo("Database Filestream '" + databaseFile.PathFileName + "' exists: " + itemExists);
            }
            else
            {
                itemExists = DatabaseFileExists(databaseFile.PathFileName);
                LogInfo("Database File '" + databaseFile.PathFileName + "' exists: " + itemExists);
            }

            // A free path is left exactly as it was.
            if (!itemExists)
            {
                return;
            }

            // Numbering starts at 0, unlike GetUniqueDatabaseName, which starts at 1.
            var a = 0;
            while (true)
            {
                if (databaseFile.PathFileName == null)
                {
                    throw new OleDbHelperException("PathFileName cannot be null");
                }

                string directoryName;
                if (databaseFile.Type == "S")
                {
                    // For a filestream the whole path is the folder, so the counter goes on its
                    // end instead of before an extension.
                    directoryName = databaseFile.PathFileName;
                }
                else
                {
                    directoryName = Path.GetDirectoryName(databaseFile.PathFileName);
                }

                if (directoryName == null)
                {
                    throw new OleDbHelperException("Failed to get directory name");
                }

                string pathFileName;
                if (databaseFile.Type == "S")
                {
                    // Each candidate is built from the original path plus the counter, e.g. "F"
                    // gives "F0", then "F1".
                    pathFileName = string.Format("{0}{1}", directoryName, a);
                    itemExists = DatabaseFolderExists(pathFileName) || DatabaseFileExists(pathFileName);
                    LogInfo("Database Folder '" + pathFileName + "' exists: " + itemExists);
                }
                else
                {
                    // The counter goes between the base name and the extension of the original
                    // path, e.g. "C:\d\x_Data.MDF" gives "C:\d\x_Data0.MDF", then
                    // "C:\d\x_Data1.MDF".
                    pathFileName = Path.Combine(directoryName, string.Format("{0}{1}{2}", Path.GetFileNameWithoutExtension(databaseFile.PathFileName), a, Path.GetExtension(databaseFile.PathFileName)));
                    itemExists = DatabaseFileExists(pathFileName);
                    LogInfo("Database File '" + pathFileName + "' exists: " + itemExists);
                }

                if (!itemExists)
                {
                    if (databaseFile.Type == "S")
                    {
                        // A filestream's logical name is kept equal to its renamed folder's name.
                        databaseFile.Name = FileSystemHelper.FileSystemHelper.GetLastDirectoryName(pathFileName);
                    }

                    // Only the first free candidate is stored, and the method returns at once.
                    databaseFile.PathFileName = pathFileName;
                    return;
                }

                a++;
            }
        }

        /// <summary>
        /// Plans the filestream entry as a "S" folder named &lt;uniqueDatabaseName&gt;_Filestream
        /// under databasePath, with a logical name built from DatabaseName, and makes its path
        /// unique before returning it.
        /// </summary>
        private DatabaseFile CreateDatabaseFilestream(string databasePath, string uniqueDatabaseName)
        {
            var databaseFile = new DatabaseFile
            {
                Type = "S",
                Name = DatabaseName + "_Filestream",
                PathFileName = Path.Combine(databasePath, uniqueDatabaseName + "_Filestream")
            };
            LogInfo(databaseFile.Name + " " + databaseFile.PathFileName);
            // The filestream folder is made unique here and again in the loop in
            // GetUniqueDatabaseFiles; the second check finds the path already free.
            MakeUniqueDatabaseFile(databaseFile);
            return databaseFile;
        }

        /// <summary>
        ///     RetryAction to make sure that we can get a response from a remote data source
        /// </summary>
        /// <param name="action">Action Wrapper</param>
        /// <param name="numberOfRetries">Number of Retries</param>
        /// <param name="waitRetriesInSeconds">Wait Retries in Seconds</param>
        /// <param name="retryDialogCaption">Retry Dialog Caption</param>
        /// <param name="retryDialogMessage">Retry Dialog Message</param>
        public void RetryAction(
            Action action,
            int numberOfRetries,
            int waitRetriesInSeconds,
            string retryDialogCaption,
            string retryDialogMessage)
        {
            // Only the action is checked; the dialog texts may be null.
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            // Zero is treated as one, so the action always runs at least once per round.
            if (numberOfRetries == 0)
            {
                numberOfRetries = 1;
            }

            // This loop ends only by a successful return or a thrown exception; each pass is one
            // round of attempts.
            while (true)
            {
                try
                {
                    // Attempts are counted from 1, so the count in messages is the number of tries
                    // made so far.
                    for (var a = 1; a <= numberOfRetries; a++)
                    {
                        try
                        {
                            action();
                            return;
                        }
                        catch (Exception ex)
                        {
                            // Only OleDbException and SqlException are retried; e.g. with 3
                            // retries and 5 seconds, two failures each wait 5 seconds and the
                            // third is wrapped and thrown.
                            if (ex is OleDbException || ex is SqlException)
                            {
                                var message = ex.GetType() + " thrown after " + a + " attempt(s).";
                                if (a >= numberOfRetries)
                                {
                                    // Wrapping sets InnerException, and the outer catch uses that
                                    // to tell a used-up retry from a direct error.
                                    throw new Exception(message, ex);
                                }

                                LogInfo(message + Environment.NewLine + ex + Environment.NewLine + "Waiting " + waitRetriesInSeconds + " seconds before trying again...");
                                // The wait blocks the calling thread, including a UI thread if
                                // that is where this runs.
                                Thread.Sleep(waitRetriesInSeconds * 1000);
                            }
                            else
                            {
                                // Any other exception leaves the attempt loop at once and reaches
                                // the outer catch unchanged.
                                throw;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Every exception that ends a round is logged before it is rethrown or shown.
                    LogError(e.ToString());
                    // An exception without an inner exception is rethrown unchanged, with no
                    // dialog.
                    if (e.InnerException == null)
                    {
                        // This is the path for exceptions that were not retried, unless such an
                        // exception happens to carry its own inner exception.
                        throw;
                    }

                    // With dialogs turned off, the caption is not used and the dialog message
                    // becomes the exception text.
                    if (!DisplayRetryDialogs)
                    {
                        throw new Exception(retryDialogMessage, e);
                    }

                    // The dialog text has three lines: the caller's message, the wrapper's attempt
                    // count, and the message of the last database error.
                    var dialogMessage = string.Format("{0}\r\n{1}\r\n{2}", retryDialogMessage, e.Message, e.InnerException.Message);
                    // The answer decides whether the outer loop starts another round or the
                    // exception is rethrown.
                    var result = DisplayRetryMessageBox(retryDialogCaption, dialogMessage);
                    // Retry starts a full new round of numberOfRetries attempts; any other answer
                    // rethrows.
                    if (result != DialogResult.Retry)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
