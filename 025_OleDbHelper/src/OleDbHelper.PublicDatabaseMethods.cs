/*
 * Provider-specific administration and execution for a helper that targets several SQL Server
 * provider strings, MySQL, SQLite, Jet and Sybase ASE. It runs statements, checks whether
 * databases, tables, files and folders exist, and creates, backs up, restores and moves databases;
 * it also grants logins, roles and file permissions and commits DataSets. Nearly every public
 * method switches on the lowercased Provider value. It then either builds SQL text, run through
 * ExecuteSql or ExecuteSqlScalar (usually on a master connection), or works directly on files for
 * the file-based providers. Execution is wrapped in RetryAction using NumberOfRetries and
 * WaitRetriesInSeconds, and a connection is closed afterwards only when that attempt's
 * OpenConnection call returned true. Identifiers and literals spliced into SQL go through
 * EscapeSqlIdentifier and EscapeSqlLiteral.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Principal;
using CustomXmlSerializer;

namespace OleDbHelper
{
    public partial class OleDbHelper : MarshalByRefObject
    {
        #region Public Database Methods

        /// <summary>
        /// Runs sql under RetryAction and returns the first column of the first row from
        /// ExecuteScalar, or null when there is none. It logs the command as XML before running it,
        /// then logs the result prefixed by the optional description.
        /// </summary>
        public object ExecuteSqlScalar(IDbConnection conn, string sql,
            string returnValueDescription = null)
        {
            // Both locals sit outside the lambda so every retry attempt writes to the same
            // variables and the value from the last successful attempt is what gets returned.
            object objReturn = null;
            bool openedConnection = false;
            RetryAction(() =>
            {
                try
                {
                    using (IDbCommand cmd = CreateCommand(sql, conn))
                    {
                        LogInfo(cmd.ToXml());
                        bool foundFulltextIndex = false;
                        // string.Contains is an ordinal, case-sensitive match, so only this exact
                        // uppercase spelling triggers the unlock and relock around the statement.
                        if (sql.Contains("CREATE FULLTEXT INDEX"))
                        {
                            // The relock below happens only when UnlockDatabase returned true, so
                            // a database that was not unlocked by this call is left as it was.
                            foundFulltextIndex = UnlockDatabase();
                        }

                        // The connection is opened after the command is built and logged; the flag
                        // records whether this attempt opened it, so the finally block can tell a
                        // self-opened connection from one the caller already had open.
                        openedConnection = OpenConnection(conn);
                        objReturn = cmd.ExecuteScalar();
                        if (foundFulltextIndex)
                        {
                            LockDatabase();
                        }
                    }
                }
                finally
                {
                    // Closing only a connection this attempt opened keeps a caller's open
                    // connection, for example a persistent one, usable after the call.
                    if (openedConnection)
                    {
                        CloseConnection(conn);
                    }
                }
            }, NumberOfRetries, WaitRetriesInSeconds,
                "Failed to execute sql statement",
                string.Format("Failed to execute sql scalar statement: {0}", sql));

            // Example: description "Rows" with a result of 5 logs "Rows: 5"; a null description
            // and a null result log just "null".
            string sReturnValue = string.Format("{0}{1}",
                (returnValueDescription == null) ? null : string.Format("{0}: ", returnValueDescription),
                (objReturn == null) ? "null" : objReturn.ToString());

            LogInfo(sReturnValue);
            return objReturn;
        }

        /// <summary>
        /// Builds a new connection from the given string with CreateConnection and delegates, so
        /// open and close are handled by the IDbConnection overload.
        /// </summary>
        public int ExecuteSql(string connectionString, string sql)
        {
            return ExecuteSql(CreateConnection(connectionString), sql);
        }

        /// <summary>
        /// Runs a non-query statement under RetryAction and returns ExecuteNonQuery's affected-row
        /// count from the last attempt, or 0 if no attempt set it.
        /// </summary>
        public int ExecuteSql(IDbConnection conn, string sql)
        {
            int affectedRows = 0;
            bool openedConnection = false;

            // affectedRows and openedConnection are captured by the lambda, so each retry
            // overwrites them rather than creating new values.
            RetryAction(() =>
            {
                try
                {
                    using (IDbCommand cmd = CreateCommand(sql, conn))
                    {
                        LogInfo(cmd.ToXml());
                        openedConnection = OpenConnection(conn);
                        affectedRows = cmd.ExecuteNonQuery();
                    }
                }
                finally
                {
                    // Same rule as the scalar path: a connection already open before the call
                    // stays open.
                    if (openedConnection)
                    {
                        CloseConnection(conn);
                    }
                }
            }, NumberOfRetries, WaitRetriesInSeconds,
                "Failed to execute sql statement",
                string.Format("Failed to execute sql statement: {0}", sql));

            return affectedRows;
        }

        /// <summary>
        /// Convenience overload that targets the helper's own OleDbConnectionString.
        /// </summary>
        public int ExecuteSql(string sql)
        {
            return ExecuteSql(CreateConnection(OleDbConnectionString), sql);
        }

        /// <summary>
        /// Returns the physical files of the current database as DatabaseFile entries. MySQL yields
        /// an empty list, and SQLite yields one entry whose path is ServerAddress. The SQL Server
        /// family, Jet and Sybase all query sys.database_files on a fresh connection, and an
        /// unknown provider throws.
        /// </summary>
        public List<DatabaseFile> GetDatabaseFiles()
        {
            var databaseFiles = new List<DatabaseFile>();

            switch (Provider.ToLower())
            {
                case "mysqlprov":
                    // MySql Data has no equivalent to Microsoft SQL Server Database Files.
                    break;

                // For SQLite the database file path is held in ServerAddress, so the single entry
                // pairs DatabaseName with that path.
                case "sqlite":
                    databaseFiles.Add(new DatabaseFile
                    {
                        Name = DatabaseName,
                        PathFileName = ServerAddress
                    });

                    break;

                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqloledb":
                case "msoledbsql":
                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider": // Sybase fails on OpenSchema().
                    // A new connection is created inside the lambda, so each retry starts from a
                    // fresh connection built from OleDbConnectionString.
                    RetryAction(() =>
                    {
                        LogInfo(
                            "SELECT file_id, name, physical_name, type, max_size, growth, is_percent_growth FROM sys.database_files");

                        IDbConnection conn = CreateConnection(OleDbConnectionString);

                        bool openedConnection = false;
                        try
                        {
                            openedConnection = OpenConnection(conn);

                            using (IDbCommand cmd = CreateCommand(
                                "SELECT file_id, name, physical_name, type, max_size, growth, is_percent_growth " +
                                "FROM sys.database_files", conn))
                            {
                                // The list is recreated once the reader is open, so rows collected
                                // during a failed earlier attempt are discarded instead of
                                // duplicated on retry.
                                using (IDataReader rdr = cmd.ExecuteReader())
                                {
                                    // ReSharper disable once PossibleNullReferenceException
                                    databaseFiles = new List<DatabaseFile>();

                                    while (rdr.Read())
                                    {
                                        string sType;
                                        // The type column is unboxed as byte before widening to
                                        // int, so a provider that returns another numeric type
                                        // throws InvalidCastException. Codes 0, 1 and 2 become
                                        // "D", "L" and "S", the letters CreateDatabase and
                                        // RestoreDatabase test for; any other code throws
                                        // NotSupportedException, which passes through RetryAction.
                                        int type = (byte)rdr["type"];
                                        switch (type)
                                        {
                                            case 0:
                                                sType = "D";
                                                break;
                                            case 1:
                                                sType = "L";
                                                break;
                                            case 2:
                                                sType = "S";
                                                break;
                                            default:
                                                throw new NotSupportedException(
                                                    string.Format("Database File Type: {0}", type));
                                        }

                                        // Numeric columns go through ToString and int.Parse so any
                                        // integer column type is accepted, while is_percent_growth
                                        // is unboxed directly as bool; names and paths are trimmed
                                        // of surrounding whitespace.
                                        databaseFiles.Add(new DatabaseFile
                                        {
                                            Id = int.Parse(rdr["file_id"].ToString()),
                                            Name = rdr["name"].ToString().Trim(),
                                            PathFileName = rdr["physical_name"].ToString().Trim(),
                                            Type = sType,
                                            MaxSizeIn8KbPages = int.Parse(rdr["max_size"].ToString()),
                                            IsPercentGrowth = (bool)rdr["is_percent_growth"],
                                            Growth = int.Parse(rdr["growth"].ToString())
                                        });
                                    } // while
                                } // using rdr
                            } // using cmd
                        } // try
                        finally
                        {
                            if (openedConnection)
                            {
                                CloseConnection(conn);
                            }
                        }
                    }, NumberOfRetries, WaitRetriesInSeconds,
                        "Failed to execute sql statement",
                        string.Format("Failed to execute sql statement: {0}\r\n" +
                                      "Please close all external connections to the database and then try again.",
                            "SELECT file_id, name, physical_name, type, max_size, growth, is_percent_growth" +
                            " FROM sys.database_files"));

                    if (databaseFiles == null)
                    {
                        throw new OleDbHelperException("Could not get database system file paths.");
                    }

                    // With EnableFilestream set and no "S" row returned, a filestream entry built
                    // from GetDatabasePath and DatabaseName is appended, so callers always receive
                    // one when filestream is on.
                    if (EnableFilestream)
                    {
                        // Filesteam must be enabled in SQL Server.  See
                        // http://msdn.microsoft.com/en-us/library/gg492076.aspx.

                        if (databaseFiles.All(x => x.Type != "S"))
                        {
                            databaseFiles.Add(CreateDatabaseFilestream(GetDatabasePath(), DatabaseName));
                        }
                    }

                    break;

                default:
                    // Any provider string not listed above throws, including differently spelled
                    // variants.
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            } // switch

            return databaseFiles;
        } // Method GetDatabaseFiles()

        /// <summary>
        /// Moves this database's contents into the database described by destinationDatabase and
        /// removes the source. MySQL does a backup to a temporary file and a restore into the
        /// destination. The SQL Server family detaches, moves the files to the destination's paths,
        /// reattaches, renames and applies the destination's settings. SQLite copies the file and
        /// deletes the source.
        /// </summary>
        public void MoveDatabase(OleDbHelper destinationDatabase)
        {
            // Declared outside the try so the finally block can delete the MySQL temporary backup
            // file whether or not the move succeeded.
            string databaseBackupFilePath = null;
            try
            {
                List<DatabaseFile> sourceDatabaseFiles = null;
                List<DatabaseFile> destinationDatabaseFiles = null;

                // The first switch only validates, so bad input is rejected before anything is
                // deleted or detached; the second switch performs the move.
                switch (Provider.ToLower())
                {
                    case "mysqlprov":
                        if (DatabaseName.ToLower() == "mysql")
                        {
                            throw new OleDbHelperException("Cannot use mysql database name.");
                        }

                        break;

                    case "mssql":
                    case "microsoft.data.sqlclient":
                    case "sqloledb":
                    case "msoledbsql":

                        // Both file lists must have the same length because every source file is
                        // later paired with the destination file of the same Type.
                        sourceDatabaseFiles = GetDatabaseFiles();
                        destinationDatabaseFiles = destinationDatabase.GetDatabaseFiles();
                        if (sourceDatabaseFiles.Count != destinationDatabaseFiles.Count)
                        {
                            throw new Exception(
                                "Inconsistent number of database files between source and destination.");
                        }

                        break;

                    case "sqlite":
                        break;

                    default:
                        throw new OleDbHelperException("Unknown provider: " + Provider);
                }

                switch (Provider.ToLower())
                {
                    // Any existing destination is dropped first, because the restore loads into
                    // that database name.
                    case "mysqlprov":
                        if (destinationDatabase.DatabaseExists())
                        {
                            destinationDatabase.DeleteDatabase();
                        }

                        // Path.GetTempFileName creates an empty file and returns its path; the
                        // backup overwrites it, and the finally block removes it.
                        databaseBackupFilePath = Path.GetTempFileName();

                        // Backup & Restore
                        MySqlUtilities.BackupDatabase(databaseBackupFilePath);
                        destinationDatabase.MySqlUtilities.RestoreDatabase(databaseBackupFilePath,
                            DisplayRetryDialogs);

                        // The source is deleted only after the restore call returns, so a failure
                        // during backup or restore leaves the source database in place.
                        DeleteDatabase();

                        break;

                    case "mssql":
                    case "microsoft.data.sqlclient":
                    case "sqloledb":
                    case "msoledbsql":

                        // Except checks that every source file type also occurs in the
                        // destination. Example: source D, L, S against destination D, L, L has
                        // equal counts but throws here because S is missing.
                        if (sourceDatabaseFiles.Select(x => x.Type)
                            .Except(destinationDatabaseFiles.Select(x => x.Type))
                            .Any())
                        {
                            throw new Exception("Inconsistent database file types between source and destination.");
                        }

                        // Delete and Detach

                        if (destinationDatabase.DatabaseExists())
                        {
                            // Dropping the destination first frees its database name and the file
                            // paths the source files will be moved onto.
                            destinationDatabase.DeleteDatabase();
                        }

                        if (DatabaseExists())
                        {
                            // This helper's own persistent connection is closed before detaching,
                            // so its session does not hold the database open.
                            ClosePersistentConnection();

                            // Destination database must not be in use!

                            ExecuteSql(CreateMasterConnection(),
                                "ALTER DATABASE [" + EscapeSqlIdentifier(DatabaseName) + "] SET AUTO_CLOSE ON");

                            // sp_detach_db detaches the source database from the server, so its
                            // files can be moved; it runs through ExecuteSqlReturn against master
                            // with "@ReturnCode" passed along.
                            ExecuteSqlReturn(CreateMasterConnection(),
                                "EXEC sp_detach_db '" + EscapeSqlLiteral(DatabaseName) + "'", "@ReturnCode");
                        }

                        // Move file from path of source database to destination database

                        if (grantPermissionsOnDatabaseFiles)
                        {
                            // Uses the configured databaseServiceUsername when it is set,
                            // otherwise the account returned by GetSqlServerServiceLogonUserName,
                            // and grants it "F" on every source file before the files are moved.
                            string userName = !string.IsNullOrEmpty(databaseServiceUsername)
                                ? databaseServiceUsername
                                : GetSqlServerServiceLogonUserName();

                            LogInfo("LogOnUserName: " + userName);
                            foreach (DatabaseFile databaseFile in sourceDatabaseFiles)
                            {
                                GrantPermissionsOnDatabaseFile(databaseFile.PathFileName, userName, "F",
                                    false, false);
                            }
                        }

                        // Each source file goes to the path of the destination file with the same
                        // Type. Single throws if the destination has zero or several files of that
                        // type, so each type must appear exactly once there.
                        foreach (DatabaseFile databaseFile in sourceDatabaseFiles)
                        {
                            string fileType = databaseFile.Type;
                            string sourcePathFileName = databaseFile.PathFileName;
                            string destinationPathFileName =
                                destinationDatabaseFiles.Single(x => x.Type == fileType).PathFileName;

                            MoveDatabaseFile(sourcePathFileName, destinationPathFileName);
                        }

                        // CREATE the new instance of this database from database system files (*.mdf) and database log files (*.ldf).
                        CreateDatabase(destinationDatabaseFiles, true);

                        // CreateDatabase runs on this helper, so the moved files are attached
                        // under the source DatabaseName with FOR ATTACH; this rename then gives
                        // the database the destination's name.
                        ExecuteSql(CreateMasterConnection(),
                            "ALTER DATABASE [" + EscapeSqlIdentifier(DatabaseName) + "] MODIFY NAME = [" +
                            EscapeSqlIdentifier(destinationDatabase.DatabaseName) + "]");

                        // CreateDatabase applied this helper's AutoClose and AutoShrink before the
                        // rename, so both are set again from the destination's properties.
                        ExecuteSql(CreateMasterConnection(),
                            "ALTER DATABASE [" + EscapeSqlIdentifier(destinationDatabase.DatabaseName) +
                            "] SET AUTO_CLOSE " + (destinationDatabase.AutoClose ? "ON" : "OFF"));

                        ExecuteSql(CreateMasterConnection(),
                            "ALTER DATABASE [" + EscapeSqlIdentifier(destinationDatabase.DatabaseName) +
                            "] SET AUTO_SHRINK " + (destinationDatabase.AutoShrink ? "ON" : "OFF"));

                        break;

                    case "sqlite":
                        if (destinationDatabase.DatabaseExists())
                        {
                            destinationDatabase.DeleteDatabase();
                        }

                        // The SQLite file is copied with overwrite enabled, and the source is
                        // deleted only after the copy succeeds.
                        File.Copy(serverAddress, destinationDatabase.ServerAddress, true);

                        DeleteDatabase();

                        break;

                    default:
                        throw new OleDbHelperException("Unknown provider: " + Provider);
                }
            }
            finally
            {
                // Only the MySQL branch sets this path, so the cleanup runs just for that
                // provider, including when backup or restore threw.
                if (databaseBackupFilePath != null && File.Exists(databaseBackupFilePath))
                {
                    File.Delete(databaseBackupFilePath);
                }
            }
        }

        /// <summary>
        /// Ensures a Windows account can use the database. For SQLite it grants change rights on
        /// the database folder; otherwise it creates the Windows login and database user when
        /// missing and adds the user to db_owner. The three well-known account types replace domain
        /// and userName with the translated service account, "other" uses the arguments as given,
        /// and anything else throws.
        /// </summary>
        public void GrantPermission(string accountType, string domain, string userName)
        {
            SecurityIdentifier securityIdentifier = null;
            switch (accountType)
            {
                case "networkService":
                    securityIdentifier =
                        new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
                    break;
                case "localService":
                    securityIdentifier = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
                    break;
                case "localSystem":
                    securityIdentifier = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                    break;
                case "other":
                    break;
                default:
                    throw new OleDbHelperException("Unknown account type: " + accountType);
            }

            if (securityIdentifier != null)
            {
                // Translating a SID to NTAccount yields "DOMAIN\name"; splitting on the backslash
                // gives the domain in element 0 and the account name in element 1.
                string[] accounts = securityIdentifier.Translate(typeof(NTAccount)).Value.Split('\\');
                domain = accounts[0];
                userName = accounts[1];
            }

            bool userExists = true;
            // Builds the qualified name: domain "CORP" and user "svc" give "CORP\svc", while a
            // null or empty domain gives just "svc".
            string sUserName = null;
            if (!string.IsNullOrEmpty(domain))
            {
                sUserName += domain + "\\";
            }

            sUserName += userName;

            // The SQLite check is case-insensitive here. It grants "C" on the directory holding
            // the database file with both trailing flags set, then returns before any SQL is run.
            if (Provider.ToLower() == "sqlite")
            {
                string path = Path.GetDirectoryName(GetDatabaseName());

                // Set both for current process and future processes.  I.E. if the setup program
                // runs under the Network Service service then this allows the setup program
                // and the service that it may need to restart to both use the data
                // directory.
                GrantPermissionsOnDatabaseFile(path, sUserName, "C", true, true);
                return;
            }

            // A missing Windows login is created. userExists is then false, so the role check
            // below is skipped and sp_addrolemember always runs.
            if (!LoginExists(sUserName))
            {
                userExists = false;

                ExecuteSql(ProviderLessConnectionString,
                    "CREATE LOGIN [" + EscapeSqlIdentifier(sUserName) + "] FROM WINDOWS");
            }

            // The user is looked up first by the short name and then by the qualified name. If
            // only the qualified one exists, userName switches to it so the role check and role
            // grant address the existing user.
            if (!UserExists(userName))
            {
                if (!UserExists(sUserName))
                {
                    userExists = false;

                    // A new user is named by the short name and mapped to the qualified Windows
                    // login.
                    ExecuteSql(ProviderLessConnectionString,
                        "CREATE USER [" + EscapeSqlIdentifier(userName) + "] FOR LOGIN [" +
                        EscapeSqlIdentifier(sUserName) + "]");
                }
                else
                {
                    userName = sUserName;
                }
            }

            bool userRoleExists = false;
            if (userExists)
            {
                // is_rolemember yields 1 when the user is in db_owner; the returned text is
                // compared to "1", so any other value, including null, counts as not a member.
                userRoleExists =
                    ExecuteSqlReturnString(ProviderLessConnectionString,
                        "select is_rolemember('" + "db_owner" + "', '" + EscapeSqlLiteral(userName) +
                        "')", 0) == "1";
            }

            // db_owner is added only when membership was not confirmed, so an existing member is
            // not added again.
            if (!userRoleExists)
            {
                ExecuteSql(ProviderLessConnectionString,
                    "sp_addrolemember '" + "db_owner" + "', '" + EscapeSqlLiteral(userName) + "'");
            }
        }

        /// <summary>
        /// Writes a backup and returns its path. With no path given, it builds one from the
        /// database location, name and a timestamp. Jet and SQLite copy the database file, MySQL
        /// uses MySqlUtilities, and the SQL Server family and Sybase build a statement run later
        /// against a master connection.
        /// </summary>
        public string BackupDatabase(string databaseBackupFilePath = null, bool useCompression = false,
            bool grantPermissionsOnDatabaseFile = false, string userName = null, string permissions = null)
        {
            // this may contain spaces so it must be enclosed in double quotes!
            // e.g. EDiscovery_2010_01_11_15_35_59
            string sDateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            // Invariant DateTime.ToString gives month/day/year hour:minute:second; slashes and
            // colons become underscores, but the space between date and time stays in the name.
            sDateTime = sDateTime.Replace("/", "_");
            sDateTime = sDateTime.Replace(":", "_");

            string sqlBackup = null;
            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                    string source = ServerAddress;
                    if (databaseBackupFilePath == null)
                    {
                        // The Jet default appends the timestamp directly to the database path with
                        // no separator or extension. File.Copy is called without overwrite, so an
                        // existing target file throws IOException.
                        databaseBackupFilePath = ServerAddress + sDateTime;
                    }

                    File.Copy(source, databaseBackupFilePath);
                    break;

                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqloledb":
                case "msoledbsql":

                    // Name it the same as the current database.
                    if (databaseBackupFilePath == null)
                    {
                        // BACKUP DATABASE TO DISK resolves this path on the SQL Server machine,
                        // and the default places the .bak file beside the database files.
                        databaseBackupFilePath = GetDatabasePath() + "\\" + DatabaseName + sDateTime + ".bak";
                    }

                    // e.g. E:\\Data\\EDiscovery_2010_01_11_15_35_59.bak
                    sqlBackup = "BACKUP DATABASE [" +
                                EscapeSqlIdentifier(DatabaseName) +
                                "] TO DISK = '" + EscapeSqlLiteral(databaseBackupFilePath) + "'";

                    if (useCompression)
                    {
                        // Compression can not be used in Express or Web Editions because the 
                        // SQL Server instance didn't prevent the user from 
                        // enabling backup compression.

                        // e.g. WITH COMPRESSION.

                        // Edition                      Compression Default
                        // ---------                    -------------------
                        // Enterprise Editions          Compressed
                        // All Other Editions           Not Compressed
                        bool compressionIsSupported = false;

                        // Returns the configured "backup compression default" value, or -1 when
                        // sys.configurations has no such row. A value of 0 or more is taken to
                        // mean compression can be requested.
                        object objReturn =
                            ExecuteSqlScalar(
                                "SELECT ISNULL((SELECT value FROM sys.configurations WHERE name = 'backup compression default'),-1)");

                        if (objReturn != null && (int)objReturn >= 0)
                        {
                            compressionIsSupported = true;
                        }

                        if (compressionIsSupported)
                        {
                            sqlBackup += " WITH COMPRESSION";
                        }
                        else
                        {
                            // Without support the backup still runs, just uncompressed, and only
                            // this log line records it.
                            LogInfo("The SQL Server's edition doesn't support compression.");
                        }
                    }

                    break;

                case "sybase.aseoledbprovider":

                    // Name it the same as the current database.
                    if (databaseBackupFilePath == null)
                    {
                        // Sybase uses DUMP DATABASE with the same default naming as the SQL Server
                        // branch.
                        databaseBackupFilePath = GetDatabasePath() + "\\" + DatabaseName + sDateTime + ".bak";
                    }

                    // e.g. DUMP DATABASE [EDiscovery] TO '<path>\\EDiscovery_2010_01_11_15_35_59.bak'
                    sqlBackup = "DUMP DATABASE [" +
                                EscapeSqlIdentifier(DatabaseName) +
                                "] TO " + "'" + EscapeSqlLiteral(databaseBackupFilePath) + "'";

                    break;

                case "mysqlprov":
                    if (databaseBackupFilePath == null)
                    {
                        // Directory.Exists checks the local file system, so when the database
                        // folder is not visible locally the default falls back to the user's temp
                        // folder.
                        string path = GetDatabasePath();
                        if (!Directory.Exists(path))
                        {
                            path = Path.GetTempPath();
                        }

                        databaseBackupFilePath = Path.Combine(path, DatabaseName + sDateTime + ".bak");
                    }

                    MySqlUtilities.BackupDatabase(databaseBackupFilePath);
                    break;
                case "sqlite":
                    if (databaseBackupFilePath == null)
                    {
                        databaseBackupFilePath = Path.Combine(GetDatabasePath(),
                            DatabaseName + ".sqlite." + sDateTime + ".bak");
                    }

                    // The SQLite copy overwrites an existing target, unlike the Jet branch.
                    File.Copy(ServerAddress, databaseBackupFilePath, true);
                    break;

                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            // Only the SQL Server family and Sybase branches set sqlBackup; the file-based and
            // MySQL branches have already written their backup at this point.
            if (sqlBackup != null)
            {
                LogInfo(sqlBackup);
                ExecuteSql(CreateMasterConnection(), sqlBackup);
            }

            // ReSharper disable once InvertIf
            if (grantPermissionsOnDatabaseFile)
            {
                // userName and permissions are passed through as given and both default to null.
                GrantPermissionsOnDatabaseFile(databaseBackupFilePath, userName, permissions, false, false);
            }

            return databaseBackupFilePath;
        }

        /// <summary>
        /// Uses GetDatabaseName() as the target name.
        /// </summary>
        public void CloseOpenConnections()
        {
            CloseOpenConnections(GetDatabaseName());
        }

        /// <summary>
        /// For "mssql" and "microsoft.data.sqlclient" only, setting the database OFFLINE WITH
        /// ROLLBACK IMMEDIATE ends other sessions and rolls back their open transactions, and
        /// setting it ONLINE makes it usable again. The other listed providers do nothing, and
        /// unknown ones throw.
        /// </summary>
        public void CloseOpenConnections(string databaseName)
        {
            switch (Provider.ToLower())
            {
                case "mssql":
                case "microsoft.data.sqlclient":
                    if (DatabaseExists(databaseName))
                    {
                        ExecuteSql(CreateMasterConnection(),
                            string.Format(
                                "USE master; ALTER DATABASE [{0}] SET OFFLINE WITH ROLLBACK IMMEDIATE; ALTER DATABASE [{0}] SET ONLINE",
                                EscapeSqlIdentifier(databaseName)));
                    }

                    break;

                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":

                case "sqloledb":
                case "msoledbsql":
                case "mysqlprov":
                case "sqlite":

                    break;

                default:

                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        /// Restores DatabaseName from one or more backup files. The SQL Server family first reads
        /// the backup's file list, then restores WITH REPLACE, moving each logical file into
        /// GetDatabasePath. MySQL accepts exactly one file, and every other provider, including
        /// SQLite, throws.
        /// </summary>
        public void RestoreDatabase(string[] databaseBackupFilePaths, bool runLocal = true,
            bool grantPermissionsOnDatabaseFile = true)
        {
            string sSqlRestore = null;

            switch (Provider.ToLower())
            {
                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqloledb":
                case "msoledbsql":

                    // Other sessions are disconnected before the restore; by CloseOpenConnections'
                    // own switch this takes effect only for "mssql" and
                    // "microsoft.data.sqlclient".
                    CloseOpenConnections(DatabaseName);
  
                    // e.g. RESTORE filelistonly 
                    // FROM DISK='E:\\EDiscovery_2010_08_19_14_44_53.bak'
                    sSqlRestore = "RESTORE filelistonly FROM ";
                    // Paths are joined with commas, so two files give "DISK='a',DISK='b'" and are
                    // read as one backup set.
                    for (int i = 0; i < databaseBackupFilePaths.Length; i++)
                    {
                        string databaseBackupFilesPath = databaseBackupFilePaths[i];
                        if (i > 0)
                        {
                            sSqlRestore += ",";
                        }

                        sSqlRestore += "DISK='" + EscapeSqlLiteral(databaseBackupFilesPath) + "'";

                        if (grantPermissionsOnDatabaseFile)
                        {
                            // Grant the Windows service user account access to the database backup file.
                            string sqlServerLogonUserName = GetSqlServerServiceLogonUserName();
                            // The SQL Server service account is granted "R" on each backup file so
                            // the server can read it; runLocal is passed through.
                            GrantPermissionsOnDatabaseFile(databaseBackupFilesPath, sqlServerLogonUserName, "R",
                                runLocal, false);
                        }
                    }

                    // First get database file and and log file names.
                    IDbConnection conn = CreateMasterConnection();

                    // The file-list query runs once on a master connection without RetryAction.
                    // Any error is logged and rethrown, and the connection is closed only if this
                    // code opened it.
                    bool openedConnection = false;
                    var databaseOrLogFileNames = new List<DatabaseFile>();
                    try
                    {
                        openedConnection = OpenConnection(conn);

                        using (IDbCommand cmd = CreateCommand(sSqlRestore, conn))
                        {
                            LogInfo(cmd.ToXml());

                            using (IDataReader rdr = cmd.ExecuteReader())
                            {
                                while (rdr.Read())
                                {
                                    // RESTORE FILELISTONLY returns one row per file in the backup,
                                    // with its Type letter, LogicalName and PhysicalName.
                                    var databaseFile = new DatabaseFile
                                    {
                                        Type = rdr["Type"].ToString(),
                                        Name = rdr["LogicalName"].ToString(),
                                        PathFileName = rdr["PhysicalName"].ToString()
                                    };

                                    databaseOrLogFileNames.Add(databaseFile);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError(ex.ToString());
                        throw;
                    }
                    finally
                    {
                        if (openedConnection)
                        {
                            CloseConnection(conn);
                        }
                    }

                    // Then restore.
                    sSqlRestore = "RESTORE DATABASE [" + EscapeSqlIdentifier(DatabaseName) + "] FROM ";
                    // The restore statement repeats the same DISK list built for the file-list
                    // query.
                    for (int i = 0; i < databaseBackupFilePaths.Length; i++)
                    {
                        string databaseBackupFilesPath = databaseBackupFilePaths[i];
                        if (i > 0)
                        {
                            sSqlRestore += ",";
                        }

                        sSqlRestore += "DISK='" + EscapeSqlLiteral(databaseBackupFilesPath) + "'";
                    }

                    // WITH REPLACE lets the restore overwrite an existing database of the same
                    // name.
                    sSqlRestore += " WITH REPLACE";

                    // Generate the 'MOVE logicalname TO physicalname' clauses.
                    string databasePath = GetDatabasePath();
                    // Each file becomes a MOVE clause into the database folder with a type-based
                    // extension. Example: DatabaseName "Sales" and folder "E:\Data" give
                    // E:\Data\Sales.mdf for D, E:\Data\Sales.ldf for L and E:\Data\Sales for S; an
                    // unknown type throws.
                    foreach (DatabaseFile databaseOrLogFileName in databaseOrLogFileNames)
                    {
                        // Preserve file extensions.
                        string extension;
                        switch (databaseOrLogFileName.Type)
                        {
                            case "D":
                                extension = ".mdf";
                                break;
                            case "L":
                                extension = ".ldf";
                                break;
                            case "S":
                                extension = string.Empty;
                                break;
                            default:
                                throw new NotSupportedException(
                                    string.Format("Database file type: {0}",
                                        databaseOrLogFileName.Type));
                        }

                        sSqlRestore += ", MOVE '" + EscapeSqlLiteral(databaseOrLogFileName.Name) +
                                       "' to '" +
                                       EscapeSqlLiteral(Path.Combine(databasePath,
                                           DatabaseName + extension)) + "'";
                    }

                    break;

                case "mysqlprov":

                    // MySql Data does not support restoring with multiple backup files because
                    // restoring even one MySql Backup file deletes all of the data.
                    if (databaseBackupFilePaths.Length != 1)
                    {
                        // The length check rejects both an empty array and more than one path.
                        throw new NotImplementedException(
                            "Restoring a MySQL database with multiple backup files is not implemented.");
                    }

                    MySqlUtilities.RestoreDatabase(databaseBackupFilePaths[0], DisplayRetryDialogs);
                    break;

                default:

                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            // Only the SQL Server branch sets the statement, and it runs with retries on a master
            // connection.
            if (sSqlRestore != null)
            {
                LogInfo(sSqlRestore);
                ExecuteSql(CreateMasterConnection(), sSqlRestore);
            }
        }

        /// <summary>
        /// Returns true when GetVersion returns a non-null value, which is then logged. A null
        /// version or any exception returns false, and the exception is not logged.
        /// </summary>
        public bool CanConnect()
        {
            try
            {
                string version = GetVersion();
                if (version == null)
                {
                    return false;
                }

                LogInfo(version);
            }
            catch (Exception
            )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates DatabaseName. The SQL Server family builds CREATE DATABASE ... ON from
        /// DatabaseFile entries, Sybase and MySQL build fixed statements, SQLite creates the file,
        /// and Jet does nothing here. After the statement runs, AUTO_SHRINK and AUTO_CLOSE are
        /// applied for the SQL Server family and Sybase.
        /// </summary>
        public void CreateDatabase(List<DatabaseFile> databaseFiles = null, bool forAttach = false)
        {
            string sql = null;

            switch (Provider.ToLower())
            {
                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqloledb":
                case "msoledbsql":
                    // With no list given, an existing database's current files are reused;
                    // otherwise GetUniqueDatabaseFiles supplies them.
                    if (databaseFiles == null)
                    {
                        databaseFiles = DatabaseExists() ? GetDatabaseFiles() : GetUniqueDatabaseFiles();
                    }

                    // A database must have at least one data file and one log file.
                    if (null == databaseFiles.FirstOrDefault(x => x.Type == "D"))
                    {
                        throw new Exception("The database must contain at least one data file.");
                    }

                    if (null == databaseFiles.FirstOrDefault(x => x.Type == "L"))
                    {
                        throw new Exception("The database must contain at least one log file.");
                    }

                    sql = "CREATE DATABASE [" + EscapeSqlIdentifier(DatabaseName) + "] ON";

                    // Order by primary
                    var orderedDatabaseFiles =
                        databaseFiles.OrderBy(x => x.Type == "L")
                            .ThenBy(x => x.Type == "S")
                            .ThenBy(x => x.Type == "D");
                    // The ordering puts D files first, then S, then L, since false sorts before
                    // true. A comma follows every entry except the last, and none goes between the
                    // last D or S entry and the first L entry. Example: D, S, L produce "d, s l".
                    // The ordered query is lazy, so each Count and ElementAt call re-sorts the
                    // list.
                    for (int i = 0; i < orderedDatabaseFiles.Count(); i++)
                    {
                        DatabaseFile databaseFile = orderedDatabaseFiles.ElementAt(i);
                        sql += " " + databaseFile.GetSqlCreate();
                        if (i < orderedDatabaseFiles.Count() - 1)
                        {
                            if (!((databaseFile.Type == "D" ||
                                   databaseFile.Type == "S") &&
                                  orderedDatabaseFiles.ElementAt(i + 1).Type == "L"))
                            {
                                sql += ",";
                            }
                        }
                    }

                    if (forAttach)
                    {
                        sql += " FOR ATTACH";
                    }
                    else if (!string.IsNullOrEmpty(Collation))
                    {
                        // COLLATE is added only when not attaching, because the FOR ATTACH branch
                        // is taken first.
                        sql += " COLLATE " + Collation;
                    }

                    break;

                case "sybase.aseoledbprovider":

                    // Change from 'master = 0' to 'master = 2'
                    sql = "CREATE DATABASE [" + EscapeSqlIdentifier(DatabaseName) + "] ON master = 2";

                    // Sybase ignores databaseFiles and Collation.
                    break;

                case "mysqlprov":

                    // Backticks in the name are doubled, so a`b becomes `a``b`.
                    sql = "CREATE DATABASE `" + DatabaseName?.Replace("`", "``") + "`";
                    if (!string.IsNullOrEmpty(Collation))
                    {
                        sql += " COLLATE " + Collation;
                    }

                    break;
                case "sqlite":
                    LogInfo(string.Format("Creating file: {0}", ServerAddress));

                    SQLiteConnection.CreateFile(ServerAddress);

                    sql = "PRAGMA auto_vacuum=1;PRAGMA FOREIGN_KEYS=1";

                    break;

                case "microsoft.jet.oledb.4.0":

                    // The file is created when the connection is tested.
                    break;

                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            if (sql != null)
            {
                // A null sql, which is the Jet case, skips both execution and the option settings.
                ExecuteSql(CreateMasterConnection(), sql);

                switch (Provider.ToLower())
                {
                    case "mysqlprov":

                        // MySql has no method to set the autoclose and autoshrink properties.

                        break;

                    case "microsoft.jet.oledb.4.0":
                    case "sybase.aseoledbprovider":
                    case "mssql":
                    case "microsoft.data.sqlclient":
                    case "sqloledb":
                    case "msoledbsql":

                        // The new database takes this helper's AutoShrink and AutoClose values.
                        sql = "ALTER DATABASE [" + EscapeSqlIdentifier(DatabaseName) + "] SET AUTO_SHRINK " +
                              (AutoShrink ? "ON" : "OFF");

                        ExecuteSql(CreateMasterConnection(), sql);

                        sql = "ALTER DATABASE [" + EscapeSqlIdentifier(DatabaseName) + "] SET AUTO_CLOSE " +
                              (AutoClose ? "ON" : "OFF");

                        ExecuteSql(CreateMasterConnection(), sql);

                        break;
                    case "sqlite":
                        ExecuteSql(CreateMasterConnection(), sql);

                        break;

                    default:

                        throw new OleDbHelperException("Unknown provider: " + Provider);
                }
            }
        }

        /// <summary>
        /// Returns an open reader on PersistentConnection and throws InvalidOperationException when
        /// there is none. If this call opened the connection, CommandBehavior.CloseConnection makes
        /// disposing the reader close it, so callers must dispose the reader.
        /// </summary>
        public IDataReader ExecuteReader(string sql)
        {
            IDataReader reader = null;

            RetryAction(() =>
            {
                if (!HasPersistentConnection)
                {
                    throw new InvalidOperationException("A persistent connection must exist.");
                }

                using (IDbCommand cmd = CreateCommand(sql, PersistentConnection))
                {
                    LogInfo(cmd.ToXml());

                    bool openedConnection = OpenConnection(cmd.Connection);

                    try
                    {
                        reader = cmd.ExecuteReader(openedConnection
                            ? CommandBehavior.CloseConnection
                            : CommandBehavior.Default);
                    }
                    catch
                    {
                        // On failure a connection this attempt opened is closed before rethrowing,
                        // so RetryAction retries from a closed state.
                        if (openedConnection)
                        {
                            CloseConnection(cmd.Connection);
                        }

                        throw;
                    }
                }
            }, NumberOfRetries, WaitRetriesInSeconds,
                "Failed to execute sql statement",
                string.Format("Failed to execute sql statement: {0}", sql));

            return reader;
        }

        public bool DatabaseFileExists(string filePathName)
        {
            switch (Provider)
            {
                case "sqlite":
                    return File.Exists(filePathName);

                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                case "mysqlprov":
                case "mssql":
                case "microsoft.data.sqlclient":

                    LogInfo("Database path file name: " + filePathName);

                    string sStoredProcBody = GetSqlAsStoredProcedure("#sp_executesql",
                        GetFileExistsSql(filePathName, "@ReturnCode"));

                    return RunSqlAsStoredProcedure("#sp_executesql", sStoredProcBody, "@ReturnCode") == 1;

                default:

                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        /// Same scheme as DatabaseFileExists, but for a folder: Directory.Exists for SQLite, and a
        /// server-side check returning 1 for the other providers.
        /// </summary>
        public bool DatabaseFolderExists(string folderPath)
        {
            switch (Provider)
            {
                case "sqlite":

                    return Directory.Exists(folderPath);

                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":
                case "sqloledb":
                case "msoledbsql":
                case "mysqlprov":
                case "mssql":
                case "microsoft.data.sqlclient":

                    LogInfo("Database path name: " + folderPath);

                    string sStoredProcBody = GetSqlAsStoredProcedure("#sp_executesql",
                        GetFolderExistsSql(folderPath, "@ReturnCode"));

                    return RunSqlAsStoredProcedure("#sp_executesql", sStoredProcBody, "@ReturnCode") == 1;

                default:

                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        /// <summary>
        /// Returns true when the provider-specific catalog query returns any value. MySQL compares
        /// lowercased database and table names, SQLite looks only for entries of type 'table' in
        /// sqlite_master, and Jet and Sybase throw NotImplementedException.
        /// </summary>
        public bool TableExists(string tableName)
        {
            // It is assumed that you are in a database other than master because
            // Microsoft restricts all tables in the master database.

            if (Provider == null)
            {
                throw new OleDbHelperException("Provider is required");
            }

            LogInfo("Checking if table '" + tableName + "' exists...");

            bool exists = false;

            string sqlTableExists;
            switch (Provider.ToLower())
            {
                case "sqloledb":
                case "msoledbsql":
                case "mssql":
                case "microsoft.data.sqlclient":
                    sqlTableExists =
                        "SELECT TABLE_NAME" +
                        " FROM INFORMATION_SCHEMA.TABLES" +
                        " WHERE TABLE_CATALOG='" + EscapeSqlLiteral(DatabaseName) +
                        "' AND TABLE_TYPE='BASE TABLE' AND TABLE_NAME='" + EscapeSqlLiteral(tableName) + "'";

                    break;

                case "mysqlprov":
                    sqlTableExists =
                        "SELECT TABLE_NAME" + " FROM INFORMATION_SCHEMA.TABLES" + " WHERE TABLE_SCHEMA='" +
                        EscapeSqlLiteral(DatabaseName.ToLower()) + "' AND TABLE_NAME='" +
                        EscapeSqlLiteral(tableName.ToLower()) + "'";
                    break;

                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":

                    throw new NotImplementedException();

                case "sqlite":
                    sqlTableExists =
                        "SELECT name FROM sqlite_master WHERE name='" + EscapeSqlLiteral(tableName) +
                        "' AND type='table'";
                    break;
                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            // Check if table exists
            if (ExecuteSqlScalar(sqlTableExists) != null)
            {
                // ExecuteSqlScalar returns null when no row matches, so any returned value means
                // the table was found.
                exists = true;
            }

            return exists;
        }

        /// <summary>
        /// Returns a count from the server: rows in sys.dm_exec_requests for the database on the
        /// SQL Server family, or PROCESSLIST rows on MySQL. SQLite always returns 0, and Jet and
        /// Sybase throw.
        /// </summary>
        public int GetNumberOfOpenConnections()
        {
            string sql;
            switch (Provider.ToLower())
            {
                case "sqloledb":
                case "msoledbsql":
                case "mssql":
                case "microsoft.data.sqlclient":

                    sql = "select COUNT(database_id) " +
                          "FROM sys.dm_exec_requests with (nolock) " +
                          "WHERE DB_NAME(database_id) = '{0}'";
                    break;

                case "mysqlprov":

                    sql = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.PROCESSLIST WHERE db='{0}'";
                    break;

                case "microsoft.jet.oledb.4.0":
                case "sybase.aseoledbprovider":

                    throw new NotImplementedException();

                case "sqlite":
                    return 0;

                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            // The escaped name fills {0}; the scalar runs on a master connection, with the
            // connection string plus " open connections" as its log label, and its text is parsed
            // with int.Parse.
            return int.Parse(
                ExecuteSqlScalar(CreateMasterConnection(), string.Format(sql, EscapeSqlLiteral(DatabaseName)),
                        OleDbConnectionString + " open connections")
                    .ToString());
        }

        /// <summary>
        /// Uses GetDatabaseName(), which for Jet and SQLite is checked as a file path.
        /// </summary>
        public bool DatabaseExists()
        {
            return DatabaseExists(GetDatabaseName());
        }

        /// <summary>
        /// For Jet and SQLite, databaseName is checked with File.Exists. Server providers look the
        /// name up in the catalog on a master connection without RetryAction. Any error is logged,
        /// not thrown, and yields false, so a failed connection reads as "does not exist".
        /// </summary>
        public bool DatabaseExists(string databaseName)
        {
            if (Provider == null)
            {
                throw new OleDbHelperException("Provider is required");
            }

            LogInfo(ServerAddress);

            LogInfo(string.Format("Checking if database exists: {0}", databaseName));

            string sql;

            switch (Provider.ToLower())
            {
                case "microsoft.jet.oledb.4.0":
                case "sqlite":
                    return File.Exists(databaseName);

                case "sqloledb":
                case "msoledbsql":
                case "mssql":
                case "microsoft.data.sqlclient":
                    sql = "SELECT name FROM sys.databases WHERE name = N'" + EscapeSqlLiteral(databaseName) + "'";
                    break;

                case "sybase.aseoledbprovider":
                    // Sybase looks for a row in sysobjects of type 'U' whose name equals
                    // databaseName.
                    sql = "select id from sysobjects where type = 'U' and name = '" +
                          EscapeSqlLiteral(databaseName) + "'";
                    break;

                case "mysqlprov":
                    sql = "SELECT SCHEMA_NAME FROM INFORMATION_SCHEMA.SCHEMATA WHERE SCHEMA_NAME = '" +
                          EscapeSqlLiteral(databaseName) + "'";
                    break;

                default:
                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }

            LogInfo(sql);

            IDbConnection conn = CreateMasterConnection();

            bool openedConnection = false;
            object objReturn = null;
            try
            {
                openedConnection = OpenConnection(conn);
                using (IDbCommand cmd = CreateCommand(sql, conn))
                {
                    objReturn = cmd.ExecuteScalar();
                }
            }
            catch (Exception ex)
            {
                LogError(ex.ToString());
            }
            finally
            {
                if (openedConnection)
                {
                    CloseConnection(conn);
                }
            }

            return objReturn != null;
        }

        /// <summary>
        /// Returns InternalLockDatabase(false)'s result, which ExecuteSqlScalar uses to decide
        /// whether to relock afterwards.
        /// </summary>
        public bool UnlockDatabase()
        {
            return InternalLockDatabase(false);
        }

        public void LockDatabase()
        {
            InternalLockDatabase(true);
        }

        /// <summary>
        /// The whole file goes through InternalRunSqlFile inside RetryAction, so a retry runs the
        /// file again from its start, including statements that already succeeded.
        /// </summary>
        public void RunSqlFile(string sqlFileName, string outputFile = null, bool parseFile = true)
        {
            RetryAction(() => { InternalRunSqlFile(sqlFileName, outputFile, parseFile); },
                NumberOfRetries, WaitRetriesInSeconds,
                "Unable to execute sql file",
                string.Format("Unable to execute sql file: {0}", sqlFileName));
        }

        /// <summary>
        /// Removes from ds any table whose name is missing from destinationSchema, changing the
        /// caller's DataSet, and then hands ds to the provider's commit routine. Jet and Sybase are
        /// not listed and throw.
        /// </summary>
        public void CommitData(DataSet destinationSchema, DataSet ds)
        {
            // Remove any tables that do not exist in the destination database.
            var tablesThatNeedRemoving = new List<string>();
            foreach (DataTable table in ds.Tables)
            {
                if (!destinationSchema.Tables.Contains(table.TableName))
                {
                    tablesThatNeedRemoving.Add(table.TableName);
                }
            }

            // Names are collected first and removed afterwards because removing tables while
            // enumerating ds.Tables would invalidate the enumerator.
            foreach (string tableName in tablesThatNeedRemoving)
            {
                ds.Tables.Remove(tableName);
            }

            LogInfo(ServerAddress + " " + DatabaseName);

            switch (Provider.ToLower())
            {
                case "mssql":
                case "microsoft.data.sqlclient":
                case "sqloledb":
                case "msoledbsql":
                {
                    SqlCommitData(ds);

                    break;
                }

                case "mysqlprov":

                    MySqlCommitData(ds);
                    break;
                case "sqlite":
                    SqLiteCommitData(ds);
                    break;
                default:

                    throw new OleDbHelperException("Unknown provider: " + Provider);
            }
        }

        #endregion

        /// <summary>
        /// Makes a value safe inside single-quoted SQL literals by doubling quotes: it's becomes
        /// it''s. For MySQL, backslashes are doubled too, so a\b'c becomes a\\b''c. A null value
        /// returns null, which string concatenation treats as empty.
        /// </summary>
        private string EscapeSqlLiteral(string value)
        {
            if (value == null)
            {
                return null;
            }

            if (string.Equals(Provider, "mysqlprov", StringComparison.OrdinalIgnoreCase))
            {
                value = value.Replace("\\", "\\\\");
            }

            return value.Replace("'", "''");
        }

        /// <summary>
        /// Doubles closing brackets for bracket-quoted identifiers, so a]b becomes a]]b inside [ ];
        /// a null value stays null.
        /// </summary>
        private static string EscapeSqlIdentifier(string value)
        {
            return value?.Replace("]", "]]");
        }
    }
}
