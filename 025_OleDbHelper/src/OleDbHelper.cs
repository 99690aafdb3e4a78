/*
 * Reads a database's schema and data into DataSet objects and lists database objects such as
 * tables, procedures, triggers, indexes, views and SQL Server jobs. GetSchema first adds empty
 * tables through FillTableSchema, then FillColumnSchema adds typed columns, primary keys and
 * auto-increment flags; GetDataSet fills the non-system tables of that schema with all of their
 * rows. OpenConnection returns true only when it opened the connection itself, and each caller
 * keeps that flag so its finally block closes only connections it opened. Branches on the
 * connection type or the Provider string choose among SQL Server, OLE DB, MySQL and SQLite
 * metadata, with ADOX or INFORMATION_SCHEMA used for identity columns. A set of private methods
 * pass fixed hook names and argument arrays to InvokeMember.
 */
using Microsoft.Experimental.IO;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace OleDbHelper
{
    [ObfuscationAttribute(Feature = "renaming", ApplyToMembers = true)]
    public partial class OleDbHelper : MarshalByRefObject
    {
        #region Constants

        private const string EmbeddedResourcePath = "res://*/";

        #endregion

        #region Fields

        /// <summary>
        /// Readonly fields can be assigned only in a constructor or initializer, so these settings
        /// stay fixed for the life of an instance.
        /// </summary>
        private readonly string providerKey;
        private readonly string databaseServerKey;
        private readonly string databaseKey;
        private readonly bool grantPermissionsOnDatabaseFiles;
        private readonly string databaseServiceUsername;
        private readonly string serverDomain;
        private readonly string serverUsername;
        private readonly string serverPassword;
        private readonly ILogger logger;
        /// <summary>
        /// The fields from here on are not readonly and can be reassigned after construction.
        /// </summary>
        private string serverAddress;
        private string serverAuthentication;
        private string username;
        private string password;
        private string provider;
        private string databaseName;
        private string securityKey;
        private string usernameKey;
        private string passwordKey;

        #endregion

        #region Methods

        #region Public Methods

        // Public Methods (20) 

        public DataSet GetDataSet()
        {
            // GetSchema returns a new DataSet that already holds the tables and typed columns, so
            // Fill writes into existing columns instead of inferring them.
            DataSet ds = GetSchema();
            // FillColumnSchema may set primary keys, and with constraint checking off, Fill loads
            // rows without raising constraint exceptions while they arrive; any check waits until
            // EnforceConstraints is set back to true.
            ds.EnforceConstraints = false;

            // The loop reads ds.Tables by index on every pass, and the table count does not change
            // during it because each Fill is mapped onto a table that already exists.
            for (int i = 0; i < ds.Tables.Count; i++)
            {
                string tn = ds.Tables[i].TableName;
                if (!IsSystemTable(tn))
                {
                    string sql = tn;

                    // A name that already contains a bracket is used unchanged, and any other name
                    // is wrapped, so Order Details becomes [Order Details] and still forms a valid
                    // FROM clause.
                    if (sql.IndexOf("[", StringComparison.Ordinal) < 0)
                    {
                        sql = "[" + sql + "]";
                    }

                    this.LogSchema("SELECT * FROM " + sql);
                    // The culture is set again before every table, and culture-dependent
                    // conversions during Fill follow en-US rules. The setting stays on the thread
                    // after the method returns.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    // Fill with a DataSet and no table name writes into the table named "Table",
                    // so that name is mapped to tn and the rows land in the table named tn;
                    // IsSystemTable also treats "table" as a system name.
                    var adapter = CreateDataAdapter("SELECT * FROM " + sql, OleDbConnectionString);
                    adapter.TableMappings.Add("Table", tn);
                    adapter.Fill(ds);
                }
            }

            return ds;
        }

        /// <summary>
        /// Builds the schema in two passes. Table names come first, and the column pass then walks
        /// those tables, so the order of the two calls matters.
        /// </summary>
        public DataSet GetSchema()
        {
            DataSet ds = new DataSet();

            try
            {
                FillTableSchema(ds);
                FillColumnSchema(ds);
            }
            catch
            {
                // On any failure the partly built DataSet is disposed and the exception is
                // rethrown with its original stack trace, so a caller gets either a complete
                // schema or an exception.
                ds.Dispose();
                throw;
            }

            return ds;
        }

        /// <summary>
        /// Adds one empty DataTable to ds for each user table reported by the connection's
        /// metadata, in sorted order. Nothing is added when the connection type matches none of the
        /// branches below, because dt then stays null.
        /// </summary>
        public void FillTableSchema(DataSet ds)
        {
            LogSchema(ServerAddress + " " + DatabaseName);

            IDbConnection conn = null;
            bool closeConnection = false;
            List<string> tableNames;

            try
            {
                conn = CreateConnection(OleDbConnectionString);
                // The closeConnection flag is true only if this call opened the connection, so a
                // connection that was already open is left open by the finally block.
                closeConnection = this.OpenConnection(conn);
                System.Data.DataTable dt = null;

                if (conn is SqlConnection)
                {
                    // The restriction positions are catalog, schema, table name and table type, so
                    // only base tables are returned and views are left out.
                    string[] restrictions = {
                        null, null, null, "BASE TABLE"
                    };
                    dt = ((SqlConnection)conn).GetSchema("Tables", restrictions);
                }
                else if (conn is System.Data.OleDb.OleDbConnection)
                {
                    // The OLE DB tables rowset takes the same four restriction positions, and the
                    // value TABLE keeps only user tables.
                    dt = ((System.Data.OleDb.OleDbConnection)conn).GetOleDbSchemaTable(
                    System.Data.OleDb.OleDbSchemaGuid.Tables,
                    new object[] {
                        null, null, null, "TABLE"
                    });
                }
                else if (conn is MySql.Data.MySqlClient.MySqlConnection mysqlConnection)
                {
                    // The MySQL and SQLite branches fetch the Tables collection without
                    // restrictions, so IsSystemTable is the only filter for them.
                    dt = mysqlConnection.GetSchema("Tables");
                }
                else if (conn is System.Data.SQLite.SQLiteConnection sqliteConnection)
                {
                    dt = sqliteConnection.GetSchema("Tables");
                }

                if (dt != null)
                {
                    tableNames = new List<string>();

                    foreach (System.Data.DataRow row in dt.Rows)
                    {
                        object tableName = row["TABLE_NAME"];
                        if ((tableName != null) && (!IsSystemTable(tableName.ToString())))
                        {
                            string value = tableName.ToString();
                            tableNames.Add(value);
                        }
                    }

                    // Names are added in the order of the default string comparer, whatever order
                    // the provider returned. A name that appears twice in the metadata makes
                    // Tables.Add throw, because a DataSet cannot hold two tables with the same
                    // name in the same namespace.
                    foreach (string tn in tableNames.OrderBy(x => x))
                    {
                        ds.Tables.Add(tn);
                    }
                }
            }
            finally
            {
                if (closeConnection)
                {
                    this.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Opens the connection only if it is not already Open, and reports whether this call
        /// opened it. Any other state, including Closed, leads to Open being called. Callers store
        /// the result and pass it to their finally blocks.
        /// </summary>
        public bool OpenConnection(IDbConnection conn)
        {
            if (conn == null)
            {
                throw new ArgumentNullException(nameof(conn));
            }

            if (conn.State == ConnectionState.Open)
            {
                return false;
            }

            this.LogConnection(ServerAddress + " " + conn.Database + " Open");
            conn.Open();
            return true;
        }

        /// <summary>
        /// Mirrors OpenConnection. It returns false without doing anything when the connection is
        /// already Closed, and otherwise logs, closes and returns true.
        /// </summary>
        public bool CloseConnection(IDbConnection conn)
        {
            if (conn == null)
            {
                throw new ArgumentNullException(nameof(conn));
            }

            if (conn.State == ConnectionState.Closed)
            {
                return false;
            }

            this.LogConnection(ServerAddress + " " + conn.Database + " Close");
            conn.Close();
            return true;
        }

        public List<string> GetDatabaseProcedures()
        {
            // Procedures and functions share GetDatabaseRoutines and differ only in the schema
            // type string passed to GetSchemaTable.
            return this.GetDatabaseRoutines("procedures");
        }

        public List<string> GetDatabaseFunctions()
        {
            return this.GetDatabaseRoutines("functions");;
        }

        /// <summary>
        /// Reads TRIGGER_NAME from the triggers metadata for the current database and schema, sorts
        /// the names with the default string comparer and logs each one before returning them.
        /// </summary>
        public List<string> GetTriggers()
        {
            List<string> names = new List<string>();
            IDbConnection conn = CreateConnection(OleDbConnectionString);
            DataTable dt = this.GetSchemaTable(conn, this.DatabaseName, this.GetTableSchemaName(), "triggers", null);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    object oTriggerName = row["TRIGGER_NAME"];
                    if (oTriggerName != null)
                    {
                        names.Add(oTriggerName.ToString());
                    }
                }
            }

            names.Sort();
            foreach (string name in names)
            {
                this.LogSchema("Found trigger: " + name);
            }

            return names;
        }

        public List<string> GetFullTextCatalogIndexColumns()
        {
            // Full-text catalogs exist only in SQL Server, so any provider other than mssql or
            // microsoft.data.sqlclient, compared in lower case, gets an empty list without a
            // connection being made.
            if (this.Provider.ToLower() != "mssql" && this.Provider.ToLower() != "microsoft.data.sqlclient")
            {
                return new List<string>();
            }

            List<string> columns = new List<string>();
            bool closeConnection = false;
            IDbConnection conn = CreateConnection(OleDbConnectionString);

            try
            {
                // The joins go catalog to full-text index, to the indexed columns, to sys.columns
                // matched on both object_id and column_id, which gives one row per indexed column.
                string sql = "SELECT fc.name As FullTextCatalogName, object_name(fi.object_id) as TableName, c.name as ColumnName " +
                         "FROM sys.fulltext_catalogs fc " +
                         " join sys.fulltext_indexes fi on fi.fulltext_catalog_id = fc.fulltext_catalog_id " +
                         " join sys.fulltext_index_columns ic on ic.object_id = fi.object_id " +
                         " join sys.columns c on c.object_id = ic.object_id " +
                         "and c.column_id = ic.column_id";
                using (IDbCommand cmd = CreateCommand(sql, conn))
                {
                    // The connection is opened inside the try block, so the finally block closes
                    // it even when ExecuteReader or Read throws.
                    closeConnection = this.OpenConnection(conn);
                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string catalogName = reader["FullTextCatalogName"].ToString();
                            string tableName = reader["TableName"].ToString();
                            string columnName = reader["ColumnName"].ToString();
                            // Each entry has the form catalog.table.column, so catalog Docs with
                            // column Body of table Articles gives Docs.Articles.Body.
                            columns.Add($"{catalogName}.{tableName}.{columnName}");
                        }
                    }
                }
            }
            finally
            {
                if (closeConnection)
                {
                    this.CloseConnection(conn);
                }
            }

            return columns;
        }

        /// <summary>
        /// Each entry joins the TableName and IndexName fields of a metadata row with a dot, so
        /// index IX_Date on Orders becomes Orders.IX_Date. The list is sorted with the default
        /// string comparer before it is logged and returned.
        /// </summary>
        public List<string> GetDatabaseIndexes()
        {
            List<string> names = new List<string>();
            IDbConnection conn = CreateConnection(OleDbConnectionString);
            DataTable dt = this.GetSchemaTable(conn, this.DatabaseName, this.GetTableSchemaName(), "indexes", null);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    names.Add(row["TableName"]?.ToString() + "." + row["IndexName"]?.ToString());
                }
            }

            names.Sort();
            foreach (string name in names)
            {
                this.LogSchema("Found index: " + name);
            }

            return names;
        }

        /// <summary>
        /// Same shape as GetDatabaseIndexes, but reads ConstraintName, so a key PK_Orders on Orders
        /// becomes Orders.PK_Orders.
        /// </summary>
        public List<string> GetDatabaseConstraints()
        {
            List<string> names = new List<string>();
            IDbConnection conn = CreateConnection(OleDbConnectionString);
            DataTable dt = this.GetSchemaTable(conn, this.DatabaseName, this.GetTableSchemaName(), "constraints", null);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    names.Add(row["TableName"]?.ToString() + "." + row["ConstraintName"]?.ToString());
                }
            }

            names.Sort();
            foreach (string name in names)
            {
                this.LogSchema("Found constraint: " + name);
            }

            return names;
        }

        /// <summary>
        /// Turns the column metadata of every non-system table already in ds into typed DataColumns
        /// with length, nullability, auto-increment and default value, then sets each table's
        /// primary key. Identity columns are marked through ADOX after each table for providers
        /// outside the SQL Server family, MySQL and SQLite, or through INFORMATION_SCHEMA once at
        /// the end for the SQL Server family. FillTableSchema must run first, because only tables
        /// already present are processed.
        /// </summary>
        public void FillColumnSchema(DataSet ds)
        {
            IDbConnection conn = CreateConnection(OleDbConnectionString);

            foreach (DataTable table in ds.Tables)
            {
                string tableName = table.TableName;

                this.LogSchema("Table name: " + tableName);

                if (IsSystemTable(tableName))
                {
                    continue;
                }

                // GetSchemaTable may return null for either table. A using statement skips Dispose
                // on null, and both null cases are checked below.
                using (DataTable dtColumns = this.GetSchemaTable(conn, null, null, "columns", tableName))
                using (DataTable dtPrimaryKeys = this.GetSchemaTable(conn, null, null, "primary_keys", tableName))
                {
                    List<string> primaryKeys = new List<string>();

                    if (dtPrimaryKeys == null)
                    {
                        this.LogSchema("Could not get primary keys.");
                    }
                    else
                    {
                        this.LogSchema("Number of primary key columns: " + dtPrimaryKeys.Rows.Count);

                        // Key columns are collected in the order of the metadata rows, and that
                        // order becomes the order of the PrimaryKey array built after the column
                        // loop.
                        for (int i = 0; i < dtPrimaryKeys.Rows.Count; i++)
                        {
                            string columnName = dtPrimaryKeys.Rows[i]["COLUMN_NAME"].ToString();

                            this.LogSchema("Primary Key = " + columnName);

                            primaryKeys.Add(columnName);
                        }
                    }

                    if (dtColumns != null)
                    {
                        this.LogSchema("Number of columns in table \"" + tableName + "\": " + dtColumns.Rows.Count);
                        foreach (DataColumn dc in dtColumns.Columns)
                        {
                            this.LogSchema("column " + dc.Ordinal + ": " + dc.ColumnName);
                        }

                        for (int row = 0; row < dtColumns.Rows.Count; row++)
                        {
                            DataRow dr = dtColumns.Rows[row];

                            // Metadata field names differ between providers. COLUMN_NAME and
                            // DATA_TYPE are read when present, and otherwise the lower-case name
                            // and type fields.
                            object oColumnName = dtColumns.Columns.Contains("COLUMN_NAME") ? dr["COLUMN_NAME"] : dr["name"];
                            if (oColumnName == null)
                            {
                                continue;
                            }

                            object oDataType = dtColumns.Columns.Contains("DATA_TYPE") ? dr["DATA_TYPE"] : dr["type"];
                            // The maximum length stays DBNull unless DATA_TYPE metadata supplies
                            // CHARACTER_MAXIMUM_LENGTH or the type string carries a length in
                            // parentheses, which is split out further down.
                            object oMaxLength = DBNull.Value;

                            if (dtColumns.Columns.Contains("DATA_TYPE"))
                            {
                                // SQL Server
                                oMaxLength = dr["CHARACTER_MAXIMUM_LENGTH"];
                            }

                            object oDateTimePrecision = DBNull.Value;

                            if (dtColumns.Columns.Contains("DATETIME_PRECISION"))
                            {
                                // SQL Server
                                oDateTimePrecision = dr["DATETIME_PRECISION"];
                            }

                            object oNumericPrecision = DBNull.Value;

                            if (dtColumns.Columns.Contains("NUMERIC_PRECISION"))
                            {
                                // SQL Server
                                oNumericPrecision = dr["NUMERIC_PRECISION"];
                            }

                            object oNumericScale = DBNull.Value;

                            if (dtColumns.Columns.Contains("NUMERIC_SCALE"))
                            {
                                // SQL Server
                                oNumericScale = dr["NUMERIC_SCALE"];
                            }

                            object oIsNullable = DBNull.Value;

                            if (dtColumns.Columns.Contains("IS_NULLABLE"))
                            {
                                // SQL Server
                                oIsNullable = dr["IS_NULLABLE"];
                            }

                            object oExtra = DBNull.Value;

                            if (dtColumns.Columns.Contains("EXTRA"))
                            {
                                // MySQL.
                                oExtra = dr["EXTRA"];
                            }

                            object oNotNull = DBNull.Value;

                            if (dtColumns.Columns.Contains("notnull"))
                            {
                                // SQLite.
                                oNotNull = dr["notnull"];
                            }

                            object oAutoIncrement = DBNull.Value;

                            if (dtColumns.Columns.Contains("AUTOINCREMENT"))
                            {
                                // SQLite.
                                oAutoIncrement = dr["AUTOINCREMENT"];
                            }

                            object oDefaultValue = DBNull.Value;

                            if (dtColumns.Columns.Contains("COLUMN_DEFAULT"))
                            {
                                oDefaultValue = dr["COLUMN_DEFAULT"];
                            }

                            // Every string here starts as null, and one that stays null compares
                            // as false in the nullability and auto-increment tests below.
                            string columnName = oColumnName.ToString();
                            string dataType = null;
                            string dateTimePrecision = null;
                            string isNullable = null;
                            string extra = null;
                            string notNull = null;
                            string autoIncrement = null;
                            object defaultValue = null;

                            // Every metadata field of the row is logged, which shows the raw
                            // values for a provider whose field names differ from the ones handled
                            // here.
                            foreach (DataColumn dataColumn in dtColumns.Columns)
                            {
                                LogSchema(dataColumn.ColumnName + "=" + dr[dataColumn]?.ToString());
                            }

                            if (dr != null)
                            {
                                if (oDataType != DBNull.Value)
                                {
                                    dataType = oDataType.ToString();
                                }

                                if (oDateTimePrecision != DBNull.Value)
                                {
                                    dateTimePrecision = oDateTimePrecision.ToString();
                                }

                                if (oNumericPrecision != DBNull.Value)
                                {
                                    oNumericPrecision.ToString();
                                }

                                if (oNumericScale != DBNull.Value)
                                {
                                    oNumericScale.ToString();
                                }

                                if (oIsNullable != DBNull.Value)
                                {
                                    isNullable = oIsNullable.ToString();
                                }

                                if (oExtra != DBNull.Value)
                                {
                                    extra = oExtra.ToString();
                                }

                                if (oNotNull != DBNull.Value)
                                {
                                    notNull = oNotNull.ToString();
                                }

                                if (oAutoIncrement != DBNull.Value)
                                {
                                    autoIncrement = oAutoIncrement.ToString();
                                }

                                if (oDefaultValue != DBNull.Value)
                                {
                                    defaultValue = oDefaultValue;
                                }

                                // A type string such as varchar(255) splits on both parentheses
                                // into varchar, 255 and an empty string. The base name becomes the
                                // type and 255 the maximum length. For decimal(10,2) the length
                                // part is 10,2, but it is read only for string columns.
                                if (dataType.Contains("("))
                                {
                                    string[] arr = dataType.Split(new char[] {
                                        '(', ')'
                                    });
                                    dataType = arr[0];
                                    oMaxLength = arr[1];
                                }

                                // GetDataType chooses a CLR type from the type name or code and
                                // throws DatabaseSchemaException for a value it does not
                                // recognize.
                                Type columnType = GetDataType(this.ProviderName, dataType, dateTimePrecision, primaryKeys.Contains(columnName));

                                LogSchema("Data Type: " + columnType);

                                using (DataColumn column = new DataColumn(columnName, columnType))
                                {
                                    // For strings, MaxLength -1 means no limit in a DataColumn and
                                    // is kept when the metadata gives no length. A length of 50
                                    // gives MaxLength 50. A reported -1, as SQL Server gives for
                                    // max types, or a value too large for int becomes 1073741823.
                                    if (columnType.FullName == "System.String")
                                    {
                                        int length = -1;

                                        if (oMaxLength != DBNull.Value)
                                        {
                                            try
                                            {
                                                length = int.Parse(oMaxLength.ToString());
                                            }
                                            catch (OverflowException)
                                            {
                                                length = -1;
                                            }

                                            if (length == -1)
                                            {
                                                // max length, set to 2^30-1
                                                length = 1073741823;
                                            }
                                        }

                                        column.MaxLength = length;
                                    }

                                    // A column allows nulls when any provider's indicator says so:
                                    // YES from information-schema metadata, True as a boolean
                                    // string, or notnull 0 from SQLite. A column with no such
                                    // indicator does not allow nulls.
                                    column.AllowDBNull = isNullable == "YES" || isNullable == "True" || notNull == "0";
                                    // This sets auto-increment only from MySQL's EXTRA text or
                                    // SQLite's AUTOINCREMENT flag. SQL Server identity columns are
                                    // marked later by FillColumnSchemaUsingInformationSchema.
                                    column.AutoIncrement = extra == "auto_increment" || autoIncrement == "True";

                                    if (defaultValue != null)
                                    {
                                        // For DateTime and Guid columns the database default
                                        // expression is not parsed. They get DateTime.MinValue in
                                        // UTC mode, or Guid.Empty, whenever any default exists.
                                        if (column.DataType == typeof(DateTime))
                                        {
                                            column.DefaultValue = DateTime.MinValue;
                                            column.DateTimeMode = DataSetDateTime.Utc;
                                        }
                                        else if (column.DataType == typeof(Guid))
                                        {
                                            column.DefaultValue = Guid.Empty;
                                        }
                                        else
                                        {
                                            LogSchema("Default Value: " + (defaultValue != null ? defaultValue.ToString() : null));
                                            // One layer of wrapping is stripped. 'abc' has length
                                            // 5 and Substring(1, 3) gives abc. ('abc') has length
                                            // 7 and Substring(2, 3) gives abc. ((0)) has length 5
                                            // and Substring(2, 1) gives 0. A value with a single
                                            // parenthesis, such as (0), matches none of these
                                            // cases and is kept whole.
                                            if (defaultValue.ToString().StartsWith("'"))
                                            {
                                                if (!defaultValue.ToString().EndsWith("'"))
                                                {
                                                    throw new DatabaseSchemaException($"Default value [{defaultValue}] for column '{columnName}' must end with ' if it starts with '.");
                                                }

                                                defaultValue = defaultValue.ToString().Substring(1, defaultValue.ToString().Length - 2);
                                            }
                                            else if (defaultValue.ToString().StartsWith("('"))
                                            {
                                                if (!defaultValue.ToString().EndsWith("')"))
                                                {
                                                    throw new DatabaseSchemaException($"Default value [{defaultValue}] for column '{columnName}' must end with ') if it starts with ('.");
                                                }

                                                defaultValue = defaultValue.ToString().Substring(2, defaultValue.ToString().Length - 4);
                                            }
                                            else if (defaultValue.ToString().StartsWith("(("))
                                            {
                                                if (!defaultValue.ToString().EndsWith("))"))
                                                {
                                                    throw new DatabaseSchemaException($"Default value [{defaultValue}] for column '{columnName}' must end with )) if it starts with ((.");
                                                }

                                                defaultValue = defaultValue.ToString().Substring(2, defaultValue.ToString().Length - 4);
                                            }

                                            // The comparison is exact, so any text other than
                                            // b'1', including b'0', becomes false. After this,
                                            // defaultValue is a boolean rather than a string.
                                            if (this.Provider == "mysqlprov" && column.DataType == typeof(bool))
                                            {
                                                // MySQL reports bit defaults as b'0' / b'1'.
                                                defaultValue = defaultValue.ToString() == "b'1'";
                                            }

                                            // TimeSpan.Parse reads text such as 12:30:00 as twelve
                                            // hours and thirty minutes.
                                            if (column.DataType == typeof(TimeSpan))
                                            {
                                                column.DefaultValue = TimeSpan.Parse(defaultValue.ToString());
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // The DefaultValue setter converts the value to the
                                                    // column's type. A FormatException from that
                                                    // conversion is rethrown with the table and column
                                                    // names, and the original exception is kept as the
                                                    // inner exception.
                                                    column.DefaultValue = defaultValue;
                                                }
                                                catch (FormatException ex)
                                                {
                                                    throw new FormatException($"Failed to set default value {defaultValue} for column '{columnName}' in table '{tableName}'.", ex);
                                                }
                                            }
                                        }
                                    }

                                    // If the table already has a column with this name, the first
                                    // definition is kept and later metadata rows for the same name
                                    // are ignored.
                                    if (!ds.Tables[tableName].Columns.Contains(column.ColumnName))
                                    {
                                        ds.Tables[tableName].Columns.Add(column);
                                    }
                                }
                            }
                        }
                    }

                    // The key array is built only when the metadata reported key columns, and each
                    // name is looked up among the columns just added to the table.
                    if (primaryKeys.Count > 0)
                    {
                        DataColumn[] columns = new DataColumn[primaryKeys.Count];

                        for (int i = 0; i < primaryKeys.Count; i++)
                        {
                            columns[i] = ds.Tables[tableName].Columns[primaryKeys[i]];
                        }

                        ds.Tables[tableName].PrimaryKey = columns;
                    }

                    // Need to retrieve the auto-increment columns from Information_Schema.  If logon credentials don't have permissions to update
                    // then auto-increment functionality will break.  This is why we populate the auto-increment columns.
                    if (string.Compare(this.Provider, "sqloledb", StringComparison.OrdinalIgnoreCase) != 0
                        && string.Compare(this.Provider, "msoledbsql", StringComparison.OrdinalIgnoreCase) != 0
                        && string.Compare(this.Provider, "mssql", StringComparison.OrdinalIgnoreCase) != 0
                        && string.Compare(this.Provider, "microsoft.data.sqlclient", StringComparison.OrdinalIgnoreCase) != 0
                        && string.Compare(this.Provider, "mysqlprov", StringComparison.OrdinalIgnoreCase) != 0
                        && string.Compare(this.Provider, "sqlite", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        // Only providers outside the SQL Server family, MySQL and SQLite reach
                        // this point, with names compared without regard to case. It runs once per
                        // table, and each run opens its own ADO connection.
                        this.FillColumnSchemaUsingAdoxInterface(ds, tableName);
                    }
                }
            }

            // The SQL Server family reads every identity column in one query after the table loop,
            // which needs all tables and columns to be in ds already. The query runs even when ds
            // holds no tables.
            if (string.Compare(this.Provider, "sqloledb", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(this.Provider, "msoledbsql", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(this.Provider, "mssql", StringComparison.OrdinalIgnoreCase) == 0
                || string.Compare(this.Provider, "microsoft.data.sqlclient", StringComparison.OrdinalIgnoreCase) == 0)
            {
                this.FillColumnSchemaUsingInformationSchema(conn, ds);
            }
        }

        /// <summary>
        /// Builds the whole schema from the database on every call and returns the requested
        /// table's column names in column order. Tables returns null for an unknown name, so the
        /// loop then throws NullReferenceException.
        /// </summary>
        public List<string> GetColumns(string table)
        {
            DataSet ds = this.GetSchema();
            List<string> list = new List<string>();

            foreach (DataColumn dc in ds.Tables[table].Columns)
            {
                list.Add(dc.ColumnName);
            }

            return list;
        }

        public Type GetColumnType(string table, string field)
        {
            // Like GetColumns, this rebuilds the full schema for a single lookup, and the type
            // returned is the one chosen by GetDataType.
            return this.GetSchema().Tables[table].Columns[field].DataType;
        }

        public List<string> GetViews()
        {
            // This and the user, maintenance plan and job lists use ExecuteSqlReturnStringList, so
            // providers other than mssql and microsoft.data.sqlclient get an empty list.
            return this.ExecuteSqlReturnStringList("SELECT name FROM sys.views", "name");
        }

        public List<string> GetUsers()
        {
            // Only SQL users that have a default schema are listed, and dbo and guest are left
            // out.
            return this.ExecuteSqlReturnStringList("SELECT name FROM sys.database_principals where type_desc='SQL_USER' and default_schema_name is not null and name not in ('dbo','guest')", "name");
        }

        public List<string> GetMaintenancePlans()
        {
            return this.ExecuteSqlReturnStringList("select name from msdb.dbo.sysmaintplan_plans", "name");
        }

        public List<string> GetJobs()
        {
            // The join on syscategories drops jobs whose category is named Report Server.
            return this.ExecuteSqlReturnStringList("select sysjobs.name from msdb.dbo.sysjobs join msdb.dbo.syscategories on sysjobs.category_id = syscategories.category_id where syscategories.name <> 'Report Server'", "name");
        }

        public bool JobExists(string jobName)
        {
            // Single quotes in the name are doubled for the SQL literal, so Nightly's becomes
            // Nightly''s. A null name gives an empty literal.
            string sql = $"select count(*) from msdb.dbo.sysjobs where name = '{jobName?.Replace("'", "''")}'";
            object scalar = this.ExecuteSqlScalar(ProviderLessConnectionString, sql, "Job exists");
            // The scalar is unboxed straight to int, which matches the int type of SQL Server's
            // count(*).
            int retVal = (int)scalar;
            return retVal > 0;
        }

        public void DeleteJob(string jobName)
        {
            IDbConnection connection = this.CreateMasterConnection();
            // The N prefix makes the job name a Unicode literal, and quotes are doubled as in
            // JobExists.
            this.ExecuteSqlReturn(connection, "EXEC msdb.dbo.sp_delete_job @job_name=N'" + jobName?.Replace("'", "''") + "'", "@ReturnCode");
        }

        #endregion

        /// <summary>
        /// Handles an AppDomain assembly resolve request. It takes the simple name from the
        /// requested full name, so a request for Foo with version and culture looks for Foo.dll,
        /// and it uses the first folder in AssemblyPaths that contains that file. Returning null
        /// tells the runtime this handler could not resolve the assembly.
        /// </summary>
        private static Assembly OnCurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string assemblyFileName = new AssemblyName(args.Name).Name;
            string path = AssemblyPaths.FirstOrDefault(x => File.Exists(Path.Combine(x, $"{assemblyFileName}.dll")));

            if (path == null)
            {
                return null;
            }

            string dllFile = Path.Combine(path, assemblyFileName + ".dll");
            string pdbFile = Path.Combine(path, assemblyFileName + ".pdb");

            // Loading from a byte array leaves the file on disk unlocked. A matching .pdb is
            // loaded with the assembly only when it exists, so symbols are available for stack
            // traces.
            byte[] dllBytes = File.ReadAllBytes(dllFile);
            byte[] pdbSymbolsBytes = null;

            if (File.Exists(pdbFile))
            {
                pdbSymbolsBytes = File.ReadAllBytes(pdbFile);
            }

            return Assembly.Load(dllBytes, pdbSymbolsBytes);
        }

        /// <summary>
        /// Matches names without regard to case, so Sysdiagrams and SQLITE_SEQUENCE both count as
        /// system tables. The name table is on the list because GetDataSet maps that default Fill
        /// table name.
        /// </summary>
        private static bool IsSystemTable(string tableName)
        {
            bool result = false;
            string lowercaseTableName = tableName.ToLower();

            if (lowercaseTableName == "sysdiagrams" || lowercaseTableName == "ijdbc_function_escapes"
                || lowercaseTableName == "sqlite_sequence" || lowercaseTableName == "table")
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Maps either a type name or a numeric type code, both given as strings, to a CLR type.
        /// The match is exact and case-sensitive, so INT throws DatabaseSchemaException, while a
        /// null dataType returns null.
        /// </summary>
        private static Type GetDataType(string providerName, string dataType, string dateTimePrecision, bool isPrimaryKey)
        {
            Type t = null;

            if (dataType != null)
            {
                switch (dataType)
                {
                    case "smallint":
                    case "2":
                        t = typeof(short);
                        break;

                    case "tinyint":
                    case "17":
                        t = typeof(int);
                        break;

                    case "int":
                    case "integer":
                    case "3":
                        // For example, int maps to long only when the provider name is exactly
                        // system.data.sqlite.ef6, and to int for every other provider.
                        if (providerName == $"system.data.sqlite.ef6")
                        {
                            t = typeof(long);
                        }
                        else
                        {
                            t = typeof(int);
                        }

                        break;

                    case "real":
                    case "float":
                    case "double":
                    case "4":
                    case "5":
                        t = typeof(double);
                        break;

                    case "numeric":
                    case "money":
                    case "decimal":
                    case "6":
                        t = typeof(decimal);
                        break;

                    case "7":
                        // Code 7 becomes DateTime only when a non-empty precision was reported,
                        // and an empty precision string makes it a string column.
                        t = dateTimePrecision.Length > 0 ? typeof(DateTime) : typeof(string);
                        break;

                    case "bit":
                    case "bool":
                    case "11":
                        t = typeof(bool);
                        break;

                    case "bigint":
                    case "20":
                        t = typeof(long);
                        break;

                    case "guid":
                    case "uniqueidentifier":
                    case "72":
                        t = typeof(Guid);
                        break;

                    case "binary":
                    case "blob":
                    case "image":
                    case "timestamp":
                    case "varbinary":
                    case "128":
                        t = typeof(byte[]);
                        break;

                    case "longtext":
                    case "mediumtext":
                    case "char":
                    case "nchar":
                    case "nvarchar":
                    case "ntext":
                    case "text":
                    case "varchar":
                    case "129":
                    case "130":
                        t = typeof(string);
                        break;

                    case "131":
                        t = typeof(decimal);
                        break;

                    case "datetime":
                    case "smalldatetime":
                    case "datetime2":
                    case "135":
                        t = typeof(DateTime);
                        break;

                    case "time":
                        t = typeof(TimeSpan);
                        break;

                    default:
                        throw new DatabaseSchemaException("Unknown DataType: " + dataType);

                }
            }

            return t;
        }

        /// <summary>
        /// Reads ROUTINE_NAME from the metadata for the given schema type, sorts the names with the
        /// default string comparer and logs each with that type.
        /// </summary>
        private List<string> GetDatabaseRoutines(string schemaType)
        {
            List<string> names = new List<string>();
            IDbConnection conn = CreateConnection(OleDbConnectionString);
            DataTable dt = this.GetSchemaTable(conn, this.DatabaseName, this.GetTableSchemaName(), schemaType, null);

            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    object oProcedureName = row["ROUTINE_NAME"];
                    if (oProcedureName != null)
                    {
                        string value = oProcedureName.ToString();
                        // Text from the first semicolon on is cut off, so MyProc;1 becomes MyProc.
                        // A name that starts with a semicolon has index 0 and is kept whole.
                        int index = value.IndexOf(';');
                        if (index > 0)
                        {
                            value = value.Substring(0, index);
                        }

                        names.Add(value);
                    }
                }
            }

            names.Sort();
            foreach (string name in names)
            {
                this.LogSchema($"Found {schemaType}: {name}");
            }

            return names;
        }

        private void FillColumnSchemaUsingInformationSchema(IDbConnection conn, DataSet ds)
        {
            bool closeConnection = false;
            try
            {
                // The schema name has its quotes doubled before it goes into the literal.
                // COLUMNPROPERTY with IsIdentity = 1 keeps only identity columns, and the result
                // covers every table in that schema in one query.
                string sql = $"SELECT COLUMN_NAME, TABLE_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_SCHEMA = '{this.GetTableSchemaName()?.Replace("'", "''")}' AND COLUMNPROPERTY(object_id(TABLE_SCHEMA + '.' + TABLE_NAME), COLUMN_NAME, 'IsIdentity') = 1";
                using (IDbCommand cmd = this.CreateCommand(sql, conn))
                {
                    closeConnection = this.OpenConnection(conn);
                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Both names are trimmed before lookup. Tables and columns from the
                            // query that are not in ds give null from the lookups and are skipped.
                            string columnName = reader["COLUMN_NAME"].ToString().Trim();
                            string tableName = reader["TABLE_NAME"].ToString().Trim();
                            DataTable dataTable = ds.Tables[tableName];
                            if (dataTable != null)
                            {
                                DataColumn dataColumn = dataTable.Columns[columnName];
                                if (dataColumn != null)
                                {
                                    dataColumn.AutoIncrement = true;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (closeConnection)
                {
                    this.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Opens a separate ADO connection with the same connection string, binds an ADOX catalog
        /// to it, and marks as AutoIncrement each column of the named table whose AutoIncrement
        /// property text parses as true.
        /// </summary>
        private void FillColumnSchemaUsingAdoxInterface(DataSet ds, string tableName)
        {
            this.LogSchema("Using ADOX interface...");
            ADODB.ConnectionClass adodbConnection = new ADODB.ConnectionClass();

            try
            {
                ADOX.CatalogClass catalogClass = new ADOX.CatalogClass();
                this.LogConnection(ServerAddress + " " + DatabaseName + " Open");
                adodbConnection.Open(OleDbConnectionString, null, null, 0);
                catalogClass.ActiveConnection = adodbConnection;

                for (int i = 0; i < catalogClass.Tables[tableName].Columns.Count; i++)
                {
                    ADOX.Column adoxColumn = catalogClass.Tables[tableName].Columns[i];

                    if (bool.Parse(adoxColumn.Properties["AutoIncrement"].Value.ToString()))
                    {
                        this.LogSchema("AutoIncrement = " + adoxColumn.Name);
                        ds.Tables[tableName].Columns[adoxColumn.Name].AutoIncrement = true;
                    }
                }
            }
            finally
            {
                // The finally block runs even when Open or a lookup throws, and it logs and closes
                // the ADO connection only when its State is 1.
                if (adodbConnection.State == 1)
                {
                    this.LogConnection(ServerAddress + " " + DatabaseName + " Close");
                    adodbConnection.Close();
                }
            }
        }

        /// <summary>
        /// Runs a query through a new connection and returns one named field of each row as text,
        /// in the order the rows arrive, without sorting. Providers other than mssql and
        /// microsoft.data.sqlclient get an empty list and no connection is made.
        /// </summary>
        private List<string> ExecuteSqlReturnStringList(string sql, string columnName)
        {
            if (this.Provider.ToLower() != "mssql" && this.Provider.ToLower() != "microsoft.data.sqlclient") 
            {
                return new List<string>();
            }

            List<string> columns = new List<string>();
            bool closeConnection = false;
            IDbConnection conn = CreateConnection(OleDbConnectionString);

            try
            {
                using (IDbCommand cmd = CreateCommand(sql, conn))
                {
                    closeConnection = this.OpenConnection(conn);
                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string name = reader[columnName].ToString();
                            columns.Add(name);
                        }
                    }
                }
            }
            finally
            {
                if (closeConnection)
                {
                    this.CloseConnection(conn);
                }
            }

            return columns;
        }

        /// <summary>
        /// Passes the source helper in an argument array to InvokeMember with the fixed member name
        /// BeforeUpdate. The hook methods below follow the same pattern and differ only in the
        /// member name and the arguments.
        /// </summary>
        private void BeforeUpdate(string assemblyFileName, string databaseUpdateClassName, OleDbHelper source)
        {
            object[] args = { source };
            InvokeMember(assemblyFileName, databaseUpdateClassName, "BeforeUpdate", args);
        }

        private void UpdateAndCommitData(string assemblyFileName, string databaseUpdateClassName, OleDbHelper source, OleDbHelper destination, DataSet destinationSchema, DataSet dataSet)
        {
            // The array order source, destination, destinationSchema, dataSet is the order in
            // which the arguments are handed to the invoked member.
            object[] args = { source, destination, destinationSchema, dataSet };
            InvokeMember(assemblyFileName, databaseUpdateClassName, "UpdateAndCommitData", args);
        }

        private void BeforeApplyConstraints(string assemblyFileName, string databaseUpdateClassName, OleDbHelper destination)
        {
            object[] args = { destination };
            InvokeMember(assemblyFileName, databaseUpdateClassName, "BeforeApplyConstraints", args);
        }

        private void OnUpdated(string assemblyFileName, string databaseUpdateClassName, OleDbHelper db)
        {
            object[] args = { db };
            InvokeMember(assemblyFileName, databaseUpdateClassName, "OnUpdated", args);
        }

        private bool CanSkipDataMigration(string assemblyFileName, string databaseUpdateClassName, OleDbHelper db)
        {
            object[] args = { db };
            // The result of InvokeMember is unboxed to bool, so the invoked member's result must
            // be a boxed bool; a null result throws on the unboxing.
            return (bool)InvokeMember(assemblyFileName, databaseUpdateClassName, "CanSkipDataMigration", args);
        }

        private bool CanSkipStoredProcedureUpdate(string assemblyFileName, string databaseUpdateClassName, OleDbHelper db)
        {
            object[] args = { db };
            // Same contract as CanSkipDataMigration: one helper argument, and a result that is
            // unboxed to bool.
            return (bool)InvokeMember(assemblyFileName, databaseUpdateClassName, "CanSkipStoredProcedureUpdate", args);
        }
        #endregion Methods
    }
}
