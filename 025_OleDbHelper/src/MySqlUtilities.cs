/*
 * Runs the MySQL command-line tools mysqldump.exe and mysql.exe, taken from the directory of the
 * executing assembly, to back up, export the schema of, run a script against and restore a MySQL
 * database. Server, user, password and database come from public properties, which must be set
 * before any method is called, and each method builds a command line from them. RestoreDatabase
 * uses OleDbHelper to drop and recreate the database, then sends the dump file to mysql.exe.
 */
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Logging;
using ProcessHelper;

namespace OleDbHelper
{
    public class MySqlUtilities
    {
        private readonly ILogger logger;
        /// <summary>
        /// Tool paths are resolved once here; a null logger is allowed and is handed on to
        /// OleDbHelper during restore.
        /// </summary>
        public MySqlUtilities(ILogger logger = null)
        {
            var mySqlDumpExeFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (mySqlDumpExeFile == null)
            {
                throw new OleDbHelperException("Failed to get directory name");
            }

            MySqlDumpExeFile = Path.Combine(mySqlDumpExeFile, "mysqldump.exe");
            MySqlExeFile = Path.Combine(mySqlDumpExeFile, "mysql.exe");

            this.logger = logger;
        }

        public string ServerAddress { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string DatabaseName { get; set; }
        private string MySqlDumpExeFile { get; set; }
        private string MySqlExeFile { get; set; }

        public void BackupDatabase(string outputFile)
        {
            // --single-transaction takes a consistent InnoDB snapshot without locking tables;
            // --routines and --triggers add stored routines and triggers to the dump. Only the
            // output path is quoted.
            var args = string.Format("--column-statistics=0 --result-file=\"{4}\" --single-transaction --routines --triggers --host={0} --user={1} --password={2} {3}",
                    ServerAddress,
                    Username,
                    Password,
                    DatabaseName,
                    outputFile);
            Dump(args);
        }

        public void RunSqlFile(string inputFile)
        {
            var arguments = string.Format("--host={0} --user={1} --password={2} {3}"
                , ServerAddress
                , Username
                , Password
                , DatabaseName);

            // mysql.exe receives the script on standard input through StandardInputFilePath rather
            // than as an argument.
            var process = new ProcessHelper.ProcessHelper(MySqlExeFile, arguments);
            process.StandardInputFilePath = inputFile;
            process.StartProcess(true, true, true, false);
        }

        public void RestoreDatabase(string inputFile, bool displayRetryDialogs)
        {
            var helper = new OleDbHelper(OleDbHelper.BuildConnectionString(Providers.MySql, ServerAddress, DatabaseName, null, Username, Password), logger)
                         {
                             DisplayRetryDialogs = displayRetryDialogs
                         };

            // Dropping an existing database first makes the restore start from an empty schema.
            if (helper.DatabaseExists())
            {
                helper.DeleteDatabase();
            }
            helper.CreateDatabase(null, false);
            
            RunSqlFile(inputFile);
        }

        public void ExportSchema(string outputFile)
        {
            // --no-data writes only the CREATE statements, and --add-drop-table=false leaves out
            // the DROP TABLE lines.
            var args = string.Format("--column-statistics=0 --no-data --add-drop-table=false --host={0} --user={1} --password={2} {3} --result-file=\"{4}\" ",
                ServerAddress,
                Username,
                Password,
                DatabaseName,
                outputFile);
            Dump(args);
        }

        private void Dump(string arguments)
        {
            // Shared by BackupDatabase and ExportSchema, which differ only in their arguments.
            var process = new ProcessHelper.ProcessHelper(MySqlDumpExeFile, arguments);
            process.StartProcess(true, true, true, false);
        }
    }
}
