/*
 * Builds T-SQL statement strings for disabling a server login, and for creating a login and
 * database user and then assigning roles and permissions. Each name is escaped one of two ways:
 * with EscapeLiteral when it sits inside single quotes, and with EscapeIdentifier when it sits
 * inside square brackets. The create method returns the statements in a fixed order for the caller
 * to run. The IF EXISTS and IF NOT EXISTS guards let the statements be run again without failing
 * on logins or users that already exist.
 */
using System.Collections.Generic;

namespace OleDbHelper
{
    public class DatabaseUserManagementQueryBuilder
    {
        public static string GetSqlCommandToDisableDatabaseServerLoginIfExists(string userName)
        {
            // The existence check means a login that is missing is skipped instead of raising an
            // error.
            return string.Format("IF EXISTS (SELECT loginname FROM master.dbo.syslogins WHERE name = '{0}') "
                + "ALTER LOGIN [{1}] DISABLE;"
                , EscapeLiteral(userName), EscapeIdentifier(userName));
        }

        public static string[] GetSqlCommandsToCreateDatabaseServerLoginAndUserIfNotExists(DatabaseUser databaseUser)
        {
            // Order matters: CREATE USER FOR LOGIN needs the login first, and role membership and
            // grants need the user.
            var result = new List<string>
            {
                GetSqlCommandToCreateDatabaseServerLoginIfNotExists(databaseUser),
                GetSqlCommandToCreateDatabaseUserIfNotExists(databaseUser),
                GetSqlCommandToMapDatabaseServerUserToDatabase(databaseUser.Name),
                GetSqlCommandToEnableUser(databaseUser.Name),
            };

            // A null Roles or Permissions array would throw here, because foreach does not accept
            // null.
            foreach (var roleName in databaseUser.Roles)
                result.Add(GetSqlCommandToAddUserToRole(databaseUser.Name, roleName));

            foreach (var permission in databaseUser.Permissions)
                result.Add(GetSqlCommandToGrantPermissionToUser(databaseUser.Name, permission));

            return result.ToArray();
        }

        private static string GetSqlCommandToCreateDatabaseServerLoginIfNotExists(DatabaseUser databaseUser)
        {
            // Example: with Name "a'b", password "p", default database master and SQL
            // authentication, the result is IF NOT EXISTS (... name = 'a''b') CREATE LOGIN [a'b]
            // WITH PASSWORD = N'p', DEFAULT_DATABASE=[master], CHECK_EXPIRATION=OFF,
            // CHECK_POLICY=OFF. With Windows authentication it becomes CREATE LOGIN [a'b] FROM
            // WINDOWS WITH DEFAULT_DATABASE=[master].
            return string.Format(
                "IF NOT EXISTS (SELECT * FROM sys.server_principals WHERE name = '{0}') " +
                "CREATE LOGIN [{4}] {1} DEFAULT_DATABASE=[{2}]{3}",
                EscapeLiteral(databaseUser.Name), // Username,
                databaseUser.WindowsAuthentication ? "FROM WINDOWS WITH" : $"WITH PASSWORD = N'{EscapeLiteral(databaseUser.Password)}',",
                EscapeIdentifier(databaseUser.DefaultDatabase), // Default database
                databaseUser.WindowsAuthentication ? string.Empty : ", CHECK_EXPIRATION=OFF, CHECK_POLICY=OFF",
                EscapeIdentifier(databaseUser.Name)
                );
        }

        private static string GetSqlCommandToCreateDatabaseUserIfNotExists(DatabaseUser databaseUser)
        {
            // The second check matches users by the sid of a login with this name, so a user under
            // another name for the same login also skips creation.
            return string.Format(
                "IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = '{0}') AND NOT EXISTS (SELECT * FROM sys.sysusers join sys.syslogins on sysusers.sid = syslogins.sid where syslogins.name = '{0}') " +
                "CREATE USER [{2}] FOR LOGIN [{2}] WITH DEFAULT_SCHEMA=[{1}]"
                , EscapeLiteral(databaseUser.Name) // Username
                , EscapeIdentifier(databaseUser.DefaultSchema) // Schema
                , EscapeIdentifier(databaseUser.Name));
        }

        private static string GetSqlCommandToMapDatabaseServerUserToDatabase(string userName)
        {
            // Rebinds an existing user of this name to the login of the same name, which realigns
            // its sid after the login was recreated.
            return string.Format("ALTER USER [{0}] WITH NAME = [{0}], LOGIN = [{0}]", EscapeIdentifier(userName));
        }

        private static string GetSqlCommandToAddUserToRole(string userName, string roleName)
        {
            // sp_addrolemember takes the role first and the member second, hence {1} before {0}.
            return string.Format("EXEC sp_addrolemember '{1}', '{0}';", EscapeLiteral(userName), EscapeLiteral(roleName));
        }

        private static string GetSqlCommandToGrantPermissionToUser(string userName, string permission)
        {
            return string.Format("grant {0} To [{1}];", permission, EscapeIdentifier(userName));
        }

        private static string GetSqlCommandToEnableUser(string userName)
        {
            return string.Format("ALTER LOGIN [{0}] ENABLE;", EscapeIdentifier(userName));
        }

        private static string EscapeLiteral(string value)
        {
            // Doubles single quotes, so O'Neil becomes O''Neil; null stays null, and string.Format
            // renders it as empty.
            return value?.Replace("'", "''");
        }

        private static string EscapeIdentifier(string value)
        {
            // Doubles closing brackets, so a]b becomes a]]b inside [ ].
            return value?.Replace("]", "]]");
        }
    }
}
