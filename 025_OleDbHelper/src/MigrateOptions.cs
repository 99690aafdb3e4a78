/*
 * Settings for a migration run between a source and a destination database connection. They cover
 * impersonation credentials for each side, grants on database files, and flags that limit a run to
 * one step such as verifying, running a script or executing SQL. They also hold the input and
 * output paths for those steps and the choices for creation, update, shrink, close and backup. The
 * class only holds values: the constructor sets two defaults and leaves the rest for the caller.
 */
namespace OleDbHelper
{
    public class MigrateOptions
    {
        public string SourceDatabaseConnectionString { get; set; }
        public string SourceImpersonateUserDomain { get; set; }
        public string SourceImpersonateUserName { get; set; }
        public string SourceImpersonateUserPassword { get; set; }

        public string DestinationDatabaseConnectionString { get; set; }
        public bool GrantPermissionsOnDatabaseFiles { get; set; }
        public string GrantPermission { get; set; }
        public string GrantPermissionUserDomain { get; set; }
        public string GrantPermissionUserName { get; set; }

        public string ServiceUserName { get; set; }
        public string DestinationImpersonateUserDomain { get; set; }
        public string DestinationImpersonateUserName { get; set; }
        public string DestinationImpersonateUserPassword { get; set; }

        public bool VerifyDatabaseExistsOnly { get; set; }
        public bool VerifyConnectionOnly { get; set; }
        public bool RunSqlScriptOnly { get; set; }
        public bool ExecuteSqlOnly { get; set; }

        public string ExecuteSql { get; set; }
        public string SqlScript { get; set; }
        public string SqlScriptOutputFile { get; set; }
        public string ExecuteSqlOutputFile { get; set; }

        public bool InvokeBeforeUpdateMethodOnly { get; set; }
        public bool DeleteDatabase { get; set; }
        public int MaxRowsPerRead { get; set; }
        public bool AutoShrink { get; set; }
        public bool AutoClose { get; set; }
        public bool DeleteDestinationRowsBeforeInsert { get; set; }
        public bool UseCreationScript { get; set; }
        /// <summary>
        /// An array of creation script paths, whereas the stored procedure and index entries below
        /// are single strings.
        /// </summary>
        public string[] DatabaseCreationScriptFiles { get; set; }
        public string DatabaseConstraintsCreationScript { get; set; }
        public string DatabaseDefaultDataScript { get; set; }

        public string DatabaseStoredProcedureFiles { get; set; }
        public string DatabaseIndexFiles { get; set; }
        public string DatabaseUpdateAssembly { get; set; }
        public string DatabaseCollation { get; set; }
        public string DatabaseUpdateClassName { get; set; }
        public bool BackupDatabase { get; set; }

		/// <summary>
		/// All other members keep their type defaults (false, null or 0); only MaxRowsPerRead and
		/// BackupDatabase start with other values.
		/// </summary>
		public MigrateOptions()
        {
            MaxRowsPerRead = 250000;
            BackupDatabase = true;
        }
    }
}
