using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using ADODB;
using Microsoft.Extensions.Logging;
using MySql.Data.MySqlClient;
using ProcessHelper;
using ADOX;
using CustomXmlSerializer;
using FileSystemHelper;
using ChangeType = ADOX.ChangeType;
using Column = ADOX.Column;
using DataType = ADOX.DataType;
using MySqlDbType = MySql.Data.MySqlClient.MySqlDbType;
using Process = System.Diagnostics.Process;
using SQLiteException = System.Data.SQLite.SQLiteException;

namespace OleDbHelper
{
	public partial class OleDbHelper : MarshalByRefObject
	{
		/// <summary>
		/// Migrates the internal.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="sourceDataSet">The source data set.</param>
		/// <param name="temp">The temp.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="options">The options.</param>
		/// <exception cref="OleDbHelperException">Database cannot be migrated due to unexpected inconsistencies</exception>
		/// <exception cref="OleDbHelperException">Unknown provider: " + source.Provider</exception>
		private void MigrateInternal(OleDbHelper source, DataSet sourceDataSet, OleDbHelper temp, OleDbHelper destination, MigrateOptions options)
		{
			// Tables come either from the creation scripts or from the source schema, never from
			// both.
			if (options.UseCreationScript)
			{
				LogAndDisplayMessage("Running creation sql script on temporary destination database...");

				foreach (string databaseCreationScriptFile in options.DatabaseCreationScriptFiles)
				{
					// Empty entries in the script list are skipped.
					if (databaseCreationScriptFile.Length > 0)
					{
						temp.RunSqlFile(databaseCreationScriptFile, null, true);
					}
				}
			}
			else
			{
				LogAndDisplayMessage("Creating tables in temporary destination database...");

				// Use the source dataset to replicate the tables in the temp destination
				temp.CreateTables(sourceDataSet);
			} // Retrieve destination database's schema so that we can compare the column data types to the source database's tables

			// The destination schema is read after the tables exist, so that column types can be
			// compared with the source.
			using (DataSet destinationDataSet = new DataSet())
			{
				temp.FillTableSchema(destinationDataSet);

				/* if source database is null then we are defaulting the destination database and 
				   we will skip migrating the data */
				if (sourceDataSet != null)
				{
					/* Read chunks of data from table schema by the specified max reads per cycle and 
					   then write the data to the destination database for each cycle */

					LogAndDisplayMessage("Migrating data in database...");

					// Temporarily disable constraint checking so that the order of data writes does not matter
					sourceDataSet.EnforceConstraints = false;

					// Get a collection of table names
					StringCollection tableNamesCollection = new StringCollection();

					foreach (DataTable dataTable in sourceDataSet.Tables)
					{
						tableNamesCollection.Add(dataTable.TableName);
					}

					// Process all of the table names gathered above
					int errorCounter = 0;
					int previousCount = 0;

					// This is an expensive operation.  The while loop continues until
					// Data is completely transferred or
					// The foreach loop fails to delete a table from the tableNamesCollection
					while (tableNamesCollection.Count > 0)
					{
						// If the foreach loop failed to delete a table from the tableNamesCollection
						// in two consecutive cycles then throw an exception
						if (tableNamesCollection.Count == previousCount)
						{
							errorCounter++;
						}
						else
						{
							errorCounter = 0;
						}

						// The counter reaches 2 only after two passes in a row that removed no
						// table.
						if (errorCounter >= 2)
						{
							throw new OleDbHelperException("Database cannot be migrated due to unexpected inconsistencies");
						}

						previousCount = tableNamesCollection.Count;
						string currentTableName = tableNamesCollection[0];

						// Define the table that will have a max amount of records read
						string strTableName = currentTableName;

						// Get escaped table name
						string strEscapedTableName = source.GetEscapedTableName(strTableName);

						// Set the culture for an English speaking US user since unknown culture cost a lot of time when writing datetime data to destination database
						Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

						LogAndDisplayMessage(string.Format("Migrating data in database table \"{0}\"...", strTableName));

						// Set to true when the current table is readded to the bottom of the queue to avoid an "out of memory" condition on very large databases.
						bool bTableReadded = false;

						LogInfo(strTableName);

						// If the table is no longer in the dataset, reload the schema from the
						// source before indexing it by name.
						if (!sourceDataSet.Tables.Contains(strTableName))
						{
							LogAndDisplayMessage("Retrieving database schema from source database...");

							// Repopulate dataset from source database schema
							sourceDataSet = source.GetSchema();
						}

						// Data value equal to any int32 >= 0 indicates the number of rows to append
						int rowsAdded = options.MaxRowsPerRead;

						// Loop through queries until MaxRowsPerRead is less than the number of records added
						DataColumn primaryKeyDataColumn = null;
						string primaryKeyValue = null;
						object lastPrimaryKey = null;

						if (sourceDataSet.Tables[strTableName].PrimaryKey.Length > 0)
						{
							primaryKeyDataColumn = sourceDataSet.Tables[strTableName].PrimaryKey[0];
						}

						bool outOfMemoryExceptionThrown = false;

						// Keep reading while a full chunk came back or the last fill ran out of
						// memory. A short chunk, for example 400 rows when 1000 are allowed, means
						// the table has no more rows.
						while (rowsAdded == options.MaxRowsPerRead || outOfMemoryExceptionThrown)
						{
							// Make sure we remove loop protection due to OutOfMemoryException on large dataset tables
							outOfMemoryExceptionThrown = false;

							string selectSql;

							// If primaryKeyDataColumn is null then we could not find the primary key for the tables schema
							// so select all records.  Generally, primaryKeyDataColumn will never be null since mircosoft access
							// conversion assistant scripts force a primary key for all tables.
							if (primaryKeyDataColumn == null)
							{
								selectSql = string.Format("SELECT * FROM {0}", strEscapedTableName);
							}
							else
							{
								// Select a specified amount of rows

								switch (source.Provider.ToLower())
								{
									case "mssql":
									case "microsoft.data.sqlclient":
									case "microsoft.jet.oledb.4.0":
									case "sybase.aseoledbprovider":
									case "msoledbsql":
									case "sqloledb":

										// Select the top N rows where the primaryKeyColumn is not included in the subset.
										// In the following statements
										// If we are migrating data then the Tables[0].PrimaryKey[0] is determined by the
										// source database.  Thus, primaryKeyColumn will exist.
										// If we were not migrating data then SetPrimaryKeys() would not get called because
										// no source primary key could be determined
										if (string.IsNullOrEmpty(primaryKeyValue))
										{
											// For a Guid key, the lower bound starts at the empty
											// Guid.
											if (primaryKeyDataColumn.DataType == typeof(Guid))
											{
												primaryKeyValue = Guid.Empty.ToString();
											}

											selectSql = "SELECT TOP " + options.MaxRowsPerRead + " * FROM " + strEscapedTableName + " ORDER BY " + primaryKeyDataColumn.ColumnName;
										}
										else
										{
											string dataType = primaryKeyDataColumn.DataType.FullName;

											// String, date and Guid keys are quoted, and embedded
											// quotes are doubled. Other key types go into the SQL
											// as their plain ToString text.
											if (dataType == "System.String" || dataType == "System.DateTime" || dataType == "System.Guid")
											{
												selectSql = "SELECT TOP " + options.MaxRowsPerRead + " * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > '" + PrepareValue(primaryKeyValue) + "' ORDER BY " + primaryKeyDataColumn.ColumnName;
											}
											else
											{
												selectSql = "SELECT TOP " + options.MaxRowsPerRead + " * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > " + primaryKeyValue + " ORDER BY " + primaryKeyDataColumn.ColumnName;
											}
										}

										break;
									case "mysqlprov":

										//Select the limit N rows
										//In the following statements

										if (string.IsNullOrEmpty(primaryKeyValue))
										{
											selectSql = "SELECT * FROM " + strEscapedTableName + " ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
										}
										else
										{
											string dataType = primaryKeyDataColumn.DataType.FullName;

											// On MySQL string keys are quoted. Date and Guid keys are
											// passed as a parameter, so they compare in the form the
											// provider stores. Other key types go into the SQL unquoted.
											if (dataType == "System.String")
											{
												selectSql = "SELECT * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > '" + PrepareValue(primaryKeyValue) + "' ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
											}
											else if (dataType == "System.DateTime" || dataType == "System.Guid")
											{
												selectSql = "SELECT * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > @PrimaryKeyValue ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
											}
											else
											{
												selectSql = "SELECT * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > " + primaryKeyValue + " ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
											}
										}

										break;
									case "sqlite":
										//Select the limit N rows
										//In the following statements

										if (string.IsNullOrEmpty(primaryKeyValue))
										{
											selectSql = "SELECT * FROM " + strEscapedTableName + " ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
										}
										else
										{
											string dataType = primaryKeyDataColumn.DataType.FullName;

											// On SQLite keys are given as in the MySQL branch: a Guid key
											// is stored as a blob and a date key as text of its own form.
											if (dataType == "System.String")
											{
												selectSql = "SELECT * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > '" + PrepareValue(primaryKeyValue) + "' ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
											}
											else if (dataType == "System.DateTime" || dataType == "System.Guid")
											{
												selectSql = "SELECT * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > @PrimaryKeyValue ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
											}
											else
											{
												selectSql = "SELECT * FROM " + strEscapedTableName + " WHERE " + primaryKeyDataColumn.ColumnName + " > " + primaryKeyValue + " ORDER BY " + primaryKeyDataColumn.ColumnName + " LIMIT " + options.MaxRowsPerRead;
											}
										}

										break;
									default:
										throw new OleDbHelperException("Unknown provider: " + source.Provider);
								}
							}

							// This only needs to be shown if debugging
							LogInfo(selectSql);

							// Retrieve data chunk from source database

							bool outOfMemory = false;

							string retryMessage = string.Format("Failed to retrieve data from the database table: {0}.{1}.\r\nPlease close all external connections to the database and then try again.", source.DatabaseName, strTableName);
							// The fill is retried, and the user is prompted with the retry
							// message, when the source cannot be read, for example while other
							// connections hold it.
							RetryAction(() =>
							{
								using (DbDataAdapter da = source.CreateDataAdapter(selectSql))
								{
									// A timeout of zero lets large chunk reads run without a
									// command timeout.
									da.SelectCommand.CommandTimeout = 0;

									// A date or Guid key of the MySQL and SQLite statements is
									// given as the key value of the last row read.
									if (selectSql.Contains("@PrimaryKeyValue"))
									{
										DbParameter parameter = da.SelectCommand.CreateParameter();
										parameter.ParameterName = "@PrimaryKeyValue";
										parameter.Value = lastPrimaryKey;
										da.SelectCommand.Parameters.Add(parameter);
									}

									try
									{
										switch (source.Provider.ToLower())
										{
											case "mssql":
											case "sqloledb":
											case "msoledbsql":
											case "microsoft.data.sqlclient":
											case "microsoft.jet.oledb.4.0":
											case "sybase.aseoledbprovider":
											case "mysqlprov":
											case "sqlite":
												rowsAdded = da.Fill(sourceDataSet, strTableName);
												break;
											default:
												throw new OleDbHelperException("Unknown provider: " + source.Provider);
										}
									}
									catch (OutOfMemoryException outOfMemoryException)
									{
										GC.Collect();
										outOfMemoryExceptionThrown = true;
										LogInfo(outOfMemoryException.ToString());

										// After an out-of-memory failure, the rows already in the
										// table count as this chunk. When none were read, the
										// table is requeued instead of ending the read loop.
										if ((rowsAdded = sourceDataSet.Tables[strTableName].Rows.Count) == 0)
										{
											outOfMemory = true;
										}
									}
								}
							}, NumberOfRetries, WaitRetriesInSeconds, "Failed to retrieve data from the database", retryMessage);

							// If out of memory resulted in no data gathered then move table to the end of the
							// line to allow previously read memory to be reclaimed.
							if (outOfMemory)
							{
								// Wait to allow time to recover memory first
								Thread.Sleep(WaitRetriesInSeconds);
								// Remove and put table at bottom of the line for reading again on next pass
								tableNamesCollection.Remove(currentTableName);
								tableNamesCollection.Add(currentTableName);
								bTableReadded = true;
								break;
							}

							LogInfo("Number of rows added: " + rowsAdded);

							// Update the destination datatable using the source data...
							LogInfo("Updating and committing dataset to destination database");

							LogNumberOfOpenConnections(temp, "before UpdateAndCommitData");

							// Use internal method to update destination database
							if ((rowsAdded > 0) && (primaryKeyDataColumn != null))
							{
								// Record the key of the last row of this chunk; the next query
								// starts strictly after it. With 1000 rows per read, the key at
								// row index 999 becomes the lower bound of the following chunk.
								lastPrimaryKey = sourceDataSet.Tables[strTableName].Rows[rowsAdded - 1][primaryKeyDataColumn];
								primaryKeyValue = lastPrimaryKey.ToString();
							}

							UpdateAndCommitData(options.DatabaseUpdateAssembly, options.DatabaseUpdateClassName, source, temp, destinationDataSet, sourceDataSet);

							LogNumberOfOpenConnections(temp, "after UpdateAndCommitData");

							// Clear the current table if not finished reading from the table, otherwise we
							// will remove the table from the operation queue in the last block
							if (sourceDataSet.Tables.Contains(strTableName) && sourceDataSet.Tables[strTableName].Rows.Count > 0)
							{
								LogInfo("Re-adding table: " + currentTableName);
								sourceDataSet.Tables[strTableName].Rows.Clear();

								// Move the current table to the end of the line so that all tables have something migrated.
								tableNamesCollection.Remove(currentTableName);
								tableNamesCollection.Add(currentTableName);

								bTableReadded = true;
								break;
							}
						}

						// If we had to break before finishing data selection
						// due to a change in table then we should skip deleting
						// the current table from the tableNamesCollection
						if (!bTableReadded)
						{
							LogInfo("Removing table: " + currentTableName);

							// At this point the table has been successfully migrated so
							// Remove the the current table from the operation queue
							tableNamesCollection.Remove(currentTableName);
						}

						LogInfo("nRowsAdded=" + rowsAdded + " nMaxRowsPerRead=" + options.MaxRowsPerRead);
					}

					// Check to see if any row data was placed into the destination database
					bool noData = true;

					// Every chunk is cleared after it is written, so rows still present here were
					// never committed and the migration fails.
					for (int iCounter = 0; iCounter < sourceDataSet.Tables.Count; iCounter++)
					{
						DataTable dataTable = sourceDataSet.Tables[iCounter];

						if (dataTable.Rows.Count > 0)
						{
							LogInfo(dataTable.TableName);
							foreach (DataRow dataRow in dataTable.Rows)
							{
								for (int iCounter2 = 0; iCounter2 < dataTable.Columns.Count; iCounter2++)
								{
									LogInfo(dataRow[iCounter2].ToString());
								}
							}

							noData = false;
						}
					}

					if (!noData)
					{
						throw new OleDbHelperException("Could not update database.");
					}

					// This runs only after all data is committed and before constraints are
					// applied.
					BeforeApplyConstraints(options.DatabaseUpdateAssembly, options.DatabaseUpdateClassName, temp);
				}
				else if (!string.IsNullOrEmpty(options.DatabaseDefaultDataScript))
				{
					LogAndDisplayMessage("Running default data sql script on destination database...");
					temp.RunSqlFile(options.DatabaseDefaultDataScript, null, true);
				}
			}

			// Constraints, stored procedures and indexes are applied after the data load, so that
			// data order and index upkeep do not slow or block the inserts.
			ApplyConstraints(temp, options.DatabaseConstraintsCreationScript);

			if (!string.IsNullOrEmpty(options.DatabaseStoredProcedureFiles))
			{
				// Stored procedure files are a semicolon-separated list.
				List<string> storedProceduresFiles = new List<string>(options.DatabaseStoredProcedureFiles.Split(';'));
				temp.AddStoredProcedures(storedProceduresFiles);
			}

			if (!string.IsNullOrEmpty(options.DatabaseIndexFiles))
			{
				string[] seperateIndexFiles = options.DatabaseIndexFiles.Split(';');

				foreach (string databaseIndexFile in seperateIndexFiles)
				{
					if (databaseIndexFile.Length > 0)
					{
						LogAndDisplayMessage("Running index sql script files on destination database: " + databaseIndexFile);
						temp.RunSqlFile(databaseIndexFile, null, true);
					}
				}
			}

			// Up to this point all work has been performed on the temp database.  Now we can
			// move the temp database to the destination database.  During this time we can check to see
			// if the database already exists and then delete the database.  Then move the temp database to the destination
			if (!temp.IsSameConnection(destination))
			{
				LogAndDisplayMessage("Moving database...");
				temp.MoveDatabase(destination);
			}

			// Permissions are granted only for Windows authentication or SQLite destinations, and
			// only when file permissions are requested.
			if (!string.IsNullOrEmpty(options.GrantPermission) && (destination.UsesWindowsAuthentication || destination.Provider.ToLower() == "sqlite"))
			{
				if (options.GrantPermissionsOnDatabaseFiles)
				{
					// The destination database must support windows authentication and must be an access database to support
					// granting workgroup permissions.  An exception is thrown if these criteria are not met.
					LogAndDisplayMessage("Granting permissions on database...");
					destination.GrantPermission(options.GrantPermission, options.GrantPermissionUserDomain, options.GrantPermissionUserName);

				}
			}

			// Remove database file when migrating since the database will no longer be used
			if ((source.Provider != destination.Provider) ||
				(string.Compare(source.DatabaseName, destination.DatabaseName, StringComparison.OrdinalIgnoreCase) != 0))
			{
				LogAndDisplayMessage("Deleting source database...");
				source.DeleteDatabase();
			}

			LogAndDisplayMessage("Finalizing database...");
			// Notifies the update class that the destination is final.
			OnUpdated(options.DatabaseUpdateAssembly, options.DatabaseUpdateClassName, destination);
		}

		/// <summary>
		/// Displays the number of open connections to a database
		/// </summary>
		/// <param name="databaseHelper"></param>
		/// <param name="uniqueIdentifier"></param>
		private void LogNumberOfOpenConnections(OleDbHelper databaseHelper, string uniqueIdentifier)
		{
			// Counting open connections is done only with detailed logging, so normal runs skip
			// the query.
			if (databaseHelper.DetailedLogging)
			{
				LogConnection(string.Format("{0} {1} {2} open connections: {3}", databaseHelper.ServerAddress, databaseHelper.DatabaseName, uniqueIdentifier, databaseHelper.GetNumberOfOpenConnections()));
			}
		}

		/// <summary>
		/// Applies constraints from an .SQL script file.
		/// </summary>
		/// <param name="tempDatabaseDestination">The temp database destination.</param>
		/// <param name="constraintsScript">The constraints script.</param>
		private void ApplyConstraints(OleDbHelper tempDatabaseDestination, string constraintsScript)
		{
			if (string.IsNullOrEmpty(constraintsScript))
			{
				return;
			}

			// Constraint scripts are a semicolon-separated list of files, run in order on the temp
			// database.
			string[] constraintsScripts = constraintsScript.Split(';');

			foreach (string constraintsScript2 in constraintsScripts)
			{
				// Since multiple files might be specified, we need to check for an empty string since
				// the ; delimited list could result in an empty string
				if (string.IsNullOrEmpty(constraintsScript2))
				{
					// An empty entry ends processing of the list, so any later entries are not
					// run.
					return;
				}

				LogAndDisplayMessage("Running constraints creation sql script on destination database: " + constraintsScript2);
				tempDatabaseDestination.RunSqlFile(constraintsScript2, null, true);
			}
		}

		/// <summary>
		/// The connection options.
		/// </summary>
		private readonly Dictionary<string, string> connectionOptions = new Dictionary<string, string>();

		#region Constructors

		public bool DetailedLogging { get; set; } = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="OleDbHelper"/> class.
		/// </summary>
		/// <param name="logger">The logger.</param>
		public OleDbHelper(ILogger logger = null)
		{
			// Defaults are 5 retries with a 30 wait between them. Creating MySqlUtilities here
			// means the property setters called during parsing can always reach it.
			this.NumberOfRetries = 5;
			this.WaitRetriesInSeconds = 30;
			this.MySqlUtilities = new MySqlUtilities(logger);
			this.logger = logger;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OleDbHelper"/> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="logger">The logger.</param>
		public OleDbHelper(string connectionString, ILogger logger = null) : this(logger)
		{
			this.OriginalConnectionString = connectionString;
			// Parsing is a plain split on ';' and '='. A value that itself contains either
			// character is cut at that point.
			string[] arrParam = connectionString.Split(';');

			foreach (string strPair in arrParam)
			{
				string[] arrPair = strPair.Split('=');
				string key = arrPair[0];

				// Empty segments, such as the one after a trailing ';', are ignored.
				if (string.IsNullOrEmpty(key))
				{
					continue;
				}

				string value = null;

				// A key with no '=' gets a null value.
				if (arrPair.Length > 1)
				{
					value = arrPair[1];
				}

				// Keys match in any case. The spelling that was found is remembered so the string
				// can be rebuilt with the same key names.
				switch (key.ToLower())
				{
					case "provider":
						providerKey = "provider";
						Provider = value;
						break;
					case "data source":
						databaseServerKey = "data source";
						ServerAddress = value;
						break;
					case "server":
						databaseServerKey = "server";
						ServerAddress = value;
						break;
					case "address":
						databaseServerKey = "address";
						ServerAddress = value;
						break;
					case "addr":
						databaseServerKey = "addr";
						ServerAddress = value;
						break;
					case "network address":
						databaseServerKey = "network address";
						ServerAddress = value;
						break;
					case "initial catalog":
						databaseKey = "initial catalog";
						DatabaseName = value;
						break;
					case "catalog":
						databaseKey = "catalog";
						DatabaseName = value;
						break;
					case "database":
						databaseKey = "database";
						DatabaseName = value;
						break;
					case "integrated security":
						securityKey = "integrated security";
						serverAuthentication = value;
						break;
					case "trusted_connection":
						securityKey = "trusted_connection";
						serverAuthentication = value;
						break;
					case "user id":
						usernameKey = "user id";
						UserName = value;
						break;
					case "uid":
						usernameKey = "uid";
						UserName = value;
						break;
					case "password":
						passwordKey = "password";
						Password = value;
						break;
					case "pwd":
						passwordKey = "pwd";
						Password = value;
						break;
					case "pooling":

						if (value != null)
						{
							// Pooling=false sets DisableConnectionPooling to true. A value that is
							// not a boolean makes bool.Parse throw.
							DisableConnectionPooling = !bool.Parse(value);
						}

						break;
					default:
						// Unknown keys are kept as they are and passed on. A repeated unknown key
						// makes Dictionary.Add throw.
						connectionOptions.Add(key, value);
						break;
				}
			}

			// Every non-empty connection string must name a provider. An empty string is allowed
			// so that the instance can be set up later.
			if (Provider == null && connectionString != string.Empty)
			{
				throw new OleDbHelperException("Provider not specified in connection string");
			}
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="OleDbHelper" /> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="grantPermissionsOnDatabaseFiles">if set to <c>true</c> [grant permissions on database files].</param>
		/// <param name="databaseServiceUsername">The database service username.</param>
		/// <param name="serverDomain">The server domain.</param>
		/// <param name="serverUsername">The server username.</param>
		/// <param name="serverPassword">The server password.</param>
		/// <param name="logger">The logger.</param>
		public OleDbHelper(string connectionString, bool grantPermissionsOnDatabaseFiles, string databaseServiceUsername, string serverDomain, string serverUsername, string serverPassword, ILogger logger = null) : this(connectionString, logger)
		{
			this.grantPermissionsOnDatabaseFiles = grantPermissionsOnDatabaseFiles;
			this.databaseServiceUsername = databaseServiceUsername;
			this.serverDomain = serverDomain;
			this.serverUsername = serverUsername;
			this.serverPassword = serverPassword;
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when [display message].
		/// </summary>
		public event DisplayMessageEventHandler DisplayMessage;

		/// <summary>
		/// Occurs when [log message].
		/// </summary>
		public event LogMessageEventHandler LogMessage;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the provider.
		/// </summary>
		/// <value>The name of the provider.</value>
		public string ProviderName { get; set; }

		/// <summary>
		/// Gets or sets the number of retries.
		/// </summary>
		/// <value>The number of retries.</value>
		public int NumberOfRetries { get; set; }

		/// <summary>
		/// Gets or sets the wait retries in seconds.
		/// </summary>
		/// <value>The wait retries in seconds.</value>
		public int WaitRetriesInSeconds { get; set; }

		/// <summary>
		/// The collation to use for this database
		/// </summary>
		public string Collation { get; set; }

		/// <summary>
		/// Gets or sets the provider.
		/// </summary>
		/// <value>The provider.</value>
		public string Provider
		{
			get
			{
				return provider;
			}
			set
			{
				// Aliases are normalised to one Provider key plus the ADO.NET invariant name. For
				// example, "MySql.Data.MySqlClient" becomes Provider "mysqlprov" and ProviderName
				// "mysql.data.mysqlclient". Unlisted values are kept as given and leave
				// ProviderName unchanged.
				switch (value.ToLower())
				{
					case "mssql":
					case "system.data.sqlclient":
						value = "mssql";
						ProviderName = "system.data.sqlclient";
						break;
					case "microsoft.data.sqlclient":
						value = "microsoft.data.sqlclient";
						ProviderName = "microsoft.data.sqlclient";
						break;
					case "mysqlprov":
					case "mysql.data.mysqlclient":
						value = "mysqlprov";
						ProviderName = "mysql.data.mysqlclient";
						break;
					case "system.data.sqlite.ef6":
					case "sqlite":
						value = "sqlite";
						ProviderName = "system.data.sqlite.ef6";
						break;
				}
				provider = value;
			}
		}

		/// <summary>
		/// Gets the provider less connection string.
		/// </summary>
		public string ProviderLessConnectionString
		{
			get
			{
				return BuildConnectionString(false, true, false);
			}
		}

		/// <summary>
		/// Gets the provider less connection string with integrated security.
		/// </summary>
		public string ProviderLessConnectionStringWithIntegratedSecurity
		{
			get
			{
				return BuildConnectionString(false, true, true);
			}
		}

		/// <summary>
		/// Gets the entity framework provider connection string.
		/// </summary>
		public string EntityFrameworkProviderConnectionString
		{
			get
			{
				return BuildEntityFrameworkProviderConnectionString(null);
			}
		}

		/// <summary>
		/// Gets the connection string.
		/// </summary>
		/// <value>The connection string.</value>
		public string ConnectionString
		{
			get
			{
				return BuildConnectionString(true, true, false);
			}
		}

		/// <summary>
		/// Gets a value indicating whether [uses windows authentication].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [uses windows authentication]; otherwise, <c>false</c>.
		/// </value>
		public bool UsesWindowsAuthentication
		{
			get
			{
				if (string.IsNullOrEmpty(serverAuthentication))
				{
					return false;
				}

				// Any value other than "false", such as "SSPI" or "true", counts as Windows
				// authentication. A missing value does not.
				return serverAuthentication.ToLower() != "false";
			}
		}

		/// <summary>
		/// Connection string to the master database
		/// </summary>
		/// <value>The master connection string.</value>
		public string MasterConnectionString
		{
			get
			{
				return BuildConnectionString(true, GetMasterDatabaseName(), true, false);
			}
		}

		/// <summary>
		/// Gets the master OleDb connection string from which the MasterConnectionString is derived.
		/// </summary>
		/// <value>The master OleDb connection string.</value>
		public string MasterOleDbConnectionString
		{
			get
			{
				return GetOleDbConnectionString(GetMasterDatabaseName());
			}
		}

		/// <summary>
		/// Gets the OleDb connection string from which the ConnectionString is derived.
		/// </summary>
		/// <value>The provider connection string.</value>
		public string OleDbConnectionString
		{
			get
			{
				return GetOleDbConnectionString(DatabaseName);
			}
		}

		/// <summary>
		/// Gets the original connection string.
		/// </summary>
		/// <value>The original connection string.</value>
		public string OriginalConnectionString { get; }

		/// <summary>
		/// Gets the name of the database.
		/// </summary>
		/// <value>The name of the database.</value>
		public string DatabaseName
		{
			get
			{
				return databaseName;
			}
			set
			{
				databaseName = value;
				// Database, server and credential setters copy the new value into MySqlUtilities,
				// so that MySQL operations stay in sync with this instance.
				MySqlUtilities.DatabaseName = value;
			}
		}

		/// <summary>
		/// Gets the server's name or network address.
		/// </summary>
		/// <value>The server.</value>
		public string ServerAddress
		{
			get
			{
				return serverAddress;
			}
			internal set
			{
				serverAddress = value;
				MySqlUtilities.ServerAddress = value;
			}
		}

		/// <summary>
		/// Gets the user id (username).
		/// </summary>
		/// <value>The user id.</value>
		public string UserName
		{
			get
			{
				return username;
			}
			internal set
			{
				username = value;
				MySqlUtilities.Username = value;
			}
		}

		/// <summary>
		/// Gets the password.
		/// </summary>
		/// <value>The password.</value>
		public string Password
		{
			get
			{
				return password;
			}
			internal set
			{
				password = value;
				MySqlUtilities.Password = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [disable connection pooling].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [disable connection pooling]; otherwise, <c>false</c>.
		/// </value>
		public bool DisableConnectionPooling { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [auto shrink].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [auto shrink]; otherwise, <c>false</c>.
		/// </value>
		public bool AutoShrink { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [auto close].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [auto close]; otherwise, <c>false</c>.
		/// </value>
		public bool AutoClose { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [display retry dialogs].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [display retry dialogs]; otherwise, <c>false</c>.
		/// </value>
		public bool DisplayRetryDialogs { get; set; } = true;

		/// <summary>
		/// Gets or sets a value indicating whether [set retry dialog owner by process name].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [set retry dialog owner by process name]; otherwise, <c>false</c>.
		/// </value>
		public bool SetRetryDialogOwnerByProcessName { get; set; }

		/// <summary>
		/// Gets or sets the name of the retry dialog owner process.
		/// </summary>
		/// <value>The name of the retry dialog owner process.</value>
		public string RetryDialogOwnerProcessName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether filestream should be enabled.
		/// </summary>
		public bool EnableFilestream { get; set; }

		/// <summary>
		/// Gets or sets the my SQL utilities.
		/// </summary>
		/// <value>The my SQL utilities.</value>
		private MySqlUtilities MySqlUtilities { get; set; }

		/// <summary>
		/// Gets a value indicating whether [has persistent connection].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [has persistent connection]; otherwise, <c>false</c>.
		/// </value>
		private bool HasPersistentConnection
		{
			get
			{
				// A connection counts as persistent only while it is open. A closed instance is
				// reused by EstablishPersistentConnection.
				return PersistentConnection != null && PersistentConnection.State == ConnectionState.Open;
			}
		}

		/// <summary>
		/// Gets or sets the persistent connection.
		/// </summary>
		/// <value>The persistent connection.</value>
		private IDbConnection PersistentConnection { get; set; }

		/// <summary>
		/// Gets the SQL bulk copy connection string.
		/// </summary>
		/// <value>The SQL bulk copy connection string.</value>
		private string SqlBulkCopyConnectionString
		{
			get
			{
				return BuildConnectionString(false, false, false);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Builds the connection string.
		/// </summary>
		/// <param name="provider">The provider.</param>
		/// <param name="serverAddress">The server address.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <param name="security">The security.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="disableConnectionPooling">if set to <c>true</c> [disable connection pooling].</param>
		/// <returns>The connection string.</returns>
		public static string BuildConnectionString(string provider, string serverAddress, string databaseName, string security, string username, string password, bool disableConnectionPooling = false)
		{
			return BuildConnectionString(true, provider, serverAddress, databaseName, security, username, password, disableConnectionPooling, false, null);
		}

		/// <summary>
		/// Builds the connection string without the provider.
		/// </summary>
		/// <param name="provider">The provider.</param>
		/// <param name="serverAddress">The server address.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <param name="security">The security.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="disableConnectionPooling">if set to <c>true</c> [disable connection pooling].</param>
		/// <param name="alwaysIncludeIntegratedSecurity">if set to <c>true</c> [always include integrated security].</param>
		/// <returns>The provider less connection string.</returns>
		public static string BuildProviderLessConnectionString(string provider, string serverAddress, string databaseName, string security, string username, string password, bool disableConnectionPooling = true, bool alwaysIncludeIntegratedSecurity = false)
		{
			return BuildConnectionString(false, provider, serverAddress, databaseName, security, username, password, disableConnectionPooling, alwaysIncludeIntegratedSecurity, null);
		}

		/// <summary>
		/// Builds the entity framework connection string.
		/// </summary>
		/// <param name="provider">The provider.</param>
		/// <param name="serverAddress">The server address.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <param name="security">The security.</param>
		/// <param name="username">The username.</param>
		/// <param name="password">The password.</param>
		/// <param name="disableConnectionPooling">if set to <c>true</c> [disable connection pooling].</param>
		/// <param name="additionalConnectionOptions">The additional connection options.</param>
		/// <returns>The connection string.</returns>
		public static string BuildEntityFrameworkProviderConnectionString(string provider, string serverAddress, string databaseName, string security, string username, string password, bool disableConnectionPooling = true, Dictionary<string, string> additionalConnectionOptions = null)
		{
			if (additionalConnectionOptions == null)
			{
				additionalConnectionOptions = new Dictionary<string, string>();
			}

			switch (provider.ToLower())
			{
				case "mssql":
				case "system.data.sqlclient":
				case "microsoft.data.sqlclient":
					// These Add calls throw if the caller's dictionary already holds the same key.
					// The caller's dictionary is modified in place.
					additionalConnectionOptions.Add("MultipleActiveResultSets", "True");
					additionalConnectionOptions.Add("App", "EntityFramework");
					break;
				case "sqlite":
				case "system.data.sqlite.ef6":
					additionalConnectionOptions.Add("useutf16encoding", "True");
					break;
			}

			return BuildConnectionString(false, provider, serverAddress, databaseName, security, username, password, disableConnectionPooling, false, additionalConnectionOptions);
		}

		/// <summary>
		/// Creates an instance of the <see cref="OleDbHelper" /> class.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="grantPermissionsOnDatabaseFiles">if set to <c>true</c> [grant permissions on database files].</param>
		/// <param name="databaseServiceUsername">The database service username.</param>
		/// <param name="serverDomain">The server domain.</param>
		/// <param name="serverUsername">The server username.</param>
		/// <param name="serverPassword">The server password.</param>
		/// <param name="logger">The logger.</param>
		/// <returns>The new instance of the <see cref="OleDbHelper" /> class.</returns>
		public static OleDbHelper Create(string connectionString, bool grantPermissionsOnDatabaseFiles = false, string databaseServiceUsername = null, string serverDomain = null, string serverUsername = null, string serverPassword = null, ILogger logger = null)
		{
			return new OleDbHelper(connectionString, grantPermissionsOnDatabaseFiles, databaseServiceUsername, serverDomain, serverUsername, serverPassword, logger);
		}

		/// <summary>
		/// Gets the SQL as a stored procedure.
		/// </summary>
		/// <param name="storedProcedureName">Name of the stored procedure.</param>
		/// <param name="sql">The SQL.</param>
		/// <returns>The SQL as a stored procedure.</returns>
		public static string GetSqlAsStoredProcedure(string storedProcedureName, string sql)
		{
			// The wrapper declares an @ReturnCode output parameter and sets the session language
			// to us_english, so the body parses dates the same way everywhere.
			string[] lines = new[]
			{
				string.Format("CREATE PROCEDURE {0}", storedProcedureName),
				"@ReturnCode int OUT",
				"AS",
				"BEGIN",
				"SET LANGUAGE us_english",
				sql,
				"END"
			};

			return string.Join(Environment.NewLine, lines);
		}

		/// <summary>
		/// Gets the SQL delimiter.
		/// </summary>
		/// <param name="dataType">Type of the data.</param>
		/// <returns>The SQL delimiter.</returns>
		public static string GetSqlDelimiter(string dataType)
		{
			string delimiter = string.Empty;

			switch (dataType)
			{
				// Strings/Chars/Datetimes need ' delimiters
				case "System.Char":
				case "System.String":
				case "System.DateTime":
				case "System.TimeSpan":
					delimiter = "'";
					break;
			}

			return delimiter;
		}

		/// <summary>
		/// Prepares the column.
		/// </summary>
		/// <param name="columnName">Name of the column.</param>
		/// <returns>The prepared column.</returns>
		public static string PrepareColumn(string columnName)
		{
			switch (columnName)
			{
				// Password and General are always bracketed, and so is any name containing a
				// space. Other names are returned unchanged.
				case "Password":
					columnName = "[Password]";
					break;
				case "General":
					columnName = "[General]";
					break;
				default:

					if (columnName.IndexOf(" ", StringComparison.Ordinal) >= 0)
					{
						columnName = "[" + columnName + "]";
					}
					break;
			}
			return columnName;
		}

		/// <summary>
		/// Prepares the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>The prepared value.</returns>
		public static string PrepareValue(string value)
		{
			// Doubling single quotes keeps a value inside a quoted SQL literal. For example,
			// O'Brien becomes O''Brien.
			return value.Replace("'", "''");
		}

		/// <summary>
		/// Updates the sql scripts to work with earlier versions
		/// of our products
		/// </summary>
		/// <param name="sqlFilePath">The SQL file path.</param>
		/// <param name="databaseName">Name of the database.</param>
		/// <param name="defaultDataPath">The default data path.</param>
		public static void UpdateForCompatibility(string sqlFilePath, string databaseName, string defaultDataPath = null)
		{
			// Do not perform case sensitive replacement in case updated scripts are different case. Should otherwise not present a problem.
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, ":setvar", string.Empty, true, false);
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, ":on error exit", string.Empty, true, false);
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, "$(DatabaseName)", databaseName, false, false);
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, "$(__IsSqlCmdEnabled)", "True", false, false);
			// Drops the N prefix from string literals but restores it for sp_executesql, which
			// requires a Unicode argument.
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, " n'", " '", false, true);
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, "(n'", "('", false, true);
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, "sp_executesql '", "sp_executesql N'", false, true);
			// Database creation and removal are stripped, because the target database is managed
			// by this class.
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, "drop database", string.Empty, true, false);
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, "create database", string.Empty, true, false);
			FileSystemHelper.FileSystemHelper.FindAndReplace(sqlFilePath, "$(DefaultDataPath)", defaultDataPath, false, true);
		}

		/// <summary>
		/// Gets the entity framework provider connection string.
		/// </summary>
		/// <param name="additionalConnectionOptions">The additional connection options.</param>
		/// <returns>The entity framework provider connection string.</returns>
		public string GetEntityFrameworkProviderConnectionString(Dictionary<string, string> additionalConnectionOptions)
		{
			return BuildEntityFrameworkProviderConnectionString(additionalConnectionOptions);
		}

		/// <summary>
		/// Establishes a persistent connection (not from the connection pool).
		/// </summary>
		/// <returns>True if connection was established, false if not.</returns>
		public bool EstablishPersistentConnection()
		{
			// Returns false without doing anything when a connection is already open. Otherwise it
			// closes any stale connection, reuses or creates it, and opens it with retries.
			if (HasPersistentConnection)
			{
				return false;
			}

			ClosePersistentConnection();

			if (PersistentConnection == null)
			{
				PersistentConnection = CreateConnection(OleDbConnectionString, null);
			}

			RetryAction(() =>
			{
				OpenConnection(PersistentConnection);
			}, NumberOfRetries, WaitRetriesInSeconds, "Failed to open database", "Failed to open database.  Please close all external connections to the database and then try again.");

			return true;
		}

		/// <summary>
		/// Closes the persistent connection.
		/// </summary>
		/// <returns>A value indicating whether the connection was closed.</returns>
		public bool ClosePersistentConnection()
		{
			if (PersistentConnection == null)
			{
				return false;
			}

			return CloseConnection(PersistentConnection);
		}

		/// <summary>
		/// Determines whether this instance is same connection as the specified other database.
		/// </summary>
		/// <param name="otherDatabase">The other database.</param>
		/// <returns>
		/// 	<c>true</c> if [is same connection] [the specified other database]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsSameConnection(OleDbHelper otherDatabase)
		{
			// Two instances count as the same when provider, server and database name match,
			// compared case-insensitively. Credentials and options are ignored.
			return string.Compare(Provider, otherDatabase.Provider, StringComparison.OrdinalIgnoreCase) == 0 &&
				   string.Compare(ServerAddress, otherDatabase.ServerAddress, StringComparison.OrdinalIgnoreCase) == 0 &&
				   string.Compare(DatabaseName, otherDatabase.DatabaseName, StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Executes the SQL scalar and gets the first column of the first row.
		/// </summary>
		/// <param name="sql">The SQL.</param>
		/// <returns>The first column from the first row from the specified SQL.</returns>
		public object ExecuteSqlScalar(string sql)
		{
			// Uses the OLE DB form of this instance's connection string.
			return ExecuteSqlScalar(CreateConnection(OleDbConnectionString, null), sql, null);
		}

		/// <summary>
		/// Executes the SQL scalar.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="sql">The SQL.</param>
		/// <param name="returnValueDescription">The return value description in which to provide a more explicit error message about return values.</param>
		/// <returns>The results of the executed SQL scalar</returns>
		public object ExecuteSqlScalar(string connectionString, string sql, string returnValueDescription = null)
		{
			IDbConnection sqlConnection = CreateConnection(connectionString, null);
			return ExecuteSqlScalar(sqlConnection, sql, returnValueDescription);
		}
		#endregion
	}
}
