/*
 * Migrates a management server database from an older schema version to the one this assembly
 * expects. The work runs in stages, and each stage reads the stored version text and applies only
 * the steps for versions below it. BeforeUpdate purges orphaned and stale rows in the source and
 * stops if application_settings holds duplicate names. UpdateAndCommitData reshapes source rows
 * held in a DataSet and commits them to the destination, and BeforeApplyConstraints seeds lookup
 * rows there. OnUpdated adds default reference data through an Entity Framework context and stamps
 * this assembly's file version, which CanSkipDataMigration later compares to decide whether a copy
 * is needed or SQL Server can be upgraded in place.
 */
using ManagementServer.Database.Model;
using ManagementServer.Database.Model.BackupAgent;
using OleDbHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using T = ManagementServer.Database.Model.EmailServerType;

namespace ManagementServer.Database.Updater
{
  /// <summary>
  /// Class used to migrate server database during upgrades.
  /// </summary>
  public class DatabaseUpdater : IDatabaseUpdater
  {
    /// <summary>Never update this!  We use this to determine the database schema version at the time of this build.</summary>
    private readonly Version latestDatabaseSchemaVersion = new Version("19.2.0.0");

    /// <summary>Indicates if verbose logging is enabled.</summary>
    /// <value>True if verbose is <c>true</c>, otherwise, false.</value>
    private bool VerboseLogging { get; set; }

    /// <summary>Initializes a new instance of the <see cref="DatabaseUpdater"/> class.</summary>
    /// <param name="verboseLogging">Enable verbose logging.</param>
    public DatabaseUpdater(bool verboseLogging)
    {
      // The flag is set only here and stays fixed for the instance; it gates every LogInfo call
      // but never error logging.
      VerboseLogging = verboseLogging;
    }

    /// <summary>Does the database update operation.</summary>
    /// <param name="source">Source database.</param>
    public void BeforeUpdate(OleDbHelper.OleDbHelper source)
    {
      // Written only when verbose logging is on, as with every LogInfo call in this class.
      LogInfo("BeforeUpdate");

      var sourceDatabaseVersion = new Version("1.0.0.0");
      if (source.TableExists("version"))
      {
        // Only the scalar result is used, so just the first VersionNumber returned by the query
        // matters.
        var o = source.ExecuteSqlScalar("SELECT VersionNumber FROM version");
        if (o != null)
        {
          sourceDatabaseVersion = new Version(o.ToString());
        }
      }

      // Statements are collected first and executed in list order after both version checks, so
      // each delete sees the rows removed by the deletes before it.
      var sqlCommands = new List<string>();

      // Cleanup for sources older than 12.1.0.0. Only the job_history age filter differs by
      // provider, so it is built first and slotted into the shared list.
      if (sourceDatabaseVersion < new Version("12.1.0.0"))
      {
        // remove job history records older than 60 days old
        string deleteSql;
        switch (source.Provider)
        {
          case "mssql":
            // datediff with the d part counts day boundaries crossed between the start time and
            // the current UTC time: a job started 61 days ago gives 61 and is deleted, one started
            // 60 days ago gives 60 and is kept.
            deleteSql = @"DELETE FROM job_history WHERE datediff(d, job_history.startdatetime, getutcdate()) > 60";
            break;
          case "sqlite":
            // date('now', '-60 days') yields the UTC date sixty days back as text, and rows whose
            // start time compares below it are deleted.
            deleteSql = @"DELETE FROM job_history WHERE job_history.startdatetime < date('now', '-60 days')";
            break;
          default:
            // Any other provider stops the method here, before any collected statement has run,
            // because the list is executed only after both version blocks.
            throw new Exception(string.Format("Unsupported provider: {0}", source.Provider));
        }

        // Order matters. Orphaned agent_policies and group_policies rows are removed before their
        // child tables are filtered against them, so children of a removed link row go too.
        // job_history is trimmed, first by missing agent and then by age, before job_log is
        // filtered by JobId, so the logs of removed jobs are deleted as well.
        sqlCommands.AddRange(new List<string>
        {
          "DELETE FROM custom_selection_paths WHERE CustomSelectionId NOT IN (SELECT CustomSelectionId FROM custom_selection)",
          "DELETE FROM agent_policies WHERE AgentId NOT IN (SELECT AgentId FROM agents) OR PolicyId NOT IN (SELECT PolicyId FROM policy)",
          "DELETE FROM agent_policy_custom_selection WHERE NOT EXISTS (SELECT * FROM agent_policies AS ap WHERE agent_policy_custom_selection.agentid = ap.agentid AND agent_policy_custom_selection.policyid = ap.policyid)",
          "DELETE FROM agent_policy_device WHERE NOT EXISTS (SELECT * FROM agent_policies AS ap WHERE agent_policy_device.agentid = ap.agentid AND agent_policy_device.policyid = ap.policyid)",
          "DELETE FROM agent_policy_schedule WHERE NOT EXISTS (SELECT * FROM agent_policies AS ap WHERE agent_policy_schedule.agentid = ap.agentid AND agent_policy_schedule.policyid = ap.policyid)",
          "DELETE FROM agent_policy_selections WHERE NOT EXISTS (SELECT * FROM agent_policies AS ap WHERE agent_policy_selections.agentid = ap.agentid AND agent_policy_selections.policyid = ap.policyid)",
          "DELETE FROM agent_policy_settings WHERE NOT EXISTS (SELECT * FROM agent_policies AS ap WHERE agent_policy_settings.agentid = ap.agentid AND agent_policy_settings.policyid = ap.policyid)",
          "DELETE FROM group_policies WHERE GroupId NOT IN (SELECT GroupId FROM groups) OR PolicyId NOT IN (SELECT PolicyId FROM policy)",
          "DELETE FROM group_policy_custom_selection WHERE NOT EXISTS (SELECT * FROM group_policies AS ap WHERE group_policy_custom_selection.groupid = ap.groupid AND group_policy_custom_selection.policyid = ap.policyid)",
          "DELETE FROM group_policy_device WHERE NOT EXISTS (SELECT * FROM group_policies AS ap WHERE group_policy_device.groupid = ap.groupid AND group_policy_device.policyid = ap.policyid)",
          "DELETE FROM group_policy_schedule WHERE NOT EXISTS (SELECT * FROM group_policies AS ap WHERE group_policy_schedule.groupid = ap.groupid AND group_policy_schedule.policyid = ap.policyid)",
          "DELETE FROM group_policy_selections WHERE NOT EXISTS (SELECT * FROM group_policies AS ap WHERE group_policy_selections.groupid = ap.groupid AND group_policy_selections.policyid = ap.policyid)",
          "DELETE FROM group_policy_settings WHERE NOT EXISTS (SELECT * FROM group_policies AS ap WHERE group_policy_settings.groupid = ap.groupid AND group_policy_settings.policyid = ap.policyid)",
          "DELETE FROM policy_custom_selection WHERE CustomSelectionId NOT IN (SELECT CustomSelectionId FROM custom_selection) OR PolicyId NOT IN (SELECT PolicyId FROM policy)",
          "DELETE FROM policy_device WHERE PolicyId NOT IN (SELECT PolicyId FROM policy)",
          "DELETE FROM policy_schedule WHERE PolicyId NOT IN (SELECT PolicyId FROM policy)",
          "DELETE FROM policy_selections WHERE PolicyId NOT IN (SELECT PolicyId FROM policy)",
          "DELETE FROM policy_settings WHERE PolicyId NOT IN (SELECT PolicyId FROM policy)",
          "DELETE FROM job_history WHERE AgentId NOT IN (SELECT AgentId FROM agents)",
          deleteSql,
          "DELETE FROM job_log WHERE JobId NOT IN (SELECT JobId FROM job_history)",
        });
      }

      if (sourceDatabaseVersion > new Version("14.0.0.0") && sourceDatabaseVersion < new Version("14.5.0.0"))
      {
        // The same truncation is applied to each of these four device tables.
        string[] tableNames = { "agent_amazons3_devices", "agent_ftp_devices", "agent_system_devices", "agent_xsp_devices" };

        // truncate Device names to 99 characters or less
        switch (source.Provider)
        {
          case "mssql":
            foreach (string currentTable in tableNames)
            {
              // SUBSTRING is 1-based, so a 120-character name keeps characters 1 through 99. LEN
              // ignores trailing spaces on SQL Server, so a name whose excess is only trailing
              // blanks is left unchanged.
              sqlCommands.Add($@"UPDATE {currentTable} SET [name] = SUBSTRING([name], 1, 99) WHERE LEN([name]) > 99");
            }

            break;
          case "sqlite":
            foreach (string currentTable in tableNames)
            {
              // SQLite form of the same update, using SUBSTR and LENGTH.
              sqlCommands.Add($"UPDATE {currentTable} SET [name] = SUBSTR([name], 1, 99) WHERE LENGTH([name]) > 99");
            }

            break;
          default:
            throw new Exception(string.Format("Unsupported provider: {0}", source.Provider));
        }
      }

      // Statements run one at a time in list order; an exception from one stops the rest and skips
      // the duplicate-settings check.
      foreach (string sql in sqlCommands)
      {
        source.ExecuteSql(sql);
      }

      // duplicate settings must be removed before 15.0.5.0 updates are applied
      if (sourceDatabaseVersion < new Version("15.0.5.0"))
      {

        // A single duplicated name is enough to fail, so each variant fetches at most one row: TOP
        // 1 on SQL Server, LIMIT 1 on SQLite.
        string selectSql;
        switch (source.Provider)
        {
          case "mssql":
            selectSql = @"SELECT TOP 1 settingname FROM application_settings GROUP BY SettingName HAVING (COUNT(SettingName) > 1)";
            break;
          case "sqlite":
            selectSql = @"SELECT settingname FROM application_settings GROUP BY SettingName HAVING (COUNT(SettingName) > 1) LIMIT 1";
            break;
          default:
            throw new Exception("Unknown provider: " + source.Provider);
        }
        // The code treats a null scalar as meaning no setting name occurs more than once.
        var result = source.ExecuteSqlScalar(selectSql);
        if (result != null)
        {
          // Throwing here halts the upgrade after the cleanup statements above have already been
          // applied. The message carries the query so the duplicates can be found by hand.
          // Grouping follows the database collation, so names differing only in case count as
          // duplicates only under a case-insensitive collation.
          throw new Exception("Duplicate records found in 'application_settings' table.\r\n\r\n" + "Manually delete duplicate records.\r\n\r\n" + "SQL Command:\r\n" + selectSql);
        }
      }
    }

    /// <summary>Updates and commits data.</summary>
    /// <param name="source">Source database.</param>
    /// <param name="destination">Destination database.</param>
    /// <param name="destinationSchema">Destination schema.</param>
    /// <param name="dataSet">Source data to update and commit.</param>
    public void UpdateAndCommitData(OleDbHelper.OleDbHelper source, OleDbHelper.OleDbHelper destination, System.Data.DataSet destinationSchema, System.Data.DataSet dataSet)
    {
      LogInfo("UpdateAndCommitData");

      // Trace text gathered through the method and logged once at the end: through LogInfo on
      // success, so only when verbose, or through LogError together with the exception on failure.
      var sb = new System.Text.StringBuilder();

      try
      {
        sb.AppendLine("Listing tables in database schema...");
        // Lists every table the caller put into the DataSet, so the trace shows which tables were
        // present if a later step fails on one that is indexed without a check.
        foreach (System.Data.DataTable currentTable in dataSet.Tables)
        {
          sb.AppendLine(currentTable.TableName);
        }

        // test source database version
        var sourceDatabaseVersion = new Version("1.0.0.0");
        if (source.TableExists("version"))
        {
          var o = source.ExecuteSqlScalar("SELECT VersionNumber FROM version");
          if (o != null)
          {
            sourceDatabaseVersion = new Version(o.ToString());
          }
        }

        // The detected version goes into the trace, which shows which of the version blocks below
        // applied.
        sb.AppendLine("source database version:" + sourceDatabaseVersion);

        // -----------------------------------------------------
        // update from versions < 12.1.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("12.1.0.0") && dataSet.Tables.Contains("roles"))
        {
          // add missing column values to roles
          var table = dataSet.Tables["roles"];
          // Columns are added only when missing; added by name alone, they get the DataTable
          // default type of string. The loop below then overwrites every row, whether or not the
          // column already existed.
          foreach (var columnName in new[] {
            "CreationDate", "LastModified", "ViewAgentsAndGroups", "ViewUsers", "ViewRoles",
            "ViewAlerts", "ViewReports", "ViewDashboard", "ViewBackupJobs", "ViewJobHistory",
            "ViewBackupLogs", "ViewSettings", "EditGroups", "EditUsers", "EditRoles", "EditAlerts",
            "EditReports", "EditAgents", "EditDashboard", "EditBackupJobs", "EditSettings",
            "StartBackupJobs", "CreateRestoreJobs", "StopJobs", "UpgradeBackupClient",
            "AccessAllGroups"
          })
          {
            if (!table.Columns.Contains(columnName)) table.Columns.Add(columnName);
          }

          // Every existing role row gets the current UTC time for both dates and every permission
          // flag turned on, replacing any value the source held.
          foreach (System.Data.DataRow currentRow in table.Rows)
          {
            currentRow["CreationDate"] = DateTime.UtcNow;
            currentRow["LastModified"] = DateTime.UtcNow;
            // GetProviderBool yields true for SQL Server and 1 for SQLite; in a string-typed
            // column these end up as the text "True" or "1".
            currentRow["ViewAgentsAndGroups"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewUsers"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewRoles"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewAlerts"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewReports"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewDashboard"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewBackupJobs"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewJobHistory"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewBackupLogs"] = GetProviderBool(destination.Provider, true);
            currentRow["ViewSettings"] = GetProviderBool(destination.Provider, true);
            currentRow["EditGroups"] = GetProviderBool(destination.Provider, true);
            currentRow["EditUsers"] = GetProviderBool(destination.Provider, true);
            currentRow["EditRoles"] = GetProviderBool(destination.Provider, true);
            currentRow["EditAlerts"] = GetProviderBool(destination.Provider, true);
            currentRow["EditReports"] = GetProviderBool(destination.Provider, true);
            currentRow["EditAgents"] = GetProviderBool(destination.Provider, true);
            currentRow["EditDashboard"] = GetProviderBool(destination.Provider, true);
            currentRow["EditBackupJobs"] = GetProviderBool(destination.Provider, true);
            currentRow["EditSettings"] = GetProviderBool(destination.Provider, true);
            currentRow["StartBackupJobs"] = GetProviderBool(destination.Provider, true);
            currentRow["CreateRestoreJobs"] = GetProviderBool(destination.Provider, true);
            currentRow["StopJobs"] = GetProviderBool(destination.Provider, true);
            currentRow["UpgradeBackupClient"] = GetProviderBool(destination.Provider, true);
            currentRow["AccessAllGroups"] = GetProviderBool(destination.Provider, true);
          }
        }


        // -----------------------------------------------------
        // update from versions < 13.0.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("13.0.0.0"))
        {
          // add missing column values to agents
          if (dataSet.Tables.Contains("agents"))
          {
            var agents = dataSet.Tables["agents"];
            foreach (var columnName in new[] {
              "IPAddress", "OSPlatformId", "OSName", "OSEdition", "OSServicePack",
              "OSArchitecture", "OSVersion", "BackupClientType", "BackupClientVersionNumber",
              "BackupClientLicenseType", "BackupClientLicense", "BackupClientOemId",
              "LastReportedBackupJobDate"
            })
            {
              if (!agents.Columns.Contains(columnName)) agents.Columns.Add(columnName);
            }
          }

          // remove users.IsAnonymous as it was removed from the database schema
          if (dataSet.Tables.Contains("users"))
          {
            var users = dataSet.Tables["users"];
            // Dropped from the copy because the destination schema no longer has this column.
            if (users.Columns.Contains("IsAnonymous"))
            {
              users.Columns.Remove("IsAnonymous");
            }
          }

          if (dataSet.Tables.Contains("policy"))
          {
            var dt = dataSet.Tables["policy"];
            // The column is added when absent, so the check that follows is then always true and
            // every blank owner gets filled.
            if (!dt.Columns.Contains("OwnerName")) dt.Columns.Add("OwnerName");

            if (dt.Columns.Contains("OwnerName"))
            {
              foreach (System.Data.DataRow dr in dt.Rows)
              {
                // DBNull.ToString() returns an empty string, so both null and empty owner names
                // become "admin"; any other owner is kept.
                if (string.IsNullOrEmpty(dr["OwnerName"].ToString()))
                {
                  dr["OwnerName"] = "admin";
                }
              }
            }
          }
        }

        var policySettingsTables = new[] { "agent_policy_settings", "group_policy_settings", "policy_settings" };

        // -----------------------------------------------------
        // update from versions < 13.1.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("13.1.0.0"))
        {
          sb.AppendLine("Adding columns to policy settings and schedule tables...");
          // Unlike most blocks, these tables are indexed without a Contains check, so each must be
          // in the DataSet. A missing one yields a null table, and the resulting exception is
          // caught, logged with the trace and rethrown below.
          var policySettingsTableNames = new[] { "agent_policy_settings", "group_policy_settings", "policy_settings" };
          var columnNames = new[] { "BackupEmptyFolders", "NetworkCredentialsDomain", "NetworkCredentialsUser", "NetworkCredentialsPassword"};

          foreach (var tableName in policySettingsTableNames)
          {
            var table = dataSet.Tables[tableName];
            foreach (var columnName in columnNames)
            {
              if (!table.Columns.Contains(columnName))
              {
                table.Columns.Add(columnName);
              }
            }

            // Every row gets BackupEmptyFolders turned on and blank network credentials,
            // overwriting any values the source supplied.
            foreach (System.Data.DataRow r in table.Rows)
            {
              r["BackupEmptyFolders"] = GetProviderBool(destination.Provider, true);
              r["NetworkCredentialsDomain"] = string.Empty;
              r["NetworkCredentialsUser"] = string.Empty;
              r["NetworkCredentialsPassword"] = string.Empty;
            }
          }

          foreach (var tableName in new[] { "agent_policy_schedule", "group_policy_schedule", "policy_schedule" })
          {
            var table = dataSet.Tables[tableName];
            // MaximumRuntimeMinutes goes to each of the three schedule tables, which must all be
            // present.
            if (!table.Columns.Contains("MaximumRuntimeMinutes"))
            {
              table.Columns.Add("MaximumRuntimeMinutes");
            }

            foreach (System.Data.DataRow r in table.Rows)
            {
              // Zero is written to every schedule row, replacing whatever the source held.
              r["MaximumRuntimeMinutes"] = 0;
            }
          }
        }

        // -----------------------------------------------------
        // update from versions < 13.1.3.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("13.1.3.0"))
        {
          sb.AppendLine("Adding BackupClientXSPAccount column to agents table...");
          // Only the column is added; no row value is assigned here.
          var table = dataSet.Tables["agents"];
          if (!table.Columns.Contains("BackupClientXSPAccount"))
          {
            table.Columns.Add("BackupClientXSPAccount");
          }
        }

        // -----------------------------------------------------
        // update from versions < 14.0.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("14.0.0.0"))
        {
          sb.AppendLine("Adding DeviceSettingsAreReadOnly column to agents table...");
          var table = dataSet.Tables["agents"];
          var columnName = "DeviceSettingsAreReadOnly";
          if (!table.Columns.Contains(columnName))
          {
            // The provider-specific true, either true or 1, becomes the column's default value.
            var newColumn = new System.Data.DataColumn(columnName)
            {
              DefaultValue = GetProviderBool(destination.Provider, true)
            };
            table.Columns.Add(newColumn);
          }

          sb.AppendLine("Adding CustomSelectionType column to custom_selection table...");
          // custom_selection and policy must also be present; each gets a selection type column
          // whose default is 0.
          table = dataSet.Tables["custom_selection"];
          columnName = "CustomSelectionType";
          if (!table.Columns.Contains(columnName))
          {
            var newColumn = new System.Data.DataColumn(columnName)
            {
              DefaultValue = 0
            };
            table.Columns.Add(newColumn);
          }

          sb.AppendLine("Adding PolicySelectionType column to policy table...");
          table = dataSet.Tables["policy"];
          columnName = "PolicySelectionType";
          if (!table.Columns.Contains(columnName))
          {
            var newColumn = new System.Data.DataColumn(columnName)
            {
              DefaultValue = 0
            };
            table.Columns.Add(newColumn);
          }

          // image type
          var columnNames = new[] { "DRImageType", "DRBaseImageFilePath" };
          // DRImageType and DRBaseImageFilePath are added empty to each policy settings table; no
          // row values are set.
          foreach (var tableName in policySettingsTables)
          {
            table = dataSet.Tables[tableName];
            foreach (var name in columnNames)
            {
              if (!table.Columns.Contains(name))
              {
                table.Columns.Add(name);
              }
            }
          }
        }

        // -----------------------------------------------------
        // update from versions < 15.0.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("15.0.0.0"))
        {
          // Every job_log row gets JobTypeId 0, which matches the PlainText row that
          // BeforeApplyConstraints seeds in job_log_types for destinations below 15.0.0.0.
          var table = dataSet.Tables["job_log"];
          if (!table.Columns.Contains("JobTypeId"))
          {
            table.Columns.Add("JobTypeId");
            LogInfo("Added new column [Job_Log].[JobTypeId]");
          }
          foreach (DataRow r in table.Rows)
          {
            r["JobTypeId"] = 0;
          }
        }

        // -----------------------------------------------------
        // update from versions < 16.1.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("16.1.0.0"))
        {
          // EncryptionType 0 is written to every row of each of the three policy settings tables.
          foreach (var tableName in policySettingsTables)
          {
            var table = dataSet.Tables[tableName];
            if (!table.Columns.Contains("EncryptionType"))
            {
              table.Columns.Add("EncryptionType");
            }
            foreach (DataRow r in table.Rows)
            {
              r["EncryptionType"] = 0;
            }
          }

          // 16.1.0.0: remove roles.UpgradeBackupClient as it was removed from the database schema
          if (dataSet.Tables.Contains("roles"))
          {
            var table = dataSet.Tables["roles"];
            // Dropped from the copy so that roles match the newer schema; the SQL Server in-place
            // path in CanSkipDataMigration drops the same column with DDL.
            if (table.Columns.Contains("UpgradeBackupClient"))
            {
              table.Columns.Remove("UpgradeBackupClient");
            }
          }
        }

        // -----------------------------------------------------
        // update from versions prior to 19.1.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("19.1.0.0"))
        {
          // groups must be present and have a ParentGroupId column. Nulls are allowed first,
          // because assigning DBNull to a column that disallows it throws.
          var groupsTable = dataSet.Tables["groups"];
          groupsTable.Columns["ParentGroupId"].AllowDBNull = true;

          foreach (DataRow groupRow in groupsTable.Rows)
          {
            // A stored parent id of 0 becomes null, so a top-level group ends up with no parent
            // rather than a parent id of 0. Comparing through ToString covers numeric and text
            // column types alike.
            if (groupRow["ParentGroupId"].ToString() == "0")
            {
              groupRow["ParentGroupId"] = DBNull.Value;
            }
          }

          // The three action tables are optional: each is handled only if present and only while
          // it still has its own id column.
          if (dataSet.Tables.Contains("action_agents"))
          {
            var actionAgentsTable = dataSet.Tables["action_agents"];

            if (actionAgentsTable.Columns.Contains("ActionAgentId"))
            {
              // DataTable refuses to remove a column that belongs to its primary key, so a key
              // made of this id column alone is cleared first.
              if (actionAgentsTable.PrimaryKey.Length == 1 && actionAgentsTable.PrimaryKey[0] == actionAgentsTable.Columns["ActionAgentId"])
              {
                actionAgentsTable.PrimaryKey = null;
              }

              actionAgentsTable.Columns.Remove("ActionAgentId");
            }
          }

          if (dataSet.Tables.Contains("action_groups"))
          {
            var actionGroupsTable = dataSet.Tables["action_groups"];

            if (actionGroupsTable.Columns.Contains("ActionGroupId"))
            {
              // Same key-clearing step as for action_agents, applied to the action_groups id
              // column.
              if (actionGroupsTable.PrimaryKey.Length == 1 && actionGroupsTable.PrimaryKey[0] == actionGroupsTable.Columns["ActionGroupId"])
              {
                actionGroupsTable.PrimaryKey = null;
              }

              actionGroupsTable.Columns.Remove("ActionGroupId");
            }
          }

          if (dataSet.Tables.Contains("action_job_statuses"))
          {
            var actionJobStatusesTable = dataSet.Tables["action_job_statuses"];

            if (actionJobStatusesTable.Columns.Contains("ActionJobStatusId"))
            {
              // Same key-clearing step again, for the action_job_statuses id column.
              if (actionJobStatusesTable.PrimaryKey.Length == 1 && actionJobStatusesTable.PrimaryKey[0] == actionJobStatusesTable.Columns["ActionJobStatusId"])
              {
                actionJobStatusesTable.PrimaryKey = null;
              }

              actionJobStatusesTable.Columns.Remove("ActionJobStatusId");
            }
          }
        }

        // -----------------------------------------------------
        // update from versions prior to 19.2.0.0
        // -----------------------------------------------------
        if (sourceDatabaseVersion < new Version("19.2.0.0"))
        {
          // IsConnected is typed bool with default false, and every existing agent row is also set
          // to false, so no copied agent starts out marked as connected.
          var agentsTable = dataSet.Tables["agents"];
          if (!agentsTable.Columns.Contains("IsConnected"))
          {
            var newColumn = new DataColumn("IsConnected", typeof(bool))
            {
              DefaultValue = false
            };
            agentsTable.Columns.Add(newColumn);
          }
          foreach (DataRow r in agentsTable.Rows)
          {
            r["IsConnected"] = false;
          }

          var usersTable = dataSet.Tables["users"];
          // Each tuple gives the name, type, whether nulls are allowed, and the default. ApiKey is
          // a non-null Guid defaulting to Guid.Empty, and the two failed-attempt columns are
          // nullable with no default.
          foreach (var column in new[] {
            Tuple.Create("ApiKey", typeof(Guid), false, (object) Guid.Empty),
            Tuple.Create("FailedApiKeyAttemptCount", typeof(int), true, (object) null),
            Tuple.Create("FailedApiKeyAttemptWindowStart", typeof(DateTime), true, (object) null)
          })
          {
            var columnName = column.Item1;
            var type = column.Item2;
            var allowNull = column.Item3;
            var defaultValue = column.Item4;

            if (!usersTable.Columns.Contains(columnName))
            {
              var newColumn = new DataColumn(columnName, type)
              {
                AllowDBNull = allowNull,
                DefaultValue = defaultValue
              };
              usersTable.Columns.Add(newColumn);
            }
          }

          // update ApiKey such that Guid.Empty is no longer used
          foreach (DataRow r in usersTable.Rows)
          {
            // Rows whose key is null or Guid.Empty get a fresh random Guid, so each such user ends
            // up with its own key; a non-empty existing key is kept.
            if (r["ApiKey"] == DBNull.Value || Guid.Empty.Equals(r["ApiKey"]))
            {
              r["ApiKey"] = Guid.NewGuid();
            }
          }
        }

        // remove version table if table already exists
        // the destination database is usually created with the new
        // installer version, so do not change it
        if (dataSet.Tables.Contains("version"))
        {
          // The version table is dropped from the copy only when the destination already has one
          // with a non-null value, so the destination's own version row survives; otherwise the
          // source's row is copied over.
          if (destination.TableExists("version"))
          {
            // Only a non-null value counts: an existing but empty version table in the destination
            // leaves the source's version row in the copy.
            var value = destination.ExecuteSqlScalar("SELECT versionNumber FROM version");
            if (value != null)
            {
              LogInfo("removing version table");
              dataSet.Tables.Remove("version");
            }
          }
        }

        // Commits every table still in the DataSet against the destination schema, after all of
        // the reshaping above.
        destination.CommitData(destinationSchema, dataSet);

        // Rows are cleared after the commit, so the caller's DataSet comes back with its tables
        // and columns but no data.
        foreach (System.Data.DataTable currentTable in dataSet.Tables)
        {
          LogInfo("Clearing " + currentTable.TableName + " of " + currentTable.Rows.Count + " rows");
          currentTable.Clear();
          LogInfo("Cleared " + currentTable.TableName + ", now contains " + currentTable.Rows.Count + " rows");
        }

        LogInfo(sb.ToString());
      }
      catch (Exception err)
      {
        // On failure, the trace gathered so far is logged with the exception through LogError,
        // which ignores the verbose flag, and the exception is rethrown unchanged.
        sb.AppendLine(err.ToString());
        LogError(sb.ToString());
        throw;
      }
    }

    /// <summary>Does the database update operation.</summary>
    /// <param name="destination">Destination database.</param>
    public void BeforeApplyConstraints(OleDbHelper.OleDbHelper destination)
    {
      LogInfo("BeforeApplyConstraints");

      Version destinationDatabaseVersion = new Version("1.0.0.0");
      if (destination.TableExists("version"))
      {
        var o = destination.ExecuteSqlScalar("SELECT VersionNumber FROM version");
        if (o != null)
        {
          destinationDatabaseVersion = new Version(o.ToString());
        }
      }

      var sqlCommands = new List<string>();

      if (destinationDatabaseVersion < new Version(15, 0, 0, 0))
      {
        var jobLogTypesSql = new List<string>();
        // The three rows use fixed ids 0, 1 and 2 for PlainText, Summary and Details; id 0 is the
        // value UpdateAndCommitData writes into copied job_log rows.
        jobLogTypesSql.Add(
          "INSERT INTO job_log_types (JobTypeId, JobTypeName) VALUES (0, 'PlainText')");
        jobLogTypesSql.Add(
          "INSERT INTO job_log_types (JobTypeId, JobTypeName) VALUES (1, 'Summary')");
        jobLogTypesSql.Add(
          "INSERT INTO job_log_types (JobTypeId, JobTypeName) VALUES (2, 'Details')");

        // Each insert runs as its own statement; an exception from one stops the remaining
        // inserts.
        foreach (var sql in jobLogTypesSql)
        {
          destination.ExecuteSql(sql);
        }
      }

      foreach (string sql in sqlCommands)
      {
        destination.ExecuteSql(sql);
      }
    }

    /// <summary>
    /// Called after the data has been copied and the constraints have been applied.
    /// </summary>
    /// <param name="db">Database being updated.</param>
    public void OnUpdated(OleDbHelper.OleDbHelper db)
    {
      // Trace text, logged once at the end: through LogInfo on success, or through LogError with
      // the exception on failure.
      var sb = new System.Text.StringBuilder();
      try
      {
        sb.AppendLine("OnUpdated");
        sb.AppendLine(db.ProviderName);

        // The connection comes from the provider factory named by the helper and is handed to the
        // context, using the helper's Entity Framework connection string.
        var factory = DbProviderFactories.GetFactory(db.ProviderName);
        var connection = factory.CreateConnection();
        connection.ConnectionString = db.EntityFrameworkProviderConnectionString;

        // Every insert, update and delete below is tracked by this one context and written by the
        // single SaveChanges at the end, so an exception before then saves none of them.
        using var context = new ManagementServerDatabase(connection);
        var initialDatabaseSchemaVersion = new Version("12.0.0.0");
        var versionRow = context.versions.FirstOrDefault();
        if (versionRow != null)
        {
          // The stored text is parsed here; malformed text throws and is logged with the trace.
          initialDatabaseSchemaVersion = new Version(versionRow.VersionNumber);
        }

        LogInfo("updated from database version: " + initialDatabaseSchemaVersion);

        // -----------------------------------------------------
        // update from versions prior to 12.1.0.0
        // -----------------------------------------------------
        if (initialDatabaseSchemaVersion < new Version("12.1.0.0"))
        {
          // The InsertRole calls pass flags in InsertRole's parameter order: ten view flags, nine
          // edit flags, then start, restore, stop, upgrade and access-all-groups. Backup Operator
          // gets every view flag except users, roles and settings. It may edit only groups,
          // agents, the dashboard and backup jobs, may start, restore and stop jobs, and does not
          // access all groups.
          sb.AppendLine("source database is less than 12.1.0.0...");

          // insert roles
          InsertRole(context, "Backup Operator", "Creates/Schedules/Performs backup and restore operations",
            true, false, false, true, true, true,
            true, true, true, false, true, false, false,
            false, false, true, true, true, false, true, true, true, true, false);

          // Backup Support has the same view flags as Backup Operator but edits only the dashboard
          // and backup jobs, and keeps the start, restore and stop rights.
          InsertRole(context, "Backup Support", "Assists with backup and restore operations",
            true, false, false, true, true, true,
            true, true, true, false, false, false, false,
            false, false, false, true, true, false, true, true, true, true, false);

          // Backup Auditor keeps the same view flags with every other flag false, so it can view
          // but not change or run anything.
          InsertRole(context, "Backup Auditor", "Monitors backup and restore operation status",
            true, false, false, true, true, true,
            true, true, true, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false);

          // insert settings
          InsertApplicationSetting(context, "EnableDeleteAgentExcessLogs", "true");
          // Each setting is added only when no setting of that name exists, compared without
          // regard to case, so values already present are kept.
          InsertApplicationSetting(context, "EnableDeleteOldLogs", "true");
          InsertApplicationSetting(context, "MaximumLogNumberPerAgent", "100");
          InsertApplicationSetting(context, "MaximumLogAgeInDays", "60");
          // Defaults for log retention and refresh: up to 100 logs per agent, logs up to 60 days
          // old, and a 5-minute refresh interval, all stored as text.
          InsertApplicationSetting(context, "EnableAutoRefresh", "true");
          InsertApplicationSetting(context, "AutoRefreshIntervalMinutes", "5");

          // add backup client version for 12.0 agents
          LogInfo("Adding backup client version number.");
          // Loads every agent into memory and gives each one with a null or empty client version
          // the text "12.0"; the change is saved with the rest.
          context.agents.ToList().ForEach(
            delegate(agent a)
            {
              if (string.IsNullOrEmpty(a.BackupClientVersionNumber))
              {
                a.BackupClientVersionNumber = "12.0";
              }
            });

          // add last reported backup job date for 12.0 agents
          LogInfo("Adding last reported backup job date");
          // Only agents with a last status but no last date are touched. For each, the newest
          // backup job in job_history by StartDateTime supplies the date; an agent with no backup
          // job keeps a null date.
          context.agents.Where(a => a.LastReportedBackupJobStatus != null && a.LastReportedBackupJobDate == null)
            .ToList().ForEach(delegate(agent a)
            {
              // One query per qualifying agent; JobType.Backup is compared through its integer
              // value, matching the int JobType column.
              var job = context.job_history
                .OrderByDescending(j => j.StartDateTime)
                .FirstOrDefault(j => j.AgentId == a.AgentId && j.JobType == (int)JobType.Backup);

              if (job != null)
              {
                a.LastReportedBackupJobDate = job.StartDateTime;
              }
            });
        }

        // -----------------------------------------------------
        // update from versions prior to 12.5.0.0
        // -----------------------------------------------------
        if (initialDatabaseSchemaVersion < new Version("12.5.0.0"))
        {
          sb.AppendLine("source database is less than 12.5.0.0...");

          // add application settings.
          InsertApplicationSetting(context, "AgentConnectionStatusCheckTimeIntervalMinutes", "15");
          // Both interval settings are stored as text minute counts, 15 and 30.
          InsertApplicationSetting(context, "AgentConnectionTimeoutMinutes", "30");
        }

        // -----------------------------------------------------
        // update from versions prior 13.0.0.0
        // -----------------------------------------------------
        if (initialDatabaseSchemaVersion < new Version("13.0.0.0"))
        {
          sb.AppendLine("source database is less than 13.0.0.0...");

          //-------------------------------------------------------
          // removing unused user preferences which were never implemented.
          DeleteApplicationSetting(context, "License Status");
          // Each delete matches names case-insensitively and skips a name that is absent, so
          // repeating these calls has no further effect.
          DeleteApplicationSetting(context, "Serial Number");
          DeleteApplicationSetting(context, "License Key");
          DeleteApplicationSetting(context, "Trial Start Date");
          DeleteApplicationSetting(context, "Trial Period");
          DeleteApplicationSetting(context, "Is Registered");
          DeleteApplicationSetting(context, "Name");
          DeleteApplicationSetting(context, "Company Name");
          DeleteApplicationSetting(context, "Email Address");
        }

        // -----------------------------------------------------
        // update from versions prior 14.0.4.0
        // -----------------------------------------------------
        if (initialDatabaseSchemaVersion < new Version("14.0.4.0"))
        {
          sb.AppendLine("source database is less than 14.0.4.0...");

          //-------------------------------------------------------
          // insert default restore images
          InsertImageBackupCustomSelection(context, customSelectionType: 1,
            name: "All Disks", description: "All disks", path: "*",
            pathSelectionType: "+",
            includeMask: "", excludeMask: "");

          // Each selection gets one "+" path with empty masks: "*" for all disks, "0" for the
          // first disk and "0.0" for its first partition, as the names and descriptions give them.
          InsertImageBackupCustomSelection(context, 1, "First Disk", "First disk", "0", "+", "", "");

          InsertImageBackupCustomSelection(context, 1, "First Partition On First Disk",
            "First partition of the first disk", "0.0", "+", "", "");
        }

        // -----------------------------------------------------
        // update from versions prior 18.0.0.0
        // -----------------------------------------------------
        if (initialDatabaseSchemaVersion < new Version(18, 0, 0, 0))
        {
          sb.AppendLine("source database is less than 18.0.0.0...");

          //-------------------------------------------------------
          // insert job statuses
          InsertJobStatus(context, "Started", 0);
          // Statuses get the values 0 to 4 in this order; InsertJobStatus narrows each value to a
          // byte.
          InsertJobStatus(context, "Successful", 1);
          InsertJobStatus(context, "Failed", 2);
          InsertJobStatus(context, "Stopped", 3);
          InsertJobStatus(context, "Warning", 4);

          //-------------------------------------------------------
          // insert action types
          InsertActionType(context, "Send Email");

          //-------------------------------------------------------
          // insert day of the month
          for (uint day = 1; day <= 28; day++)
          {
            // Days 1 through 28 only, so Convert.ToByte never overflows here.
            InsertDayOfTheMonth(context, Convert.ToByte(day));
          }

          //-------------------------------------------------------
          // insert days of the week
          InsertDayOfTheWeek(context, DayOfWeek.Sunday);
          // Each row stores the DayOfWeek name, Sunday through Saturday; no number is set, so any
          // ids come from the database.
          InsertDayOfTheWeek(context, DayOfWeek.Monday);
          InsertDayOfTheWeek(context, DayOfWeek.Tuesday);
          InsertDayOfTheWeek(context, DayOfWeek.Wednesday);
          InsertDayOfTheWeek(context, DayOfWeek.Thursday);
          InsertDayOfTheWeek(context, DayOfWeek.Friday);
          InsertDayOfTheWeek(context, DayOfWeek.Saturday);

          //-------------------------------------------------------
          // insert notification interval types
          InsertNotificationIntervalType(context, "Immediate");
          InsertNotificationIntervalType(context, "Daily");
          InsertNotificationIntervalType(context, "Weekly");
          InsertNotificationIntervalType(context, "Monthly");

          //-------------------------------------------------------
          // insert job types
          InsertJobType(context, nameof(JobType.Backup), JobType.Backup);
          // Each job type row stores a display name and the enum value as a byte; only Backup
          // takes its name from nameof, while the rest use literal names that may contain spaces.
          InsertJobType(context, "Restore", JobType.Restore);
          InsertJobType(context, "Copy", JobType.Copy);
          InsertJobType(context, "Import", JobType.Import);
          InsertJobType(context, "Image Backup", JobType.ImageBackup);
          InsertJobType(context, "Virtual Machine File Level Backup", JobType.VirtualMachineFileLevelBackup);
          InsertJobType(context, "Virtual Machine Replication Backup", JobType.VirtualMachineReplicationBackup);
          InsertJobType(context, "Virtual Machine File Level Restore", JobType.VirtualMachineFileLevelRestore);
        }

        // -----------------------------------------------------
        // update from versions prior to 19.1.0.0
        // -----------------------------------------------------
        if (initialDatabaseSchemaVersion < new Version(19, 1, 0, 0))
        {
          // Seeds both email server type rows, then the email settings; the default server type
          // setting names the first of those two types.
          InsertEmailServerTypes(context);

          InsertApplicationSetting(context, "EmailServerTypeName", T.ObnoLor);
          InsertApplicationSetting(context, "EmailSenderName", "ObnoLor Alerts");
          InsertApplicationSetting(context, "EmailSenderAddress", "noreply@alerts.example");
          InsertApplicationSetting(context, "EmailServerAddress", string.Empty);
          // Numeric and boolean settings are stored as text too, for example port "25", retry
          // count "5" and a 30-second timeout.
          InsertApplicationSetting(context, "EmailServerPort", "25");
          InsertApplicationSetting(context, "EmailServerUseSsl", "true");
          InsertApplicationSetting(context, "EmailServerRequiresAuthentication", "false");
          InsertApplicationSetting(context, "EmailServerUserName", string.Empty);
          InsertApplicationSetting(context, "EmailServerPassword", string.Empty);
          InsertApplicationSetting(context, "EmailServerRetryCount", "5");
          InsertApplicationSetting(context, "EmailServerTimeoutIntervalInSeconds", "30");
        }

        // A database with no version row gets one with id 1; otherwise the existing row is
        // updated. Either way it ends up holding this assembly's file version, which
        // CanSkipDataMigration compares against on a later run.
        if (versionRow == null)
        {
          versionRow = new version()
          {
            VersionId = 1,
            VersionNumber = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion,
          };
          // Only tracked by the context; it is written by the SaveChanges below.
          context.versions.Add(versionRow);
        }
        else
        {
          versionRow.VersionNumber = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        // Single save for every change made in this method, including the version stamp.
        context.SaveChanges();

        LogInfo(sb.ToString());
      }
      catch (Exception err)
      {
        sb.AppendLine(err.ToString());
        LogError(sb.ToString());
        throw;
      }
    }

    /// <summary>Tests if the data migration stage can be skipped.</summary>
    /// <param name="source">Source database.</param>
    /// <returns>
    /// If the data migration stage can be skipped, returns true. Otherwise, returns
    /// false.
    /// </returns>
    public bool CanSkipDataMigration(OleDbHelper.OleDbHelper source)
    {
      // Starts false, meaning a full data migration is needed, unless a branch below decides
      // otherwise.
      var result = false;
      // Unlike the other stages, this reads the version table without first checking that it
      // exists; a null or empty value comes back as null.
      var sourceDatabaseVersion = GetDatabaseSchemaVersion(source);
      LogInfo("Source database schema version is " + sourceDatabaseVersion);

      var setupVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
      LogInfo("Installer version is " + setupVersion);

      // -----------------------------------------------------
      // database version is same, so no need to update
      // -----------------------------------------------------
      if (sourceDatabaseVersion == setupVersion)
      {
        // An exact match leaves nothing to migrate.
        return true;
      }

      //-----------------------------------------------------------------------------------------------
      // database version is older than this build's schema; SQL Server databases from 15.0.11.0 on
      // are updated in place.
      //-----------------------------------------------------------------------------------------------
      if (sourceDatabaseVersion < latestDatabaseSchemaVersion)
      {
        // SQLite sources below the schema version keep result false, so their data goes through
        // the full copy.
        if (source.Provider == "sqlite")
        {
          // no version upgrades involving SQLite yet
        }
        else if (source.Provider == "mssql")
        {
          if (sourceDatabaseVersion >= new Version(15, 0, 11, 0))
          {
            if (sourceDatabaseVersion < new Version(16, 1, 0, 0))
            {
              LogInfo("Dropping DF_roles_UpgradeBackupClient...");
              // The default constraint is dropped first because SQL Server will not drop a column
              // that a default constraint still depends on.
              source.ExecuteSql("IF EXISTS( SELECT name FROM sysobjects WHERE xtype='D' and  name='DF_roles_UpgradeBackupClient') begin  ALTER TABLE [dbo].[roles] DROP CONSTRAINT [DF_roles_UpgradeBackupClient] end;");

              LogInfo("Dropping roles.UpgradeBackupClient...");
              // Guarded by an existence check, so a database that no longer has the column does
              // not fail at this statement.
              source.ExecuteSql("IF EXISTS(select name from sys.columns  where Name = 'UpgradeBackupClient')  begin ALTER TABLE [dbo].[roles] DROP COLUMN [UpgradeBackupClient] end; ");

              LogInfo("Setting agents.MachineName's maximum length to 63...");
              // Narrows MachineName to 63 characters and keeps it NOT NULL; SQL Server rejects the
              // change if any stored name would be truncated.
              source.ExecuteSql("ALTER TABLE [dbo].[agents] ALTER COLUMN [MachineName] NVARCHAR (63) NOT NULL;");

              LogInfo("Adding new agent_policy_settings.EncryptionType column.");
              // These ADD statements have no existence guard, so each assumes the column is not
              // there yet.
              source.ExecuteSql("ALTER TABLE [dbo].[agent_policy_settings] ADD [EncryptionType] tinyint NULL;");

              LogInfo("Adding new group_policy_settings.EncryptionType column.");
              source.ExecuteSql("ALTER TABLE [dbo].[group_policy_settings] ADD [EncryptionType] tinyint NULL;");

              LogInfo("Adding new policy_settings.EncryptionType column.");
              source.ExecuteSql("ALTER TABLE [dbo].[policy_settings] ADD [EncryptionType] tinyint NULL;");

              source.ExecuteSql("IF EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_agents_groups]')) ALTER TABLE [dbo].[agents] DROP CONSTRAINT [FK_agents_groups]; ");
              source.ExecuteSql("ALTER TABLE [dbo].[agents]  WITH CHECK ADD  CONSTRAINT [FK_agents_groups] FOREIGN KEY([GroupId]) REFERENCES [dbo].[groups] ([GroupId])  ON UPDATE CASCADE  ON DELETE CASCADE;");
            }

            if (sourceDatabaseVersion < new Version(17, 0, 0, 0))
            {
              source.ExecuteSql("IF EXISTS (SELECT * FROM sys.foreign_keys WHERE object_id = OBJECT_ID(N'[dbo].[FK_agents_groups]')) ALTER TABLE [dbo].[agents] DROP CONSTRAINT [FK_agents_groups]; ");
              source.ExecuteSql("ALTER TABLE [dbo].[agents]  WITH CHECK ADD  CONSTRAINT [FK_agents_groups] FOREIGN KEY([GroupId]) REFERENCES [dbo].[groups] ([GroupId])  ON UPDATE CASCADE  ON DELETE CASCADE;");
            }

            //
            // update to version 18.0.0.0
            //
            if (sourceDatabaseVersion < new Version(18, 0, 0, 0))
            {
              // The embedded scripts run in ascending version order, so each one works on the
              // schema left by the one before it.
              RunUpdateScript(source, "Update_to_18.0.0.0.sql");
            }

            //
            // update to version 19.1.0.0
            //
            if (sourceDatabaseVersion < new Version(19, 1, 0, 0))
            {
              RunUpdateScript(source, "Update_to_19.1.0.0.sql");
            }

            // Runs for every SQL Server source that reaches this point, since the enclosing check
            // already ensures the version is below 19.2.0.0.
            RunUpdateScript(source, "Update_to_19.2.0.0.sql");

            // True tells the caller that the in-place upgrade makes the data copy unnecessary.
            result = true;
          }
        }
        else
        {
          // Any provider other than sqlite or mssql is rejected when the source is older than the
          // schema version.
          throw new NotSupportedException(source.Provider);
        }
      }
      else if (sourceDatabaseVersion >= latestDatabaseSchemaVersion)
      {
        // we have a newer database version and we don't understand it
        // we will treat it as if it were our current version;
        result = true;
      }

      // Also true for sources at or beyond the schema version, which are treated as current.
      return result;
    }

    /// <summary>Tests if the stored procedure update stage can be skipped.</summary>
    /// <param name="source">Source database.</param>
    /// <returns>
    /// If the stored procedure update stage can be skipped, returns true. Otherwise,
    /// returns false.
    /// </returns>
    public bool CanSkipStoredProcedureUpdate(OleDbHelper.OleDbHelper source)
    {
      // Always false, so the stored procedure update stage is never skipped.
      return false;
    }

    /// <summary>Runs the update script.</summary>
    /// <param name="database">Database to run the script against.</param>
    /// <param name="fileName">Update SQL script file to run.</param>
    private void RunUpdateScript(OleDbHelper.OleDbHelper database, string fileName)
    {
      // The temporary file lives until the method returns, which covers both the compatibility
      // rewrite and the script run.
      using var temp = new FileSystemHelper.TempFile();
      // Loads the named script from this assembly's embedded resources as text.
      var script = FileSystemHelper.AssemblyResourceLoader.Load(Assembly.GetExecutingAssembly(), fileName);
      System.IO.File.WriteAllText(temp.FilePath, script);
      // The helper adjusts the file on disk for the target database name, and that file, rather
      // than the loaded text, is what RunSqlFile executes.
      OleDbHelper.OleDbHelper.UpdateForCompatibility(temp.FilePath, database.DatabaseName);
      database.RunSqlFile(temp.FilePath, null, true);
    }

    /// <summary>Inserts an image backup custom selection.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="customSelectionType">Custom selection type.</param>
    /// <param name="name">Image backup custom selection name.</param>
    /// <param name="description">Description.</param>
    /// <param name="path">Selection path.</param>
    /// <param name="pathSelectionType">Path selection type.</param>
    /// <param name="includeMask">Include mask.</param>
    /// <param name="excludeMask">Exclude mask.</param>
    private void InsertImageBackupCustomSelection(ManagementServerDatabase context, int customSelectionType, string name, string description, string path, string pathSelectionType = "+", string includeMask = "", string excludeMask = "")
    {
      // Looks up by name only; an existing selection keeps its own description, masks and type.
      var selection = context.custom_selection.SingleOrDefault(x => x.CustomSelectionName == name);
      if (selection == null)
      {
        selection = new custom_selection
        {
          CustomSelectionName = name,
          Description = description,
          IncludeMask = includeMask,
          ExcludeMask = excludeMask,
          CustomSelectionType = customSelectionType
        };

        // A new selection is only tracked here; its id is assigned when the context saves.
        context.custom_selection.Add(selection);
      }

      // A path is added unless the selection already holds one with the same path and selection
      // type. For a newly created selection the collection is null or empty, so the path is added;
      // repeating the "All Disks" call on a database that already has the "*" path adds nothing.
      if (selection.custom_selection_paths == null || selection.custom_selection_paths.Any(x => x.CustomSelectionId == selection.CustomSelectionId && x.SelectionPath == path && x.SelectionType == pathSelectionType) == false)
      {
        // The path is linked through the navigation property rather than an id, so the new
        // selection's generated id is filled in when the context saves.
        var path1 = new custom_selection_paths
        {
          custom_selection = selection,
          SelectionType = pathSelectionType,
          SelectionPath = path,
        };

        context.custom_selection_paths.Add(path1);
      }
    }

    /// <summary>Inserts an application setting.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="settingName">Setting name.</param>
    /// <param name="settingValue">Setting value.</param>
    private void InsertApplicationSetting(ManagementServerDatabase context, string settingName, string settingValue)
    {
      // The existence check runs against the database, so a setting added earlier in the same run
      // but not yet saved is not seen; each name is passed only once per run in this class.
      if (!context.application_settings.Any(a => a.SettingName.Equals(settingName, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding application setting \"{0}\"", settingName));

        var ent = new application_settings()
        {
          SettingName = settingName,
          SettingValue = settingValue
        };

        // Only tracked; the row is written by the caller's SaveChanges.
        context.application_settings.Add(ent);
      }
    }

    /// <summary>Deletes an application setting.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="settingName">Setting name.</param>
    private void DeleteApplicationSetting(ManagementServerDatabase context, string settingName)
    {
      // SingleOrDefault throws when more than one setting matches the name case-insensitively,
      // which ends the OnUpdated stage.
      var ent = context.application_settings
        .SingleOrDefault(a => a.SettingName.Equals(settingName, StringComparison.InvariantCultureIgnoreCase));

      if (ent != null)
      {
        LogInfo(string.Format("deleting application setting \"{0}\"", settingName));

        // Marked for deletion; the row is removed when the caller saves.
        context.application_settings.Remove(ent);
      }
    }

    /// <summary>Inserts a role.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="roleName">Role name.</param>
    /// <param name="roleDescription">Role description.</param>
    /// <param name="viewAgentsAndGroups">View agents and groups.</param>
    /// <param name="viewUsers">View users.</param>
    /// <param name="viewRoles">View roles.</param>
    /// <param name="viewAlerts">View alerts.</param>
    /// <param name="viewReports">View reports.</param>
    /// <param name="viewDashboard">View dashboard.</param>
    /// <param name="viewBackupJobs">View backup jobs.</param>
    /// <param name="viewJobHistory">View job history.</param>
    /// <param name="viewBackupLogs">View backup logs.</param>
    /// <param name="viewSettings">View settings.</param>
    /// <param name="editGroups">Edit groups.</param>
    /// <param name="editUsers">Edit users.</param>
    /// <param name="editRoles">Edit roles.</param>
    /// <param name="editAlerts">Edit alerts.</param>
    /// <param name="editReports">Edit reports.</param>
    /// <param name="editAgents">Edit agents.</param>
    /// <param name="editDashboard">Edit dashboard.</param>
    /// <param name="editBackupJobs">Edit backup jobs.</param>
    /// <param name="editSettings">Edit settings.</param>
    /// <param name="startBackupJobs">Start backup jobs.</param>
    /// <param name="createRestoreJobs">Create restore jobs.</param>
    /// <param name="stopJobs">Stop jobs.</param>
    /// <param name="upgradeBackupClient">Upgrade backup client.</param>
    /// <param name="accessAllGroups">Access all groups.</param>
    private void InsertRole(
      ManagementServerDatabase context, string roleName, string roleDescription,
      bool viewAgentsAndGroups, bool viewUsers, bool viewRoles, bool viewAlerts,
      bool viewReports, bool viewDashboard, bool viewBackupJobs, bool viewJobHistory,
      bool viewBackupLogs, bool viewSettings, bool editGroups, bool editUsers,
      bool editRoles, bool editAlerts, bool editReports, bool editAgents, bool editDashboard,
      bool editBackupJobs, bool editSettings, bool startBackupJobs, bool createRestoreJobs,
      bool stopJobs, bool upgradeBackupClient, bool accessAllGroups
    )
    {
      // add the role if it doesn't already exist
      if (!context.roles.Any(r => r.RoleName.Equals(roleName, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding role \"{0}\"", roleName));

        // Each flag is copied from the argument of the same name, and CreationDate and
        // LastModified each read the current UTC time.
        var role = new role
        {
          RoleName = roleName,
          Description = roleDescription,
          CreationDate = DateTime.UtcNow,
          LastModified = DateTime.UtcNow,
          ViewAgentsAndGroups = viewAgentsAndGroups,
          ViewAlerts = viewAlerts,
          ViewUsers = viewUsers,
          ViewRoles = viewRoles,
          ViewReports = viewReports,
          ViewDashboard = viewDashboard,
          ViewBackupJobs = viewBackupJobs,
          ViewJobHistory = viewJobHistory,
          ViewBackupLogs = viewBackupLogs,
          ViewSettings = viewSettings,
          EditGroups = editGroups,
          EditUsers = editUsers,
          EditRoles = editRoles,
          EditAlerts = editAlerts,
          EditReports = editReports,
          EditAgents = editAgents,
          EditDashboard = editDashboard,
          EditBackupJobs = editBackupJobs,
          EditSettings = editSettings,
          StartBackupJobs = startBackupJobs,
          CreateRestoreJobs = createRestoreJobs,
          StopJobs = stopJobs,
          AccessAllGroups = accessAllGroups
        };

        context.roles.Add(role);
      }
    }

    /// <summary>Inserts a job status.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="jobStatus">Job status.</param>
    /// <param name="value">Value.</param>
    private void InsertJobStatus(ManagementServerDatabase context, string jobStatus, uint value)
    {
      // Matched case-insensitively by name. The plain cast to byte keeps only the low eight bits,
      // so 256 would be stored as 0; the values passed here are 0 to 4.
      if (!context.job_status.Any(x => x.Status.Equals(jobStatus, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding job status \"{0}\"", jobStatus));

        var jobStatusType = new job_status
        {
          Status = jobStatus,
          Value = (byte)value
        };

        context.job_status.Add(jobStatusType);
      }
    }

    /// <summary>Inserts job type.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="name">Job type name.</param>
    /// <param name="value">Job type value.</param>
    private void InsertJobType(ManagementServerDatabase context, string name, JobType value)
    {
      if (!context.job_types.Any(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding job type \"{0}\"", name));

        // Convert.ToByte uses the enum's numeric value and throws OverflowException above 255,
        // unlike the plain cast in InsertJobStatus.
        var jobType = new job_types
        {
          Name = name,
          Value = Convert.ToByte(value)
        };

        context.job_types.Add(jobType);
      }
    }

    /// <summary>Inserts a notification interval type.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="name">Notification interval type name.</param>
    private void InsertNotificationIntervalType(ManagementServerDatabase context, string name)
    {
      // Only the name is stored; the case-insensitive match means an existing row with different
      // casing blocks the insert.
      if (!context.notification_interval_types.Any(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding notification interval type \"{0}\"", name));

        var notificationInterval = new notification_interval_types
        {
          Name = name
        };

        context.notification_interval_types.Add(notificationInterval);
      }
    }

    /// <summary>Inserts a day of the week.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="dayOfWeek">Day of week.</param>
    private void InsertDayOfTheWeek(ManagementServerDatabase context, DayOfWeek dayOfWeek)
    {
      // The enum name, such as "Sunday", is both the stored value and the lookup key.
      var name = dayOfWeek.ToString();
      if (!context.days_of_the_week.Any(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding day of the week \"{0}\"", name));

        var day = new days_of_the_week
        {
          Name = name
        };

        context.days_of_the_week.Add(day);
      }
    }

    /// <summary>Inserts a day of the month.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="day">Day.</param>
    private void InsertDayOfTheMonth(ManagementServerDatabase context, byte day)
    {
      // Days are matched by number, so each of 1 to 28 is inserted at most once across runs.
      if (!context.days_of_the_month.Any(x => x.Day == day))
      {
        LogInfo(string.Format("adding day of the month \"{0}\"", day));

        var newDay = new days_of_the_month
        {
          Day = day
        };

        context.days_of_the_month.Add(newDay);
      }
    }

    /// <summary>Inserts an action type.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="name">Action type name.</param>
    private void InsertActionType(ManagementServerDatabase context, string name)
    {
      if (!context.action_types.Any(x => x.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding action type \"{0}\"", name));

        var actionType = new action_types
        {
          Name = name
        };

        context.action_types.Add(actionType);
      }
    }

    /// <summary>Inserts email server types.</summary>
    /// <param name="context">Database context.</param>
    private void InsertEmailServerTypes(ManagementServerDatabase context)
    {
      // Both type names go through the single-type helper, and each is skipped when a row with
      // that name already exists.
      foreach (var emailServerType in new[] { T.ObnoLor, T.Custom })
      {
        InsertEmailServerType(context, emailServerType);
      }
    }

    /// <summary>Inserts an email server type.</summary>
    /// <param name="context">Database context.</param>
    /// <param name="emailServerType">Email server type.</param>
    private void InsertEmailServerType(ManagementServerDatabase context, string emailServerType)
    {
      if (!context.email_server_types.Any(x => x.Name.Equals(emailServerType, StringComparison.InvariantCultureIgnoreCase)))
      {
        LogInfo(string.Format("adding email server type \"{0}\"", emailServerType));

        var serverType = new email_server_types
        {
          Name = emailServerType
        };

        context.email_server_types.Add(serverType);
      }
    }

    /// <summary>Gets the provider dependent bool value.</summary>
    /// <param name="provider">Database provider.</param>
    /// <param name="value">Boolean value.</param>
    /// <returns>Returns the boolean value.</returns>
    private object GetProviderBool(string provider, bool value)
    {
      // Returns a boxed bool for every provider except SQLite, matched case-insensitively, which
      // gets the integer 1 or 0: ("SQLite", true) gives 1, and ("mssql", false) gives false.
      object o = value;
      if (provider.ToLower() == "sqlite")
      {
        o = (value ? 1 : 0);
      }
      return o;
    }

    /// <summary>Gets the database schema version.</summary>
    /// <param name="db">The database.</param>
    /// <returns>The database schema version, or null if none is stored.</returns>
    private Version GetDatabaseSchemaVersion(OleDbHelper.OleDbHelper db)
    {
      // A null or empty value gives null instead of a Version, and malformed text makes the
      // Version constructor throw.
      var result = db.ExecuteSqlScalar(@"SELECT VersionNumber FROM version");

      if (result != null)
      {
        var versionText = result.ToString();
        if (!string.IsNullOrEmpty(versionText))
        {
          return new Version(versionText);
        }
      }

      return null;
    }

    /// <summary>Logs the info.</summary>
    /// <param name="message">Message to log.</param>
    private void LogInfo(string message)
    {
      // Informational messages are dropped entirely unless verbose logging was requested in the
      // constructor.
      if (VerboseLogging)
      {
        try
        {
          // Any exception from the logging library sends the message to the console instead, so
          // logging never ends an update step.
          Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
        }
        catch
        {
          Console.WriteLine(message);
        }
      }
    }

    /// <summary>Logs the error.</summary>
    /// <param name="message">Message to log.</param>
    private void LogError(string message)
    {
      // Errors bypass the verbose flag and always go through Log.
      Log(message);
    }

    /// <summary>Logs the specified message.</summary>
    /// <param name="message">Message to log.</param>
    private void Log(string message)
    {
      try
      {
        // Same console fallback as LogInfo, but with no verbose check.
        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(message);
      }
      catch
      {
        Console.WriteLine(message);
      }
    }
  }
}
