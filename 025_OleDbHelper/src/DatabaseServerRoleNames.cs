/*
 * Names of SQL Server fixed database roles, suitable as DatabaseUser.Roles entries that the query
 * builder adds through sp_addrolemember.
 */
namespace OleDbHelper
{
    public class DatabaseServerRoleNames
    {
        public const string DataReader = "db_datareader";
        public const string DataWriter = "db_datawriter";
        public const string DataDefinitionLanguageAdmin = "db_ddladmin";
        public const string DataOwner = "db_owner";
    }
}
