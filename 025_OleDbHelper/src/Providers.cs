/*
 * Lower-case provider keys, some of them OLE DB provider names, passed as the provider argument,
 * as in OleDbHelper.BuildConnectionString for MySQL.
 */
namespace OleDbHelper
{
    public class Providers
    {
        public const string MicrosoftJetOleDb40 = "microsoft.jet.oledb.4.0";
        public const string SQLOLEDB = "sqloledb";
        public const string MSOLEDBSQL = "msoledbsql";
        public const string SybaseAseOleDb = "sybase.aseoledbprovider";
        public const string MySql = "mysqlprov";
        public const string SQLite = "sqlite";
        public const string MsSql = "mssql";
		public const string MicrosoftDataSqlClient = "microsoft.data.sqlclient";
    }
}
