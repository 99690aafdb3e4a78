// Example host for the database updater plug-in. The installer that loads the plug-in is not on this
// machine: this console does its part on a SQLite database file. It runs OleDbHelper.Migrate with the
// plug-in assembly and 012's SQLite schema scripts, then prints the schema version stored before and after.
using System;
using System.Data.SQLite;
using System.IO;
using OleDbHelper;

namespace ManagementServer.Database.Updater.Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: DatabaseUpdaterExample <database file>");
                return 2;
            }

            var databaseFile = Path.GetFullPath(args[0]);
            var connectionString = "Provider=sqlite;Data Source=" + databaseFile + ";Database=" + Path.GetFileNameWithoutExtension(databaseFile);
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            var before = ReadVersion(databaseFile);

            var helper = new OleDbHelper.OleDbHelper(connectionString) { DetailedLogging = false, DisplayRetryDialogs = false };
            helper.DisplayMessage += (sender, e) => Console.WriteLine(e.Message);
            helper.LogMessage += (sender, e) => Console.Error.WriteLine(e.Message);
            helper.Migrate(new MigrateOptions
            {
                SourceDatabaseConnectionString = connectionString,
                DestinationDatabaseConnectionString = connectionString,
                UseCreationScript = true,
                DatabaseCreationScriptFiles = Directory.GetFiles(directory, "sqlite.*.table.sql"),
                DatabaseConstraintsCreationScript = string.Join(";", Directory.GetFiles(directory, "sqlite.*.trigger.sql")),
                DatabaseUpdateAssembly = Path.Combine(directory, "ManagementServer.Database.Updater.dll"),
                DatabaseUpdateClassName = typeof(DatabaseUpdater).FullName
            });

            var after = ReadVersion(databaseFile);
            Console.WriteLine(before == after ? "Database is current, schema version " + after : "Database updated from schema version " + before + " to " + after);
            return 0;
        }

        private static string ReadVersion(string databaseFile)
        {
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile))
            using (var command = new SQLiteCommand("SELECT VersionNumber FROM version", connection))
            {
                connection.Open();
                return command.ExecuteScalar()?.ToString();
            }
        }
    }
}
