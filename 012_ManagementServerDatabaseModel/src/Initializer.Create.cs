using System.Data.Entity;
using System.Data.SqlClient;
using System.Data.SQLite;
using OleDbHelper;

namespace ManagementServer.Database.Model
{
    /// <summary>
    /// The part of the initializer that drops, creates and grants through OleDbHelper, the
    /// installer's .NET Framework database library; the rest of the class is in Initializer.cs.
    /// </summary>
    public partial class Initializer : IDatabaseInitializer<ManagementServerDatabase>
    {
        public void InitializeDatabase(ManagementServerDatabase context)
        {
            // The helper needs a provider prefix in front of the EF connection string to choose
            // the database engine (see GetEntityFrameworkConnectionString).
            var helper = new OleDbHelper.OleDbHelper(GetEntityFrameworkConnectionString(context.Database.Connection), null);
            // An existing database is always deleted, so all of its data is lost. This initializer
            // is only for a fresh setup.
            if (helper.DatabaseExists()) {
                helper.DeleteDatabase();
            }

            // Read before creation so the FILESTREAM file can be placed next to the database
            // files.
            var databasePath = helper.GetDatabasePath();
            CreateDatabase(context, databasePath);

            /// Since the EF model may have cached metadata about the database
            /// we need to clear it.
            DatabaseConfiguration.ClearCache();
            
            // These steps alter tables that CreateDatabase produced, so they must come after it.
            // Check and unique constraints are in place before InsertDefaultData, so the seed rows
            // are validated by them.
            CreateDefaultConstraints(context);
            CreateCheckConstraints(context);
            CreateUniqueConstraints(context);
            CreateIndexes(context);
            // The foreign keys are rebuilt after the indexes and before seeding, so the seed
            // inserts run against the final cascade rules.
            UpdateForeignKeyConstraints(context);

            // The single-storage-server trigger is T-SQL. SQLite gets its triggers from the script
            // files loaded in CreateDatabase.
            if (context.Database.Connection is SqlConnection) {
                CreateTriggers(context);
            }

            // Seeding needs the filtered unique index on roles.Default to be in place, so only the
            // User role can be the default.
            InsertDefaultData(context);

            // The migration history table left by database creation is removed. Without it, EF no
            // longer compares the model against a stored migration.
            if (helper.TableExists("__MigrationHistory")) {
                context.Database.ExecuteSqlCommand("DROP TABLE __MigrationHistory");
            }

            // Permissions are granted last, after every DDL and seed step has run under the
            // installer's own connection.
            GrantUserPermissions(context);
        }

        /// <summary>
        /// Skipped on SQLite, which has no logins. The statements come from the query builder and
        /// are run in the order it returns them.
        /// </summary>
        void GrantUserPermissions(ManagementServerDatabase context)
        {
            if (context.Database.Connection is SQLiteConnection) {
                return;
            }

            ///
            /// The management service is running as NETWORK SERVICE user and requires the following permissions in-order
            /// to complete all required operations:
            /// 
            /// Server Roles:
            /// * public 
            /// 
            /// User Mappings:
            /// * ManagementServer
            ///     Default Schema: dbo
            ///     Role Membership: db_datareader, db_datawriter, db_ddladmin
            ///
            
            var userToGrant = new DatabaseUser();
            // The account name is the Windows built-in NETWORK SERVICE and is authenticated
            // through Windows, so no password is set.
            userToGrant.Name = "NT AUTHORITY\\NETWORK SERVICE";
            userToGrant.WindowsAuthentication = true;
            userToGrant.Roles = new string[] { "db_datareader", "db_datawriter", "db_ddladmin" };

            var commands = DatabaseUserManagementQueryBuilder.GetSqlCommandsToCreateDatabaseServerLoginAndUserIfNotExists(userToGrant);
            foreach (var query in commands) {
                context.Database.ExecuteSqlCommand(query);
            }
        }
    }
}
