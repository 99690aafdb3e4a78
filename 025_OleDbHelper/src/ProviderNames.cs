/*
 * Lower-case invariant names of ADO.NET data providers for SQL Server, MySQL and SQLite.
 */
namespace OleDbHelper
{
    public class ProviderNames
    {
        public const string MsSql = "system.data.sqlclient";
		public const string MicrosoftDataSqlClient = "microsoft.data.sqlclient";
		public const string MySql = "mysql.data.mysqlclient";
		public const string SQLiteEF6 = "system.data.sqlite.ef6";
    }
}
