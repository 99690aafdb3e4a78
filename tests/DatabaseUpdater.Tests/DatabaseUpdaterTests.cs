/*
 * Tests the database updater and OleDbHelper's migration on a SQLite file in a temp folder that
 * belongs to each test. Run and Query open SQLite connections straight to the file to set up
 * tables and read back results. The code under test reaches the same file through OleDbHelper's
 * connection string. The migration tests load an earlier schema script from the updater assembly's
 * folder, then migrate the database onto itself with the table and trigger scripts found there,
 * naming the updater class to load. Dispose clears SQLite's connection pools before deleting the
 * folder.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ManagementServer.Database.Updater;
using OleDbHelper;
using Xunit;

namespace DatabaseUpdater.Tests
{
    public class DatabaseUpdaterTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder, so each test instance has its own database file.
        /// </summary>
        private readonly string directory = Path.Combine(Path.GetTempPath(), "dbupd-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string databaseFile;
        private readonly string connectionString;

        public DatabaseUpdaterTests()
        {
            Directory.CreateDirectory(directory);
            databaseFile = Path.Combine(directory, "ManagementServer.sqlite");
            // The form OleDbHelper takes: Provider selects SQLite and Data Source names the file.
            // Run and Query instead use a plain SQLite connection string to the same file.
            connectionString = "Provider=sqlite;Data Source=" + databaseFile + ";Database=ManagementServer";
        }

        public void Dispose()
        {
            // Pooled connections can keep the database file open, which would make deleting the
            // folder fail.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Executes a whole SQL text, which may hold several statements separated by semicolons, on
        /// a connection of its own.
        /// </summary>
        private void Run(string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of every row in the order the query yields them; for example,
        /// two rows give a two-element array, and no rows give an empty array.
        /// </summary>
        private object[] Query(string sql)
        {
            using (var connection = new SQLiteConnection("Data Source=" + databaseFile))
            using (var command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    var values = new System.Collections.Generic.List<object>();
                    while (reader.Read())
                    {
                        values.Add(reader.GetValue(0));
                    }
                    return values.ToArray();
                }
            }
        }

        [Theory]
        [InlineData("21.0.306.0", true)] // the version the plug-in stores: current
        [InlineData("20.0.0.0", true)]   // newer than the updater's latest schema: treated as current
        [InlineData("19.0.0.0", false)]  // older SQLite database: the data is migrated
        public void CanSkipDataMigrationDecidesFromTheStoredVersion(string storedVersion, bool canSkip)
        {
            // A version table holding only the stored version under test.
            Run("CREATE TABLE [version] ([VersionId] integer PRIMARY KEY, [VersionNumber] nvarchar(32) NOT NULL); " +
                "INSERT INTO [version] VALUES (1, '" + storedVersion + "')");

            // The updater decides from that row alone; true means the data migration can be
            // skipped.
            Assert.Equal(canSkip, new ManagementServer.Database.Updater.DatabaseUpdater(false).CanSkipDataMigration(new OleDbHelper.OleDbHelper(connectionString)));
        }

        [Fact]
        public void BeforeUpdateStopsOnDuplicateSettingsBelow15_0_5()
        {
            Run("CREATE TABLE [version] ([VersionId] integer PRIMARY KEY, [VersionNumber] nvarchar(32) NOT NULL); " +
                "INSERT INTO [version] VALUES (1, '15.0.0.0'); " +
                "CREATE TABLE [application_settings] ([SettingId] integer PRIMARY KEY, [SettingName] nvarchar(50), [SettingValue] nvarchar(256)); " +
                "INSERT INTO [application_settings] ([SettingName], [SettingValue]) VALUES ('EnableAutoRefresh', 'true'), ('EnableAutoRefresh', 'false')");

            var error = Assert.Throws<Exception>(() => new ManagementServer.Database.Updater.DatabaseUpdater(false).BeforeUpdate(new OleDbHelper.OleDbHelper(connectionString)));
            // StartsWith is used because the message may continue after this sentence.
            Assert.StartsWith("Duplicate records found in 'application_settings' table.", error.Message);
        }

        [Fact]
        public void MigrateUpdatesAnEarlierSqliteDatabaseThroughThePlugIn()
        {
            // The scripts and the updater dll are read from the folder the updater assembly was
            // loaded from.
            var folder = Path.GetDirectoryName(Path.GetFullPath(typeof(ManagementServer.Database.Updater.DatabaseUpdater).Assembly.Location));
            // Builds the database as the earlier schema left it.
            Run(File.ReadAllText(Path.Combine(folder, "earlier-schema-19.0.0.0.sql")));

            // The installer's part, as the example host does it.
            new OleDbHelper.OleDbHelper(connectionString) { DetailedLogging = false, DisplayRetryDialogs = false }.Migrate(new MigrateOptions
            {
                SourceDatabaseConnectionString = connectionString,
                DestinationDatabaseConnectionString = connectionString,
                UseCreationScript = true,
                DatabaseCreationScriptFiles = Directory.GetFiles(folder, "sqlite.*.table.sql"),
                DatabaseConstraintsCreationScript = string.Join(";", Directory.GetFiles(folder, "sqlite.*.trigger.sql")),
                DatabaseUpdateAssembly = Path.Combine(folder, "ManagementServer.Database.Updater.dll"),
                DatabaseUpdateClassName = typeof(ManagementServer.Database.Updater.DatabaseUpdater).FullName
            });

            // The stored version ends as the updater's latest.
            Assert.Equal(new object[] { "21.0.306.0" }, Query("SELECT VersionNumber FROM version"));
            // 19.1: a top-level group's parent 0 becomes null.
            Assert.Equal(new object[] { DBNull.Value, 1L }, Query("SELECT ParentGroupId FROM groups ORDER BY GroupId"));
            // 19.2: agents are not connected and every user gets an API key of its own.
            Assert.Equal(new object[] { false }, Query("SELECT IsConnected FROM agents"));
            // Two users with two distinct values, so no two users share a key.
            var apiKeys = Query("SELECT ApiKey FROM users");
            Assert.Equal(2, apiKeys.Distinct().Count());
            Assert.DoesNotContain(Guid.Empty, apiKeys.Cast<Guid>());
            // OnUpdated (< 19.1): e-mail server types and settings are seeded, existing settings kept.
            Assert.Equal(new object[] { "Custom", "ObnoLor" }, Query("SELECT Name FROM email_server_types ORDER BY Name"));
            Assert.Equal(new object[] { "Backup Alerts" }, Query("SELECT SettingValue FROM application_settings WHERE SettingName = 'EmailSenderName'"));
            Assert.Equal(new object[] { "ObnoLor" }, Query("SELECT SettingValue FROM application_settings WHERE SettingName = 'EmailServerTypeName'"));
            // Columns the earlier schema lacked take the new schema's defaults.
            Assert.Equal(new object[] { 30 }, Query("SELECT AlertRangeDays FROM users WHERE UserName = 'admin'"));
        }

        [Fact]
        public void MigrateReadsAGuidKeyedTableInChunks()
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(typeof(ManagementServer.Database.Updater.DatabaseUpdater).Assembly.Location));
            Run(File.ReadAllText(Path.Combine(folder, "earlier-schema-19.0.0.0.sql")) +
                "CREATE TABLE [backup_client_setup_installers] ([BackupClientSetupInstallerGuid] uniqueidentifier NOT NULL DEFAULT (randomblob(16)) PRIMARY KEY, [Name] nvarchar(256) NOT NULL, [ExecutableBinaryContent] blob); " +
                "INSERT INTO [backup_client_setup_installers] ([Name]) VALUES ('Setup A'), ('Setup B'), ('Setup C')");

            new OleDbHelper.OleDbHelper(connectionString) { DetailedLogging = false, DisplayRetryDialogs = false }.Migrate(new MigrateOptions
            {
                SourceDatabaseConnectionString = connectionString,
                DestinationDatabaseConnectionString = connectionString,
                UseCreationScript = true,
                MaxRowsPerRead = 2,
                DatabaseCreationScriptFiles = Directory.GetFiles(folder, "sqlite.*.table.sql"),
                DatabaseConstraintsCreationScript = string.Join(";", Directory.GetFiles(folder, "sqlite.*.trigger.sql")),
                DatabaseUpdateAssembly = Path.Combine(folder, "ManagementServer.Database.Updater.dll"),
                DatabaseUpdateClassName = typeof(ManagementServer.Database.Updater.DatabaseUpdater).FullName
            });

            // All three names, each exactly once.
            Assert.Equal(new object[] { "Setup A", "Setup B", "Setup C" }, Query("SELECT Name FROM backup_client_setup_installers ORDER BY Name"));
        }

        [Fact]
        public void CreateTablesKeepsFractionsAndFlags()
        {
            var table = new System.Data.DataTable("measures");
            table.Columns.Add("Ratio", typeof(double));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("Enabled", typeof(bool));
            var dataSet = new System.Data.DataSet();
            dataSet.Tables.Add(table);

            // Creates the table from the DataTable's columns, mapping double, decimal and bool to
            // SQLite column types.
            new OleDbHelper.OleDbHelper(connectionString) { DetailedLogging = false, DisplayRetryDialogs = false }.CreateTables(dataSet);
            Run("INSERT INTO measures VALUES (1.5, 2.25, 1)");

            // The values keep their types when read back: 1.5 as a double, 2.25 as a decimal, and
            // the 1 stored in Enabled as true.
            Assert.Equal(new object[] { 1.5 }, Query("SELECT Ratio FROM measures"));
            Assert.Equal(new object[] { 2.25m }, Query("SELECT Amount FROM measures"));
            Assert.Equal(new object[] { true }, Query("SELECT Enabled FROM measures"));
        }

        [Fact]
        public void RemoveDataEmptiesEveryTable()
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(typeof(ManagementServer.Database.Updater.DatabaseUpdater).Assembly.Location));
            Run(File.ReadAllText(Path.Combine(folder, "earlier-schema-19.0.0.0.sql")));

            // Deletes the rows of every table but leaves the tables in place for the count query
            // below.
            new OleDbHelper.OleDbHelper(connectionString) { DetailedLogging = false, DisplayRetryDialogs = false }.RemoveData();

            // The sum of the three counts is 0; SQLite returns it as a 64-bit integer, hence 0L.
            Assert.Equal(new object[] { 0L }, Query("SELECT (SELECT count(*) FROM groups) + (SELECT count(*) FROM users) + (SELECT count(*) FROM agents)"));
        }
    }
}
