/*
 * Creates ADO.NET commands, connections, data adapters and parameters for whichever database
 * provider the instance's Provider string names, reads schema metadata, and writes connection
 * strings into the application's configuration file for Entity Framework. Every factory switches
 * on the lowercased Provider: SqlClient for the SQL Server names, OleDb for the four OLE DB names,
 * MySql.Data for "mysqlprov", System.Data.SQLite for "sqlite"; any other value throws
 * OleDbHelperException. The instance's connection strings, PersistentConnection, DetailedLogging
 * and logger are shared by all of these members. InvokeMember loads an external assembly and calls
 * a method on its updater class through reflection.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using MySql.Data.MySqlClient;

namespace OleDbHelper
{
	public partial class OleDbHelper : MarshalByRefObject
	{
		/// <summary>
		/// Loads the file that FileHelper.FindFile locates and picks the updater class: the given
		/// name, or else the first class whose interfaces include one named IDatabaseUpdater. It
		/// then constructs that class with DetailedLogging as its only argument and invokes
		/// functionName with arguments, returning that method's result. Only
		/// ReflectionTypeLoadException is rewrapped; any other exception, including one raised
		/// inside the invoked method, propagates as reflection raises it.
		/// </summary>
		private object InvokeMember(string assemblyFile, string databaseUpdateClassName, string functionName, object[] arguments)
		{
			string assemblyPath = FileHelper.FindFile(assemblyFile);
			LogInfo("Loading assembly file: " + assemblyPath);
			try
			{
				// add the library path to the known assembly paths so that we can load any type we want, given that we know its assembly name and type full name
				string libPath = Path.GetDirectoryName(assemblyPath);
				// Checked first so repeated loads from the same folder add the directory only
				// once.
				if (!AssemblyPaths.Contains(libPath))
				{
					AssemblyPaths.Add(libPath);
				}

				// resolve the embedded assembly
				AppDomain.CurrentDomain.AssemblyResolve += OnCurrentDomainAssemblyResolve;

				// load the assembly
				var assembly = Assembly.LoadFile(assemblyPath);

				// find the database updater class, if it's not been provided
				string className = null;
				// An explicit class name skips the scan entirely. Otherwise GetTypes is walked and
				// the loop stops at the first match, so when several classes qualify, the one
				// GetTypes returns first wins.
				if (databaseUpdateClassName != null)
				{
					className = databaseUpdateClassName;
				}
				else
				{
					foreach (var type in assembly.GetTypes())
					{
						if (type.IsClass && type.GetInterface("IDatabaseUpdater") != null)
						{
							className = type.FullName;
							break;
						}
					}
				}
				// Null here only when no name was given and the scan found no class.
				if (className == null)
				{
					throw new OleDbHelperException("Could not find class that inherits from IDatabaseUpdater in assembly: " + assemblyFile);
				}

				// create the database updater
				var constructorArguments = new object[] { DetailedLogging };
				// Assembly.GetType returns null rather than throwing for an unknown name, hence
				// the explicit check.
				Type type2 = assembly.GetType(className);
				if (type2 == null)
				{
					throw new OleDbHelperException("Could not get type: " + className + " in assembly: " + assemblyFile);
				}
				// Needs a public constructor that accepts one argument of DetailedLogging's type;
				// if there is none, Activator throws MissingMethodException, which is not caught
				// here.
				var obj = Activator.CreateInstance(type2, constructorArguments);

				// validate the function to invoke
				if (type2.GetMethod(functionName) == null)
				{
					// Checking before the call gives a message that names the assembly, instead of
					// the MissingMethodException that InvokeMember would raise.
					throw new OleDbHelperException($"Could not find method: {functionName} in assembly: {assemblyFile}");
				}

				// invoke the method
				return type2.InvokeMember(functionName, BindingFlags.InvokeMethod, null, obj, arguments);
			}
			catch (ReflectionTypeLoadException reflectionTypeLoadException)
			{
				// Each LoaderExceptions entry is appended on its own line after the exception
				// text, so the rethrown OleDbHelperException carries every individual type-load
				// failure.
				var message = reflectionTypeLoadException.ToString();
				if (reflectionTypeLoadException.LoaderExceptions != null)
				{
					foreach (Exception loaderException in reflectionTypeLoadException.LoaderExceptions)
					{
						message = message + Environment.NewLine + loaderException;
					}
				}
				throw new OleDbHelperException(message);
			}
		}

		/// <summary>
		/// Construct an Entity Framework connection string for the Database-First connection and model
		/// </summary>
		public static string BuildEntityFrameworkConnectionString(string providerName, string entityFrameworkProviderConnectionString, string assemblyLocation, string relativeModelPath, string dataModelFileName)
		{
			// Builds the metadata part of an EntityClient connection string from one base path, to
			// which .csdl, .ssdl and .msl are each appended.
			string artifactFileNames;

			// embedded resources do not use / or \ as part of their path
			if (relativeModelPath == EmbeddedResourcePath)
			{
				// Plain concatenation with no separator inserted, since embedded resource names
				// are not file paths.
				artifactFileNames = relativeModelPath + dataModelFileName;
			}
			else
			{
				// GetFullPath resolves relative segments; for example, assemblyLocation C:\app\bin
				// with relativeModelPath ..\Models gives C:\app\Models.
				var dataModelPath = Path.GetFullPath(Path.Combine(assemblyLocation, relativeModelPath));
				artifactFileNames = Path.Combine(dataModelPath, dataModelFileName);
			}

			// Example: with artifact path C:\app\Models\Db and provider System.Data.SqlClient, the
			// result is
			// metadata=C:\app\Models\Db.csdl|C:\app\Models\Db.ssdl|C:\app\Models\Db.msl;provider=System.Data.SqlClient;provider
			// connection string="<provider string>".
			return string.Format(
				"metadata={0}.csdl|{0}.ssdl|{0}.msl;provider={1};provider connection string=\"{2}\"",
				artifactFileNames,
				providerName,
				entityFrameworkProviderConnectionString
			);
		}

		/// <summary>
		/// Prepare the configuration for Microsoft.EntityFramework
		/// </summary>
		public string PrepareEntityFramework(string providerName, string connectionString, string entityFrameworkProviderConnectionString, string relativeModelPath, string entityConnectionStringSettingName, string dataModelFileName)
		{
			// Writes two entries into the application's configuration file and saves it: the plain
			// connection under the fixed name "Connection String", and the EntityClient string
			// under entityConnectionStringSettingName. It returns the EntityClient string.
			bool unitTesting;
			var assemblyLocation = GetAssemblyLocation(out unitTesting);
			Configuration configuration;
			try
			{
				configuration = OpenConfiguration(assemblyLocation, unitTesting: unitTesting);
			}
			catch (ConfigurationErrorsException)
			{
				// If opening in the first mode raises ConfigurationErrorsException, the other mode
				// of OpenConfiguration is tried once; a second failure propagates to the caller.
				configuration = OpenConfiguration(assemblyLocation, unitTesting: !unitTesting);
			}
			logger?.LogInformation(configuration.FilePath);

			var connectionStringsSection = configuration.ConnectionStrings;

			/*
			 * Database Connection String
			 */
			connectionStringsSection.ConnectionStrings.Remove("Connection String");
			// Remove followed by Add leaves the name holding exactly the new value each time this
			// runs.
			connectionStringsSection.ConnectionStrings.Add(new ConnectionStringSettings("Connection String", connectionString, providerName));

			/*
			 * EntityFramework Connection String
			 */
			var entityConnectionString = BuildEntityFrameworkConnectionString(
				providerName,
				entityFrameworkProviderConnectionString,
				assemblyLocation,
				relativeModelPath,
				dataModelFileName);
			logger?.LogInformation(entityConnectionString);

			// System.Data.EntityClient is the provider name Entity Framework uses for
			// metadata-based connection strings.
			var entityConnectionStringSettings = new ConnectionStringSettings(entityConnectionStringSettingName, entityConnectionString, "System.Data.EntityClient");
			connectionStringsSection.ConnectionStrings.Remove(entityConnectionStringSettingName);
			connectionStringsSection.ConnectionStrings.Add(entityConnectionStringSettings);

			logger?.LogInformation(entityConnectionStringSettings.ToString());

			// Save writes the file, and RefreshSection drops the cached section so that
			// ConfigurationManager reads in this process see the new entries; without the refresh,
			// later reads would keep returning the old values.
			configuration.Save();
			ConfigurationManager.RefreshSection(connectionStringsSection.SectionInformation.Name);
			return entityConnectionString;
		}

		/// <summary>
		/// Shortcut for a model embedded as resources: passes EmbeddedResourcePath as the relative
		/// path. With three string arguments the call resolves to the overload below, which fills
		/// in the instance's own provider and connection strings.
		/// </summary>
		public string PrepareEntityFramework(string entityConnectionStringSettingName, string dataModelFileName)
		{
			return PrepareEntityFramework(EmbeddedResourcePath, entityConnectionStringSettingName, dataModelFileName);
		}

		/// <summary>
		/// Prepare the configuration for Microsoft.EntityFramework
		/// </summary>
		public string PrepareEntityFramework(string relativeModelPath, string entityConnectionStringSettingName, string dataModelFileName)
		{
			// Takes ProviderName, ConnectionString and EntityFrameworkProviderConnectionString
			// from this instance.
			return PrepareEntityFramework(ProviderName, ConnectionString, EntityFrameworkProviderConnectionString, relativeModelPath, entityConnectionStringSettingName, dataModelFileName);
		}

		/// <summary>
		/// Same remove, add, save and refresh sequence as PrepareEntityFramework, but for one entry
		/// holding ProviderLessConnectionString, and without the retry in the other configuration
		/// mode.
		/// </summary>
		public void ConfigureConnectionString(string connectionStringSettingName)
		{
			// open the app.config file
			bool unitTesting;
			var configuration = OpenConfiguration(GetAssemblyLocation(out unitTesting), unitTesting: unitTesting);
			var connectionStringsSection = configuration.ConnectionStrings;

			/*
			 * Database Connection String
			 */
			connectionStringsSection.ConnectionStrings.Remove(connectionStringSettingName);
			connectionStringsSection.ConnectionStrings.Add(new ConnectionStringSettings(connectionStringSettingName, ProviderLessConnectionString, ProviderName));
			configuration.Save();
			ConfigurationManager.RefreshSection("connectionStrings");
		}

		/// <summary>
		/// The out flag is true only when Assembly.GetEntryAssembly returns null, which happens
		/// when the code runs without a managed entry point, as under some test hosts. In that case
		/// the directory of this library's own assembly is returned instead.
		/// </summary>
		private static string GetAssemblyLocation(out bool unitTesting)
		{
			unitTesting = false;
			var assembly = Assembly.GetEntryAssembly();
			if (assembly == null)
			{
				unitTesting = true;
				assembly = Assembly.GetExecutingAssembly();
			}

			return Path.GetDirectoryName(assembly.Location);
		}

		/// <summary>
		/// When unitTesting is false, the configuration is opened from the given path; otherwise
		/// the running executable's configuration is opened and assemblyLocation is ignored.
		/// </summary>
		private static Configuration OpenConfiguration(string assemblyLocation, bool unitTesting = false)
		{
			if (!unitTesting)
			{
				return ConfigurationManager.OpenExeConfiguration(assemblyLocation);
			}

			return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
		}

		/// <summary>
		/// Returns a command with no connection; the caller owns it and must set Connection before
		/// executing it.
		/// </summary>
		public IDbCommand CreateCommand()
		{
			IDbCommand iDbCommand;
			// Matching is case-insensitive through ToLower. The same table of provider names is
			// repeated in every factory in this file, so a new provider has to be added to each
			// switch.
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
					iDbCommand = new SqlCommand();
					break;
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					iDbCommand = new OleDbCommand();
					break;
				case "mysqlprov":
					iDbCommand = new MySqlCommand();
					break;
				case "sqlite":
					iDbCommand = new System.Data.SQLite.SQLiteCommand();
					break;
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}

			// A CommandTimeout of 0 lets the command run without a time limit. If setting it
			// throws, the command is disposed before the exception continues, so a failed call
			// leaves no undisposed command behind.
			try
			{
				// set the command timeout
				iDbCommand.CommandTimeout = 0;
				return iDbCommand;
			}
			catch
			{
				iDbCommand.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Same as the parameterless overload, with the SQL text set on creation.
		/// </summary>
		public IDbCommand CreateCommand(string sql)
		{
			IDbCommand iDbCommand;
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
					iDbCommand = new SqlCommand(sql);
					break;
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					iDbCommand = new OleDbCommand(sql);
					break;
				case "mysqlprov":
					iDbCommand = new MySqlCommand(sql);
					break;
				case "sqlite":
					iDbCommand = new System.Data.SQLite.SQLiteCommand(sql);
					break;
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}
			try
			{
				// set the command timeout
				iDbCommand.CommandTimeout = 0;
				return iDbCommand;
			}
			catch
			{
				iDbCommand.Dispose();
				throw;
			}
		}

		/// <summary>
		/// The connection is cast to the provider's concrete type, so a connection from another
		/// provider throws InvalidCastException; a null connection passes the cast and yields an
		/// unbound command.
		/// </summary>
		public IDbCommand CreateCommand(string sql, IDbConnection connection)
		{
			IDbCommand iDbCommand;
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
					iDbCommand = new SqlCommand(sql, (SqlConnection)connection);
					break;
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					iDbCommand = new OleDbCommand(sql, (OleDbConnection)connection);
					break;
				case "mysqlprov":
					iDbCommand = new MySqlCommand(sql, (MySqlConnection)connection);
					break;
				case "sqlite":
					iDbCommand = new System.Data.SQLite.SQLiteCommand(sql, (System.Data.SQLite.SQLiteConnection)connection);
					break;
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}
			try
			{
				// set the command timeout
				iDbCommand.CommandTimeout = 0;
				return iDbCommand;
			}
			catch
			{
				iDbCommand.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Always creates a new connection from MasterOleDbConnectionString, even when a persistent
		/// connection exists.
		/// </summary>
		public IDbConnection CreateMasterConnection()
		{
			return CreateConnectionInternal(this.Provider, this.MasterOleDbConnectionString);
		}

		public IDbConnection CreateConnection()
		{
			return CreateConnection(ProviderLessConnectionString, null);
		}

		/// <summary>
		/// When HasPersistentConnection is set, the shared PersistentConnection is returned and
		/// both arguments are ignored, so disposing the result affects every other user of that
		/// connection. Otherwise a new connection is built for the given provider, defaulting to
		/// this.Provider.
		/// </summary>
		public IDbConnection CreateConnection(string connectionString, string provider = null)
		{
			if (provider == null)
			{
				provider = this.Provider;
			}

			if (!HasPersistentConnection)
			{
				return CreateConnectionInternal(provider, connectionString);
			}
			return PersistentConnection;
		}

		/// <summary>
		/// The adapter's SelectCommand runs on the caller's connection, and its timeout is set to
		/// 0, meaning no limit.
		/// </summary>
		public DbDataAdapter CreateDataAdapter(string sql, IDbConnection connection)
		{
			DbDataAdapter dbDataAdapter;
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
					dbDataAdapter = new SqlDataAdapter(sql, (SqlConnection)connection);
					break;
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					dbDataAdapter = new OleDbDataAdapter(sql, (OleDbConnection)connection);
					break;
				case "mysqlprov":
					dbDataAdapter = new MySqlDataAdapter(sql, (MySqlConnection)connection);
					break;
				case "sqlite":
					dbDataAdapter = new System.Data.SQLite.SQLiteDataAdapter(sql, (System.Data.SQLite.SQLiteConnection)connection);
					break;
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}
			try
			{
				// set the command timeout
				dbDataAdapter.SelectCommand.CommandTimeout = 0;
				return dbDataAdapter;
			}
			catch
			{
				dbDataAdapter.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Here the adapter creates its own connection from the string; Fill opens that connection
		/// and closes it again.
		/// </summary>
		public DbDataAdapter CreateDataAdapter(string sql, string connectionString)
		{
			DbDataAdapter dbDataAdapter;
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
					dbDataAdapter = new SqlDataAdapter(sql, connectionString);
					break;
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					dbDataAdapter = new OleDbDataAdapter(sql, connectionString);
					break;
				case "mysqlprov":
					dbDataAdapter = new MySqlDataAdapter(sql, connectionString);
					break;
				case "sqlite":
					dbDataAdapter = new System.Data.SQLite.SQLiteDataAdapter(sql, connectionString);
					break;
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}
			try
			{
				// set the command timeout
				dbDataAdapter.SelectCommand.CommandTimeout = 0;
				return dbDataAdapter;
			}
			catch
			{
				dbDataAdapter.Dispose();
				throw;
			}
		}

		/// <summary>
		/// type must be a boxed enum value of the provider's own type: SqlDbType, OleDbType,
		/// MySqlDbType, or DbType for SQLite. For example, passing DbType.Int32 while Provider is
		/// "mssql" fails the unboxing cast with InvalidCastException.
		/// </summary>
		public IDataParameter CreateParameter(string name, object type)
		{
			IDataParameter iDataParameter;
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
					iDataParameter = new SqlParameter(name, (SqlDbType)type);
					break;
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					iDataParameter = new OleDbParameter(name, (OleDbType)type);
					break;
				case "mysqlprov":
					iDataParameter = new MySqlParameter(name, (MySqlDbType)type);
					break;
				case "sqlite":
					iDataParameter = new System.Data.SQLite.SQLiteParameter(name, (System.Data.DbType)type);
					break;
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}
			return iDataParameter;
		}

		/// <summary>
		/// Routes the connection's InfoMessage event to the logging handlers below; SQLite
		/// connections get no handler. Each call adds another subscription, so calling this twice
		/// on one connection logs every message twice.
		/// </summary>
		public void HookInfoMessageEvent(IDbConnection conn)
		{
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
					{
						SqlConnection sqlConnection = (SqlConnection)conn;
						sqlConnection.InfoMessage += OnInfoMessageSqlDb;
						break;
					}
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					{
						OleDbConnection oleDbConnection = (OleDbConnection)conn;
						oleDbConnection.InfoMessage += OnInfoMessageOleDb;
						break;
					}
				case "mysqlprov":
					{
						MySqlConnection mySqlConnection = (MySqlConnection)conn;
						mySqlConnection.InfoMessage += OnInfoMessageMySql;
						break;
					}
				case "sqlite":
					{
						break;
					}
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}
		}

		/// <summary>
		/// Returns a fixed schema name per provider: "dbo" for SQL Server and all the OLE DB names.
		/// </summary>
		public string GetTableSchemaName()
		{
			string result;
			switch (Provider.ToLower())
			{
				case "mssql":
				case "microsoft.data.sqlclient":
				case "sqloledb":
				case "msoledbsql":
				case "microsoft.jet.oledb.4.0":
				case "sybase.aseoledbprovider":
					result = "dbo";
					break;
				case "mysqlprov":
					result = "mysql";
					break;
				case "sqlite":
					result = "sqlite_master";
					break;
				default:
					throw new OleDbHelperException("Unknown provider: " + Provider);
			}
			return result;
		}

		/// <summary>
		/// Opens the connection if needed, reads the kind of metadata that schemaType names, and
		/// returns a DataTable that the caller then owns. The supported schemaType values differ by
		/// provider, and unsupported ones throw NotImplementedException or OleDbHelperException.
		/// </summary>
		public DataTable GetSchemaTable(IDbConnection conn, string databaseName, string tableSchemaName, string schemaType, string tableName)
		{
			DataTable dataTable = null;
			bool closeOnExit = false;
			try
			{
				// The finally block closes the connection only when OpenConnection returned true,
				// so a connection the caller passed in already open stays open.
				closeOnExit = OpenConnection(conn);
				string provider = Provider.ToLower();
				switch (provider)
				{
					case "mssql":
					case "microsoft.data.sqlclient":
						{
							string[] values = null;
							switch (schemaType)
							{
								case "columns":
									using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName", (SqlConnection)conn))
									{
										// A null tableName is bound as an empty string.
										sqlDataAdapter.SelectCommand.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
										sqlDataAdapter.SelectCommand.CommandTimeout = 0;
										dataTable = new DataTable();
										sqlDataAdapter.Fill(dataTable);
									}
									break;
								case "primary_keys":
									{
										// sp_pkeys is called as a stored procedure with the table
										// name and fills one row per primary-key column.
										using (var sqlCommand = new SqlCommand("sp_pkeys", (SqlConnection) conn))
										{
											sqlCommand.CommandType = CommandType.StoredProcedure;
											var sqlParameter = new SqlParameter("@table_name", tableName);
											sqlCommand.Parameters.Add(sqlParameter);

											using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand))
											{
												sqlDataAdapter.SelectCommand.CommandTimeout = 0;
												dataTable = new DataTable();
												sqlDataAdapter.Fill(dataTable);
											}
										}

										break;
									}

								case "procedures":
									// Stored procedures and functions are both read through
									// GetRoutines, differing only in the routine type names
									// passed.
									dataTable = GetRoutines(conn, new string[] { "SQL_STORED_PROCEDURE" }, "ROUTINE_NAME");
									break;
								case "functions":
									values = new string[] { "AGGREGATE_FUNCTION", "CLR_SCALAR_FUNCTION", "CLR_TABLE_VALUED_FUNCTION", "SQL_INLINE_TABLE_VALUED_FUNCTION", "SQL_SCALAR_FUNCTION", "SQL_TABLE_VALUED_FUNCTION" };
									dataTable = GetRoutines(conn, values, "ROUTINE_NAME");
									break;
								case "indexes":
									// Lists indexes that are not primary keys: index_id>0 skips
									// heaps, IsMsShipped=0 skips system objects, and the
									// dbo.sysdiagrams table is excluded.
									using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("SELECT OBJECT_NAME(si.object_id) as TableName, si.name as IndexName, is_primary_key, is_unique, si.type_desc FROM sys.indexes as si LEFT JOIN sys.objects as so on so.object_id=si.object_id WHERE index_id>0 and OBJECTPROPERTY(si.object_id,'IsMsShipped')=0 and is_primary_key=0 and not (schema_name(schema_id)='dbo' and OBJECT_NAME(si.object_id)='sysdiagrams')", (SqlConnection)conn))
									{
										sqlDataAdapter.SelectCommand.CommandTimeout = 0;
										dataTable = new DataTable();
										sqlDataAdapter.Fill(dataTable);
									}
									break;
								case "constraints":
									values = new string[] { "DEFAULT_CONSTRAINT", "FOREIGN_KEY_CONSTRAINT", "PRIMARY_KEY_CONSTRAINT", "UNIQUE_CONSTRAINT", "CHECK_CONSTRAINT" };
									// Constraints also go through GetRoutines, with constraint
									// type names and ConstraintName as the name column.
									dataTable = GetRoutines(conn, values, "ConstraintName");
									break;
								case "triggers":
									// Each trigger is reported as parent.trigger; for example, a
									// trigger trgAudit on table Orders yields Orders.trgAudit.
									using (SqlDataAdapter sqlDataAdapter = new SqlDataAdapter("SELECT OBJECT_NAME(parent_obj) + '.' + sysobjects.name AS trigger_name\r\n                                                FROM sysobjects\r\n                                                WHERE sysobjects.type = 'TR'", (SqlConnection)conn))
									{
										sqlDataAdapter.SelectCommand.CommandTimeout = 0;
										dataTable = new DataTable();
										sqlDataAdapter.Fill(dataTable);
									}
									break;
								default:
									throw new NotImplementedException(schemaType);
							}
							break;
						}
					case "sqloledb":
					case "msoledbsql":
					case "microsoft.jet.oledb.4.0":
					case "sybase.aseoledbprovider":
						{
							// OLE DB restriction arrays are positional (catalog, schema, object
							// name, then a fourth slot), and a null entry leaves that position
							// unrestricted.
							Guid schema;
							object[] restrictions;
							switch (schemaType)
							{
								case "procedures":
									schema = OleDbSchemaGuid.Procedures;
									restrictions = new object[4];
									restrictions[0] = databaseName;
									restrictions[1] = tableSchemaName;
									restrictions[2] = tableName;
									restrictions[3] = null;
									break;
								case "columns":
									schema = OleDbSchemaGuid.Columns;
									restrictions = new object[4];
									restrictions[0] = databaseName;
									restrictions[1] = tableSchemaName;
									restrictions[2] = tableName;
									restrictions[3] = null;
									break;
								case "primary_keys":
									schema = OleDbSchemaGuid.Primary_Keys;
									// Primary-key lookups take only three restrictions: catalog,
									// schema and table.
									restrictions = new object[3] { databaseName, tableSchemaName, tableName };
									break;
								default:
									throw new OleDbHelperException("Unknown schema type: " + schemaType);
							}
							dataTable = ((OleDbConnection)conn).GetOleDbSchemaTable(schema, restrictions);
							break;
						}
					case "mysqlprov":
						switch (schemaType)
						{
							case "functions":
								break;
							case "columns":
								// MySQL lookups are limited to the instance's DatabaseName as the
								// schema.
								using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA=@tableSchema AND TABLE_NAME = @tableName", (MySqlConnection)conn))
								{
									mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@tableSchema", DatabaseName ?? string.Empty);
									mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
									mySqlDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									mySqlDataAdapter.Fill(dataTable);
								}
								break;
							case "primary_keys":
								using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter("select INDEX_SCHEMA, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME from information_schema.statistics WHERE INDEX_SCHEMA=@indexSchema and INDEX_NAME='PRIMARY' and TABLE_NAME=@tableName", (MySqlConnection)conn))
								{
									mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@indexSchema", DatabaseName ?? string.Empty);
									mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
									mySqlDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									mySqlDataAdapter.Fill(dataTable);
								}
								break;
							case "procedures":
								using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter("SELECT ROUTINE_NAME FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_SCHEMA=@routineSchema", (MySqlConnection)conn))
								{
									mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@routineSchema", DatabaseName ?? string.Empty);
									mySqlDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									mySqlDataAdapter.Fill(dataTable);
								}
								break;
							case "indexes":
								{
									// information_schema.statistics has one row per indexed
									// column, so DISTINCT collapses a multi-column index to one
									// row.
									using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter("select DISTINCT INDEX_NAME as IndexName, TABLE_NAME as TableName from information_schema.statistics WHERE INDEX_SCHEMA=@indexSchema and INDEX_NAME!='PRIMARY'", (MySqlConnection)conn))
									{
										mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@indexSchema", DatabaseName ?? string.Empty);
										mySqlDataAdapter.SelectCommand.CommandTimeout = 0;
										dataTable = new DataTable();
										mySqlDataAdapter.Fill(dataTable);
									}
									// remove all foreign key constraint indexes from the index list
									using (var dtIndexes = new DataTable())
									{
										using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter("select CONSTRAINT_NAME from information_schema.table_constraints WHERE TABLE_SCHEMA=@tableSchema and CONSTRAINT_TYPE='FOREIGN KEY'", (MySqlConnection)conn))
										{
											mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@tableSchema", DatabaseName ?? string.Empty);
											mySqlDataAdapter.SelectCommand.CommandTimeout = 0;
											mySqlDataAdapter.Fill(dtIndexes);
										}

										// The inner loop breaks right after Remove because
										// changing Rows invalidates the running enumerator; as a
										// result, at most one row is removed per foreign-key
										// constraint name.
										foreach (DataRow indexRow in dtIndexes.Rows)
										{
											foreach (DataRow row in dataTable.Rows)
											{
												if (row["IndexName"].ToString() == indexRow["CONSTRAINT_NAME"].ToString())
												{
													dataTable.Rows.Remove(row);
													break;
												}
											}
										}
									}
									break;
								}

							case "constraints":
								// Rows named PRIMARY are skipped; MySQL gives every primary-key
								// constraint that name.
								using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter("select TABLE_NAME as TableName, CONSTRAINT_NAME as ConstraintName from information_schema.table_constraints WHERE TABLE_SCHEMA=@tableSchema AND CONSTRAINT_NAME!='PRIMARY'", (MySqlConnection)conn))
								{
									mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@tableSchema", DatabaseName ?? string.Empty);
									mySqlDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									mySqlDataAdapter.Fill(dataTable);
								}
								break;
							case "triggers":
								using (MySqlDataAdapter mySqlDataAdapter = new MySqlDataAdapter("select TRIGGER_SCHEMA, TRIGGER_NAME from information_schema.triggers where TRIGGER_SCHEMA=@triggerSchema", (MySqlConnection)conn))
								{
									mySqlDataAdapter.SelectCommand.Parameters.AddWithValue("@triggerSchema", databaseName ?? string.Empty);
									mySqlDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									mySqlDataAdapter.Fill(dataTable);
								}
								break;
							default:
								throw new NotImplementedException(schemaType);
						}
						break;
					case "sqlite":
						switch (schemaType)
						{
							case "procedures":
							case "functions":
							case "constraints":
								break;
							case "columns":
								// GetSchema restrictions are catalog, schema, table and column, so
								// only the table is filtered here.
								dataTable = ((System.Data.SQLite.SQLiteConnection)conn).GetSchema("COLUMNS", new string[] { null, null, tableName, null });
								break;
							case "primary_keys":
								// get all columns
								using (var sqLiteDataAdapter = new System.Data.SQLite.SQLiteDataAdapter("PRAGMA table_info('" + tableName?.Replace("'", "''") + "')", conn as System.Data.SQLite.SQLiteConnection))
								{
									sqLiteDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									sqLiteDataAdapter.Fill(dataTable);
								}

								// remove all rows with value(pk) set to 0 - column is not primary key
								var removeRows = new List<DataRow>();
								// Rows are collected first and removed afterwards, because
								// removing from Rows inside this foreach would break the
								// enumeration.
								foreach (DataRow row in dataTable.Rows)
								{
									if (row["pk"].ToString() == "0")
									{
										removeRows.Add(row);
									}
								}

								foreach (var r in removeRows)
								{
									dataTable.Rows.Remove(r);
								}

								// Renamed so the result carries COLUMN_NAME, the same column name
								// used by the MySQL query and the OLE DB primary-key schema.
								dataTable.Columns["name"].ColumnName = "COLUMN_NAME";
								break;
							case "indexes":
								// Excludes the implicit sqlite_autoindex_ indexes that SQLite
								// creates for PRIMARY KEY and UNIQUE constraints; the LIKE pattern
								// also drops any user index whose name contains "autoindex".
								using (var sqLiteDataAdapter = new System.Data.SQLite.SQLiteDataAdapter("SELECT tbl_name as TableName, name as IndexName FROM sqlite_master where type='index' and name not like '%autoindex%'", conn as System.Data.SQLite.SQLiteConnection))
								{
									sqLiteDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									sqLiteDataAdapter.Fill(dataTable);
								}
								break;
							case "triggers":
								// Uses the same table.trigger naming as the SQL Server branch.
								using (System.Data.SQLite.SQLiteDataAdapter sqLiteDataAdapter = new System.Data.SQLite.SQLiteDataAdapter("SELECT tbl_name || '.' || name as TRIGGER_NAME FROM sqlite_master where type='trigger'", conn as System.Data.SQLite.SQLiteConnection))
								{
									sqLiteDataAdapter.SelectCommand.CommandTimeout = 0;
									dataTable = new DataTable();
									sqLiteDataAdapter.Fill(dataTable);
								}
								break;
							default:
								throw new NotImplementedException(schemaType);
						}
						break;
					default:
						throw new OleDbHelperException("Unknown provider: " + Provider);
				}
				return dataTable;
			}
			catch
			{
				// On failure, any partly filled table is disposed before rethrowing; on success,
				// ownership passes to the caller.
				dataTable?.Dispose();
				throw;
			}
			finally
			{
				if (closeOnExit)
				{
					CloseConnection(conn);
				}
			}
		}

		#region Helper methods

		/// <summary>
		/// Logs the event's summary, then each SqlError separately. Error numbers 0 and 15457 are
		/// logged as information and all others as errors.
		/// </summary>
		private void OnInfoMessageSqlDb(object sender, SqlInfoMessageEventArgs e)
		{
			string logMessage = "SqlError Message: " + e.Message + Environment.NewLine + "SqlError Source: " + e.Source + Environment.NewLine;
			if (e.Errors.Count == 0)
			{
				logger?.LogError(logMessage);
			}
			else
			{
				logger?.LogInformation(logMessage);
			}
			foreach (SqlError sqlError in e.Errors)
			{
				logMessage = string.Concat(new string[]
				{
					"SqlError NativeError: ",
					sqlError.Number.ToString(CultureInfo.InvariantCulture),
					Environment.NewLine,
					"SqlError Message: ",
					sqlError.Message,
					Environment.NewLine,
					"SqlError Source: ",
					sqlError.Source,
					Environment.NewLine,
					"SqlError SQLState: ",
					sqlError.State.ToString()
				});
				// SYBASE: 15457 = changed database context
				if (sqlError.Number != 0 && sqlError.Number != 15457)
				{
					logger?.LogError(logMessage);
				}
				else
				{
					logger?.LogInformation(logMessage);
				}
			}
		}

		/// <summary>
		/// Every OLE DB message and each of its errors is logged at information level, whatever its
		/// code.
		/// </summary>
		private void OnInfoMessageOleDb(object sender, OleDbInfoMessageEventArgs e)
		{
			logger?.LogInformation(
				"OleDbError ErrorCode: " + e.ErrorCode.ToString(CultureInfo.InvariantCulture) + Environment.NewLine +
				"OleDbError Message: " + e.Message + Environment.NewLine +
				"OleDbError Source: " + e.Source + Environment.NewLine
			);
			foreach (OleDbError oleDbError in e.Errors)
			{
				logger?.LogInformation(
					"OleDbError NativeError: " + oleDbError.NativeError.ToString(CultureInfo.InvariantCulture) + Environment.NewLine +
					"OleDbError Message: " + oleDbError.Message + Environment.NewLine +
					"OleDbError Source: " + oleDbError.Source + Environment.NewLine +
					"OleDbError SQLState: " + oleDbError.SQLState
				);
			}
		}


		#endregion
	}
}
