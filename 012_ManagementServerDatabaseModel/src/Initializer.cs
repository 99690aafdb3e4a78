/*
 * Creates a new management-server database and fills it with starting data, on either SQL Server
 * or SQLite, by sending raw SQL and entity inserts through one ManagementServerDatabase context.
 * CreateDatabase makes the tables: on SQL Server from Entity Framework's model, and on SQLite from
 * script files next to the assembly. The constraint, index, trigger and foreign-key methods then
 * alter those tables, so CreateDatabase has to run first. Most of these helpers return at once on
 * a SQLite connection, so defaults, unique and check constraints and key rewiring apply only to
 * SQL Server, while CreateIndexes has a branch for each engine. InsertDefaultData seeds groups,
 * settings, roles, the built-in user, selections and lookup tables, and the static properties
 * supply the default setting values it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using EFCache;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Extensions.Logging.Abstractions;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Reflection;
using Microsoft.Extensions.Logging;
using ManagementServer.Common;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace ManagementServer.Database.Model
{
    #region Database Creation

    public partial class Initializer
    {
        /// <summary>
        /// Returns a new Version object on every read, with the four fixed parts shown.
        /// InsertDefaultData stores its ToString() form, which joins the parts with dots, as the
        /// single versions row. Changing these numbers changes the version recorded in every
        /// database created afterwards.
        /// </summary>
        public static Version LatestDatabaseSchemaVersion {
            get {
                return new Version(21, 0, 306, 0);
            }
        }
        /// <summary>
        /// Read-only, and seeded into the UserRegistrationDefaultStorageServerType setting. The
        /// application_settings check constraint from CreateCheckConstraints accepts only two
        /// strings for that setting. Once that constraint exists, this value must match one of them
        /// or the insert is rejected.
        /// </summary>
        public static string UserRegistrationDefaultStorageServerType { get; } = "ObnoLor Storage Server";
        /// <summary>
        /// Shared static state with a public setter. It starts empty, and InsertDefaultData
        /// overwrites it with the single storage server's id, or with an empty string when there is
        /// no server, before copying it into the setting of the same name. Because it is static,
        /// the last value stays visible to every Initializer in the process.
        /// </summary>
        public static string UserRegistrationDefaultStorageServerId { get; set; } = string.Empty;

        /// <summary>
        /// Seeded unchanged as the ApplicationUpdateServerUrl setting.
        /// </summary>
        public static string DefaultApplicationUpdateServerUrl { get; } = "https://webservice.vendor.example/applicationupdate/api/ProductUpdates";
        /// <summary>
        /// Stored as text because every application_settings value is a string. It is seeded under
        /// AutomaticallyCheckForUpdates.
        /// </summary>
        public static string DefaultAutomaticallyCheckForUpdates { get; } = "true";
        /// <summary>
        /// Seeded as ProductUpdateReleaseChannels.
        /// </summary>
        public static string DefaultProductUpdateReleaseChannels { get; } = "Release";

        /// <summary>
        /// Builds a template with one condition. The first sentence is used when user.Password is
        /// not an empty string, and the second one otherwise. This getter only assembles the text;
        /// nothing here evaluates the tags.
        /// </summary>
        public static string DefaultUserRegistrationNotificationSubject {
            get {
                // A new array is built on every read, so each caller gets its own string. Editing
                // one entry changes only that branch of the template.
                var text = new[]
                {
                    "{% if (user.Password != '') %}",
                    "Get started with ObnoLor CMon.",
                    "{% else %}",
                    "Complete your ObnoLor CMon registration.",
                    "{% endif %}",
                };

                // Joined with no separator, so the result is a single line: the if tag, the first
                // sentence, the else tag, the second sentence and the endif tag, with no
                // whitespace between them.
                return string.Join(string.Empty, text);
            }
        }
        /// <summary>
        /// Same shape as the subject. When user.Password is non-empty, the body is an HTML link to
        /// the {{LoginUrl}} placeholder; otherwise it links to {{SetPasswordUrl}}. The escaped C#
        /// quotes become plain double quotes around the href values in the stored text.
        /// </summary>
        public static string DefaultUserRegistrationNotificationBody {
            get {
                var text = new[]
                {
                    "{% if (user.Password != '') %}",
                    "<a href=\"{{LoginUrl}}\">Click here to login.</a>",
                    "{% else %}",
                    "<a href=\"{{SetPasswordUrl}}\">Click here to complete your registration.</a>", 
                    "{% endif %}",
                };

                // Joined without separators. InsertDefaultData seeds the result as
                // UserRegistrationNotificationBody.
                return string.Join(string.Empty, text);
            }
        }

        /// <summary>
        /// Puts a provider tag in front of the live connection's string so the string also records
        /// which engine it targets. Example: a SQLiteConnection whose string is Data Source=x.db
        /// yields provider=sqlite;Data Source=x.db, and any other connection gets provider=mssql;
        /// in front instead.
        /// </summary>
        static string GetEntityFrameworkConnectionString(IDbConnection connection)
        {
            // Every connection that is not a SQLiteConnection is labelled mssql, whatever its
            // actual IDbConnection type.
            var databaseType = "mssql";
            if (connection is SQLiteConnection) {
                databaseType = "sqlite";
            }

            // The original connection string follows the semicolon as it is; nothing in it is
            // parsed or checked.
            return "provider=" + databaseType + ";" + connection.ConnectionString;
        }

        /// <summary>
        /// Adds named DEFAULT constraints to existing SQL Server columns, one ALTER TABLE per
        /// column, so inserts that leave those columns out get the listed values. Names follow
        /// DF_&lt;table&gt;_&lt;column&gt;. A second run therefore fails on the first duplicate
        /// name, and an absent table or column makes its statement throw, which stops all later
        /// ones.
        /// </summary>
        static void CreateDefaultConstraints(ManagementServerDatabase context)
        {
            // SQLite's ALTER TABLE has no ADD CONSTRAINT form, so the method returns before
            // building any statement.
            if (context.Database.Connection is SQLiteConnection) {
                return;
            }

            // Each entry pairs a table name with (column, default expression) pairs. The
            // expressions are raw SQL placed inside DEFAULT(...): (0) or (1) for bits and numbers,
            // two single quotes for an empty string, and getutcdate() for the current UTC time.
            // Entries that cast an enum to byte insert that enum member's numeric value, so those
            // defaults follow the enum if its numbering changes.
            var createDefaultConstraintsCommand = new[]
            {
                Tuple.Create(
                    "actions", new []{
                        Tuple.Create("IsBodyHtml", "(0)"),
                    }
                ),

                Tuple.Create(
                    "agent_amazon_s3_compatible_devices",
                    new []{
                        Tuple.Create("Created", "getutcdate()"),
                        Tuple.Create("LastModified", "getutcdate()"),
                        Tuple.Create("IsDeleted", "(0)"),
                        Tuple.Create("Managed", "(0)"),
                    }
                ),
                Tuple.Create(
                    "agent_local_devices",
                    new []{
                        Tuple.Create("Created", "getutcdate()"),
                        Tuple.Create("LastModified", "getutcdate()"),
                        Tuple.Create("IsDeleted", "(0)"),
                        Tuple.Create("Managed", "(0)"),
                    }
                ),
                Tuple.Create("agent_policy_device", new []{
                    Tuple.Create("SessionName", "''"),
                }),
                Tuple.Create("agent_policy_schedule", new []{
                    Tuple.Create("IntervalSeconds", "(0)"),
                    Tuple.Create("Randomize", "(0)"),
                }),
                Tuple.Create(
                    "agent_policy_settings",
                    new []{
                        Tuple.Create("AfterBackupAction", "(0)"),
                        Tuple.Create("BackupEmptyFolders", "(1)"),
                        Tuple.Create("EmailServerType", "(0)"),
                        Tuple.Create("EmailSendCc", "''"),
                        Tuple.Create("EmailSendFrom", "''"),
                        Tuple.Create("EmailSubject", "''"),
                        Tuple.Create("EmailSendName", "''"),
                        Tuple.Create("EmailSendTo", "''"),
                        Tuple.Create("EmailSMTPHost", "''"),
                        Tuple.Create("EmailSMTPPassword", "''"),
                        Tuple.Create("EmailSMTPUserName", "''"),
                        Tuple.Create("ExcludeMask", "''"),
                        Tuple.Create("IncludeMask", "''"),
                        Tuple.Create("RunAfter", "''"),
                        Tuple.Create("RunBefore", "''"),
                        Tuple.Create("SecretKey", "''"),
                    }
                ),

                Tuple.Create(
                    "agents",
                    new []{
                        Tuple.Create("DeviceSettingsAreReadOnly", "(1)"),
                        Tuple.Create("IsConnected", "(0)"),
                    }
                ),

                Tuple.Create(
                    "amazon_s3_compatible_cloud_storage_accounts",
                    new []{
                        Tuple.Create("UsedSpaceInBytes", "(-1)"),
                        Tuple.Create("BackupClientLicenseQuotaInGigabytes", "(-1)"),
                    }
                ),
                Tuple.Create(
                    "amazon_s3_compatible_storage_servers",
                    new []{
                        Tuple.Create("UserIsRequiredToEnterBackupClientLicenseKey", "(0)"),
                        Tuple.Create("TimeoutInTicks", $"({TimeSpan.FromSeconds(100).Ticks})"),
                        Tuple.Create("UsedSpaceInBytes", "(-1)"),
                    }
                ),

                Tuple.Create(
                    "custom_selection",
                    new []{
                        Tuple.Create("CustomSelectionType", "(0)"),
                        Tuple.Create("Description", "''"),
                        Tuple.Create("ExcludeMask", "''"),
                        Tuple.Create("IncludeMask", "''"),
                    }
                ),

                Tuple.Create("group_policy_device", new []{
                    Tuple.Create("SessionName", "''"),
                }),
                Tuple.Create("group_policy_schedule", new []{
                    Tuple.Create("IntervalSeconds", "(0)"),
                    Tuple.Create("Randomize", "(0)"),
                }),
                Tuple.Create(
                    "group_policy_settings",
                    new []{
                        Tuple.Create("AfterBackupAction", "(0)"),
                        Tuple.Create("BackupEmptyFolders", "(1)"),
                        Tuple.Create("EmailServerType", "(0)"),
                        Tuple.Create("EmailSendCc", "''"),
                        Tuple.Create("EmailSendFrom", "''"),
                        Tuple.Create("EmailSubject", "''"),
                        Tuple.Create("EmailSendName", "''"),
                        Tuple.Create("EmailSendTo", "''"),
                        Tuple.Create("EmailSMTPHost", "''"),
                        Tuple.Create("EmailSMTPPassword", "''"),
                        Tuple.Create("EmailSMTPUserName", "''"),
                        Tuple.Create("ExcludeMask", "''"),
                        Tuple.Create("IncludeMask", "''"),
                        Tuple.Create("RunAfter", "''"),
                        Tuple.Create("RunBefore", "''"),
                        Tuple.Create("SecretKey", "''"),
                    }
                ),

                Tuple.Create(
                    "job_history",
                    new []{
                        Tuple.Create("JobName", "''"),
                        Tuple.Create("JobType", "(0)"),
                    }
                ),

                Tuple.Create("notifications", new []{
                    Tuple.Create("IsBodyHtml", "(0)"),
                }),

                Tuple.Create("policy", new []{
                    Tuple.Create("PolicySelectionType", "(0)"),
                }),

                Tuple.Create("policy_device", new []{
                    Tuple.Create("SessionName", "''"),
                }),
                Tuple.Create("policy_schedule", new []{
                    Tuple.Create("IntervalSeconds", "(0)"),
                    Tuple.Create("Randomize", "(0)"),
                }),
                Tuple.Create(
                    "policy_settings",
                    new []{
                        Tuple.Create("AfterBackupAction", "(0)"),
                        Tuple.Create("BackupEmptyFolders", "(1)"),
                        Tuple.Create("EmailServerType", "(0)"),
                        Tuple.Create("EmailSendCc", "''"),
                        Tuple.Create("EmailSendFrom", "''"),
                        Tuple.Create("EmailSubject", "''"),
                        Tuple.Create("EmailSendName", "''"),
                        Tuple.Create("EmailSendTo", "''"),
                        Tuple.Create("EmailSMTPHost", "''"),
                        Tuple.Create("EmailSMTPPassword", "''"),
                        Tuple.Create("EmailSMTPUserName", "''"),
                        Tuple.Create("ExcludeMask", "''"),
                        Tuple.Create("IncludeMask", "''"),
                        Tuple.Create("RunAfter", "''"),
                        Tuple.Create("RunBefore", "''"),
                        Tuple.Create("SecretKey", "''"),
                    }
                ),

                Tuple.Create(
                    "roles",
                    new []{
                        Tuple.Create("Default", "(0)"),
                        Tuple.Create("AccessAllGroups", "(0)"),
                        Tuple.Create("AccessAllStorageServerGroups", "(0)"),
                        Tuple.Create("CreateRestoreJobs", "(0)"),
                        Tuple.Create("CreationDate", "getutcdate()"),
                        Tuple.Create("EditAgents", "(0)"),
                        Tuple.Create("EditAlerts", "(0)"),
                        Tuple.Create("EditBackupJobs", "(0)"),
                        Tuple.Create("EditDashboard", "(0)"),
                        Tuple.Create("EditGroups", "(0)"),
                        Tuple.Create("EditReports", "(0)"),
                        Tuple.Create("EditRoles", "(0)"),
                        Tuple.Create("EditSettings", "(0)"),
                        Tuple.Create("EditCloudStorageAccounts", "(0)"),
                        Tuple.Create("EditStorageServerGroups", "(0)"),
                        Tuple.Create("EditStorageServers", "(0)"),
                        Tuple.Create("EditUsers", "(0)"),
                        Tuple.Create("LastModified", "getutcdate()"),
                        Tuple.Create("StartBackupJobs", "(0)"),
                        Tuple.Create("StopJobs", "(0)"),
                        Tuple.Create("ViewAgentsAndGroups", "(1)"),
                        Tuple.Create("ViewAlerts", "(1)"),
                        Tuple.Create("ViewBackupJobs", "(1)"),
                        Tuple.Create("ViewBackupLogs", "(0)"),
                        Tuple.Create("ViewDashboard", "(1)"),
                        Tuple.Create("ViewJobHistory", "(1)"),
                        Tuple.Create("ViewReports", "(1)"),
                        Tuple.Create("ViewRoles", "(1)"),
                        Tuple.Create("ViewSettings", "(1)"),
                        Tuple.Create("ViewCloudStorageAccounts", "(0)"),
                        Tuple.Create("ViewStorageServerGroups", "(0)"),
                        Tuple.Create("ViewStorageServers", "(0)"),
                        Tuple.Create("ViewStorageServerDetails", "(0)"),
                        Tuple.Create("ViewUsers", "(1)"),
                        Tuple.Create("AccessAllStorageServers", "(0)"),
                        Tuple.Create("ResetUserPasswords", "(0)"),
                    }
                ),

                Tuple.Create("storage_server", new []{
                    Tuple.Create("ServerPort", "(308)"),
                    Tuple.Create("Enabled", "(0)"),
                    Tuple.Create("CreateStorageServerGroupForEachUser", "(0)"),
                    Tuple.Create("Group", "'Everyone'"),
                    Tuple.Create("GroupStatus", $"{(byte)AccountStatus.Active}"),
                    Tuple.Create("GroupQuotaSetting", $"{(byte)QuotaSetting.NoQuota}"),
                    Tuple.Create("GroupQuotaInMegabytes", "(200)"),
                    Tuple.Create("GroupNearQuotaAction", $"{(byte)QuotaAction.ReportWarning}"),
                    Tuple.Create("GroupNearQuotaPercent", "(90)"),
                    Tuple.Create("GroupAtQuotaAction", $"{(byte)QuotaAction.WarningWindow}"),
                    Tuple.Create("GroupOverQuotaAction", $"{(byte)QuotaAction.DisableBackup}"),
                    Tuple.Create("GroupOverQuotaPercent", "(110)"),
                    Tuple.Create("AccountStatus", $"{(byte)AccountStatus.Active}"),
                    Tuple.Create("LicenseStatus", $"{(byte)LicenseStatus.Normal}"),
                    Tuple.Create("MasterKeyAccess", "(0)"),
                    Tuple.Create("UserIsRequiredToEnterBackupClientLicenseKey", "(0)"),
                    Tuple.Create("MultipleComputersAllowed", "(0)"),
                    Tuple.Create("NumberOfComputers", "(1)"),
                    Tuple.Create("MultipleStorageEnabled", "(0)"),
                    Tuple.Create("QuotaSetting", $"{(byte)QuotaSetting.Group}"),
                    Tuple.Create("QuotaInMegabytes", "(200)"),
                    Tuple.Create("NearQuotaAction", $"{(byte)QuotaAction.ReportWarning}"),
                    Tuple.Create("NearQuotaPercent", "(90)"),
                    Tuple.Create("AtQuotaAction", $"{(byte)QuotaAction.WarningWindow}"),
                    Tuple.Create("OverQuotaAction", $"{(byte)QuotaAction.DisableBackup}"),
                    Tuple.Create("OverQuotaPercent", "(110)"),
                    Tuple.Create("PreviousRestoreWindowLength", "(1)"),
                    Tuple.Create("PreviousRestoreWindowType", $"{(byte)RestoreWindowType.Months}"),
                    Tuple.Create("DeleteAccountAfterGracePeriod", "(0)"),
                    Tuple.Create("DeleteAccountAfterGracePeriodDays", "(60)"),
                    Tuple.Create("DisplayTermsAndConditions", "(0)"),
                    Tuple.Create("TermsAndConditions", "''"),
                }),

                Tuple.Create(
                    "users",
                    new []{
                        Tuple.Create("AlertRangeDays", "(30)"),
                        Tuple.Create("Comment", "''"),
                        Tuple.Create("CreationDate", "getutcdate()"),
                        Tuple.Create("Description", "''"),
                        Tuple.Create("EmailAddress", "''"),
                        Tuple.Create("IsApproved", "(1)"),
                        Tuple.Create("IsLockedOut", "(0)"),
                        Tuple.Create("IsOnline", "(0)"),
                        Tuple.Create("LastActivityDate", "getutcdate()"),
                        Tuple.Create("PasswordAnswer", "''"),
                        Tuple.Create("PasswordQuestion", "''"),
                        Tuple.Create("RequireSetPasswordOnFirstLogin", "(0)"),
                    }
                ),
            };

            // Goes through the tables in order and issues one statement per column. Example: table
            // agents, column IsConnected and value (0) become ALTER TABLE [dbo].[agents] ADD
            // CONSTRAINT [DF_agents_IsConnected] DEFAULT ((0)) FOR [IsConnected]; with the value
            // wrapped in a second pair of parentheses.
            foreach (var createDefaultConstraintCommand in createDefaultConstraintsCommand) {
                var tableName = createDefaultConstraintCommand.Item1;

                foreach (var defaultConstraint in createDefaultConstraintCommand.Item2) {
                    var columnName = defaultConstraint.Item1;
                    var defaultValue = defaultConstraint.Item2;
                    // The TimeoutInTicks value was already formatted when the array was built. 100
                    // seconds is 1,000,000,000 ticks, so that column's default becomes
                    // ((1000000000)). Table, column and value are inserted by string formatting
                    // rather than as parameters, so only the literal table above feeds them.
                    var command = $"ALTER TABLE [dbo].[{tableName}] ADD CONSTRAINT [DF_{tableName}_{columnName}] DEFAULT ({defaultValue}) FOR [{columnName}];";

                    // Each statement runs on its own. If one fails, the exception leaves this
                    // method and the constraints created before it remain.
                    context.Database.ExecuteSqlCommand(command);
                }
            }
        }

        /// <summary>
        /// Adds one named UNIQUE constraint per entry on SQL Server. A table may appear more than
        /// once: backup_client_setup_installers gets one constraint on its Guid and another on
        /// Name. The column list is a single comma-separated string, used as it is in the UNIQUE
        /// clause and, with commas turned into underscores, in the constraint name.
        /// </summary>
        static void CreateUniqueConstraints(ManagementServerDatabase context)
        {
            // Same SQLite early return as in CreateDefaultConstraints.
            if (context.Database.Connection is SQLiteConnection) {
                return;
            }

            // Multi-column entries make the combination unique, not each column on its own. For
            // groups, two rows may share a GroupName if their ParentGroupId differs. A SQL Server
            // UNIQUE constraint also treats NULL as a value, so two groups with the same name and
            // a NULL ParentGroupId are rejected.
            var createUniqueConstraintsCommand = new[]
            {
                Tuple.Create("agent_policy_selections", "AgentId,PolicyId,Path"),
                Tuple.Create("amazon_s3_compatible_storage_servers", "Name"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "UserName,BackupDirectory,AmazonS3CompatibleStorageServerId"),
                Tuple.Create("backup_client_setup_installers", "BackupClientSetupInstallerGuid"),
                Tuple.Create("backup_client_setup_installers", "Name"),
                Tuple.Create("group_backup_client_setup_installers","GroupId,BackupClientSetupInstallerGuid"),
                Tuple.Create("group_policy_selections", "GroupId,PolicyId,Path"),
                Tuple.Create("groups", "GroupName,ParentGroupId"),
                Tuple.Create("policy_selections", "PolicyId,Path"),
                Tuple.Create("user_amazon_s3_compatible_storage_servers", "UserId,AmazonS3CompatibleStorageServerId"),
                Tuple.Create("view_states", "UserId,Page,Component"),
                Tuple.Create("group_software_publisher_certificates", "GroupId"),
            };

            foreach (var createUniqueConstraintCommand in createUniqueConstraintsCommand) {
                var tableName = createUniqueConstraintCommand.Item1;
                var columns = createUniqueConstraintCommand.Item2;
                // Example: agent_policy_selections with AgentId,PolicyId,Path yields ALTER TABLE
                // [agent_policy_selections] ADD CONSTRAINT
                // [UC_agent_policy_selections_AgentId_PolicyId_Path] UNIQUE
                // (AgentId,PolicyId,Path). Here the column names are not bracketed, unlike the
                // table name.
                var command = $"ALTER TABLE [{tableName}] ADD CONSTRAINT [UC_{tableName}_{columns.Replace(",", "_")}] UNIQUE ({columns})";

                // The statement fails if existing rows already break the rule or the name already
                // exists, and the loop ends at that entry.
                context.Database.ExecuteSqlCommand(command);
            }
        }

        /// <summary>
        /// Adds CHECK constraints on SQL Server in two passes. The first list holds rules for
        /// policy tables that exist in three forms (plain, agent_ and group_), and each rule is
        /// applied to all three. The second list holds single-table rules plus generated
        /// character-set rules for four user-name and directory columns. Every statement goes
        /// through ExecuteCheckConstraint.
        /// </summary>
        static void CreateCheckConstraints(ManagementServerDatabase context)
        {
            if (context.Database.Connection is SQLiteConnection) {
                return;
            }

            // Each entry is a table, a column and an SQL condition. The column is used only in the
            // constraint name, and the condition may read other columns of the row. A row is
            // rejected only when the condition is false, not when a NULL makes it unknown. Example
            // for the interval pair: with ScheduleType 2, IntervalMinutes 0 and IntervalSeconds 30
            // pass both checks, while 0 and 0 fail both. Any other ScheduleType needs both
            // interval columns NULL.
            var createCheckConstraintCommands = new[]
            {
                Tuple.Create("policy_schedule", "FirstRunDateTime", "(FirstRunDateTime IS NULL) OR ((FirstRunDateTime >= '1970-01-01') AND (FirstRunDateTime < '3001-01-19'))"),
                Tuple.Create("policy_schedule", "MaximumRuntimeMinutes", "(MaximumRuntimeMinutes IS NULL) OR (MaximumRuntimeMinutes BETWEEN 1 AND 999)"),
                Tuple.Create("policy_schedule", "IntervalSeconds", "((ScheduleType != 2) AND (IntervalSeconds IS NULL)) OR ((ScheduleType = 2) AND (((IntervalMinutes != 0) AND (IntervalSeconds BETWEEN 0 AND 59)) OR ((IntervalMinutes = 0) AND (IntervalSeconds BETWEEN 1 and 59))))"),
                Tuple.Create("policy_schedule", "IntervalMinutes", "((ScheduleType != 2) AND (IntervalMinutes IS NULL)) OR ((ScheduleType = 2) AND (((IntervalSeconds != 0) AND (IntervalMinutes BETWEEN 0 AND 59)) OR ((IntervalSeconds = 0) AND (IntervalMinutes BETWEEN 1 and 59))))"),
                Tuple.Create("policy_schedule", "IntervalHours", "(IntervalHours IS NULL) OR (IntervalHours BETWEEN 1 AND 23)"),
                Tuple.Create("policy_schedule", "IntervalDays", "((ScheduleType != 4) AND (ScheduleType != 6) AND (IntervalDays IS NULL)) OR ((ScheduleType = 4) AND (IntervalDays BETWEEN 1 AND 999)) OR ((ScheduleType = 6) AND (IntervalDays BETWEEN 1 AND 31))"),
                Tuple.Create("policy_schedule", "IntervalMonths", "(IntervalMonths IS NULL) OR (IntervalMonths BETWEEN 1 AND 12)"),
                Tuple.Create("policy_schedule", "IntervalWeeks", "(IntervalWeeks IS NULL) OR (IntervalWeeks BETWEEN 1 AND 52)"),
                Tuple.Create("policy_schedule", "ScheduleType", "(ScheduleType IS NULL) OR (ScheduleType BETWEEN 0 AND 6)"),
                Tuple.Create("policy_schedule", "DayOfMonth", "(DayOfMonth IS NULL) OR (DayOfMonth BETWEEN 1 AND 31)"),
                Tuple.Create("policy_schedule", "DaysOfWeek", "(DaysOfWeek IS NULL) OR (DaysOfWeek BETWEEN 1 AND 127)"),
                Tuple.Create("policy_settings", "DateCreatedStart", "(DateCreatedStart IS NULL) OR (DateCreatedStart BETWEEN '1970-01-01' AND '3001-01-18 19:14:07')"),
                Tuple.Create("policy_settings", "DateCreatedEnd", "(DateCreatedEnd IS NULL) OR (DateCreatedEnd BETWEEN '1970-01-01' AND '3001-01-18 19:14:07')"),
                Tuple.Create("policy_settings", "DateModifiedStart", "(DateModifiedStart IS NULL) OR (DateModifiedStart BETWEEN '1970-01-01' AND '3001-01-18 19:14:07')"),
                Tuple.Create("policy_settings", "DateModifiedEnd", "(DateModifiedEnd IS NULL) OR (DateModifiedEnd BETWEEN '1970-01-01' AND '3001-01-18 19:14:07')"),
                Tuple.Create("policy_settings", "DateAccessedStart", "(DateAccessedStart IS NULL) OR (DateAccessedStart BETWEEN '1970-01-01' AND '3001-01-18 19:14:07')"),
                Tuple.Create("policy_settings", "DateAccessedEnd", "(DateAccessedEnd IS NULL) OR (DateAccessedEnd BETWEEN '1970-01-01' AND '3001-01-18 19:14:07')"),
                Tuple.Create("policy_settings", "ExcludeAttributes", "(ExcludeAttributes IS NULL) OR (ExcludeAttributes BETWEEN 1 AND 7)"),
                Tuple.Create("policy_settings", "EncryptionType", "(EncryptionType IS NULL) OR (EncryptionType BETWEEN 0 AND 11)"),
                Tuple.Create("policy_settings", "VirusAction", "((VirusAction = 0) OR (VirusAction = 1))"),
                Tuple.Create("policy_settings", "DRImageType", "(DRImageType IS NULL) OR (DRImageType BETWEEN 0 AND 4)"),
                Tuple.Create("policy_settings", "BackupVerify", "(BackupVerify BETWEEN 0 AND 2)"),
                Tuple.Create("policy_settings", "BackupWriteMode", "((BackupWriteMode = 0) OR (BackupWriteMode = 1))"),
                Tuple.Create("policy_settings", "BackupType", "(BackupType BETWEEN 0 AND 3)"),
                Tuple.Create("policy_settings", "AfterBackupAction", "(AfterBackupAction BETWEEN 0 AND 2)"),
                Tuple.Create("policy_settings", "LogWriteOption", "(LogWriteOption BETWEEN 0 AND 3)"),
                Tuple.Create("policy_settings", "LogNotifyOption", "(LogNotifyOption BETWEEN 0 AND 3)"),
                Tuple.Create("policy_settings", "EmailSMTPPort", "(EmailSMTPPort IS NULL) OR (EmailSMTPPort BETWEEN 1 AND 65535)"),
                Tuple.Create("policy_settings", "EmailRetries", "(EmailRetries IS NULL) OR (EmailRetries BETWEEN 0 AND 5)"),
                Tuple.Create("policy_settings", "EmailTimeout", "(EmailTimeout IS NULL) OR (EmailTimeout BETWEEN 1 AND 30)"),
                Tuple.Create("policy_settings", "RetentionType", "(RetentionType IS NULL) OR (RetentionType BETWEEN 0 AND 2)"),
                Tuple.Create("policy_settings", "RetentionPeriod", "(RetentionPeriod IS NULL) OR (RetentionPeriod BETWEEN 1 AND 99)"),
                Tuple.Create("policy_selections", "SelectionType", "((SelectionType = '+') OR (SelectionType = '-'))"),
            };

            // The empty prefix makes the third pass target the base table itself. A rule listed
            // for policy_schedule therefore lands on agent_policy_schedule, group_policy_schedule
            // and policy_schedule. All three tables must have the referenced columns, or the first
            // table without them aborts the method.
            var prefixes = new[]
            {
                "agent_",
                "group_",
                string.Empty,
            };

            // The outer loop goes over rules and the inner loop over prefixes, so constraints are
            // created rule by rule across the three tables. IntervalDays follows the same pattern
            // as the interval pair: ScheduleType 4 allows 1 to 999, ScheduleType 6 allows 1 to 31,
            // and every other type needs the column NULL.
            foreach (var createCheckConstraintCommand in createCheckConstraintCommands) {
                var tableName = createCheckConstraintCommand.Item1;
                var columnName = createCheckConstraintCommand.Item2;
                var constraint = createCheckConstraintCommand.Item3;

                foreach (var prefix in prefixes) {
                    // The constraint name uses the prefixed table name, such as
                    // CHK_group_policy_settings_BackupType, so the three copies of a rule get
                    // distinct names.
                    ExecuteCheckConstraint(context, prefix + tableName, columnName, constraint);
                }
            }

            // Rules that apply to one table only. They are kept in a List because the
            // character-set rules are appended below. The UsedSpaceInBytes conditions interpolate
            // decimal.MaxValue, whose full digit string becomes the upper bound, with -1 as the
            // lowest allowed value. TimeoutInTicks allows either -10000, which equals
            // Timeout.InfiniteTimeSpan, or 1 to 863,990,000,000 ticks, which is 86,399 seconds,
            // one second short of a day.
            var manualCheckConstraintCommands = new List<Tuple<string, string, string>>() {
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "UsedSpaceInBytes", $"({"UsedSpaceInBytes"} IS NULL) OR ({"UsedSpaceInBytes"} BETWEEN -1 AND {decimal.MaxValue})"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "BackupClientLicenseQuotaInGigabytes", "(BackupClientLicenseQuotaInGigabytes IS NULL) OR (BackupClientLicenseQuotaInGigabytes >=-1 AND BackupClientLicenseQuotaInGigabytes <=2147483647)"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "UsedSpaceInBytesLastCalculation", @"((UsedSpaceInBytesLastCalculationStarted IS NULL) AND (UsedSpaceInBytesLastCalculationCompleted IS NULL))
                    OR ((UsedSpaceInBytesLastCalculationStarted IS NOT NULL) AND (UsedSpaceInBytesLastCalculationCompleted IS NOT NULL)
                        AND (UsedSpaceInBytesLastCalculationStarted <= UsedSpaceInBytesLastCalculationCompleted))"),
                Tuple.Create("amazon_s3_compatible_storage_servers", "TimeoutInTicks", "(TimeoutInTicks = -10000) OR (TimeoutInTicks BETWEEN 1 AND 863990000000)"),
                Tuple.Create("amazon_s3_compatible_storage_servers", "UsedSpaceInBytes", $"({"UsedSpaceInBytes"} IS NULL) OR ({"UsedSpaceInBytes"} BETWEEN -1 AND {decimal.MaxValue})"),
                Tuple.Create("amazon_s3_compatible_storage_servers", "UsedSpaceInBytesLastCalculation", @"((UsedSpaceInBytesLastCalculationStarted IS NULL) AND (UsedSpaceInBytesLastCalculationCompleted IS NULL))
                        OR ((UsedSpaceInBytesLastCalculationStarted IS NOT NULL) AND (UsedSpaceInBytesLastCalculationCompleted IS NOT NULL)
                            AND (UsedSpaceInBytesLastCalculationStarted <= UsedSpaceInBytesLastCalculationCompleted))"),
                Tuple.Create("application_settings", "PeriodicallyRecalculateUsedSpaceIntervalInTicks", @"(SettingName != 'PeriodicallyRecalculateUsedSpaceIntervalInTicks') OR ((SettingName = 'PeriodicallyRecalculateUsedSpaceIntervalInTicks') AND ((SettingValue = '-10000') OR (CAST(SettingValue AS BIGINT) BETWEEN 600000000 AND 86399400000000)))"),
                Tuple.Create("application_settings", "UserRegistrationDefaultStorageServerType", @"((SettingName != 'UserRegistrationDefaultStorageServerType') OR ((SettingName = 'UserRegistrationDefaultStorageServerType') AND (SettingValue = 'ObnoLor Storage Server' OR SettingValue  = 'Amazon S3 Compatible Storage Server')))"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "QuotaInGigabytes", "(QuotaInGigabytes BETWEEN 0 AND 2147483647) OR (QuotaInGigabytes IS NULL)"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "BackupClientLicenseKey_QuotaInGigabytes", "((BackupClientLicenseKey IS NOT NULL) AND (QuotaInGigabytes IS NULL)) OR ((BackupClientLicenseKey IS NULL) AND (QuotaInGigabytes IS NOT NULL)) OR ((BackupClientLicenseKey IS NULL) AND (QuotaInGigabytes IS NULL))"),
                Tuple.Create("agent_amazon_s3_compatible_devices", "QuotaInGigabytes", "(QuotaInGigabytes BETWEEN 0 AND 2147483647) OR (QuotaInGigabytes IS NULL)"),
                Tuple.Create("agent_amazon_s3_compatible_devices", "AmazonS3CompatibleCloudStorageAccountId_QuotaInGigabytes", "(AmazonS3CompatibleCloudStorageAccountId IS NULL) OR ((AmazonS3CompatibleCloudStorageAccountId IS NOT NULL) AND (QuotaInGigabytes IS NULL))"),
                Tuple.Create("agent_amazon_s3_compatible_devices", "AmazonS3CompatibleCloudStorageAccountId_Managed", "(AmazonS3CompatibleCloudStorageAccountId IS NULL) OR ((AmazonS3CompatibleCloudStorageAccountId IS NOT NULL) AND (Managed=1))"),
                Tuple.Create("cloud_storage_accounts", "AccountStatus", "(AccountStatus IS NULL) OR ((AccountStatus>=0) AND (AccountStatus<=3))"),
                Tuple.Create("cloud_storage_accounts", "MaximumNumberOfComputers", "(MaximumNumberOfComputers IS NULL) OR ((MaximumNumberOfComputers>=0) AND (MaximumNumberOfComputers<=5000))"),
                Tuple.Create("cloud_storage_accounts", "LicenseStatus", "(LicenseStatus IS NULL) OR ((LicenseStatus>=0) AND (LicenseStatus<=1))"),
                Tuple.Create("cloud_storage_accounts", "CpuUtilizationPercent", "(CpuUtilizationPercent IS NULL) OR ((CpuUtilizationPercent>=0) AND (CpuUtilizationPercent<=100))"),
                Tuple.Create("cloud_storage_accounts", "NearQuotaAction", "(NearQuotaAction IS NULL) OR ((NearQuotaAction>=0) AND (NearQuotaAction<=3))"),
                Tuple.Create("cloud_storage_accounts", "AtQuotaAction", "(AtQuotaAction IS NULL) OR ((AtQuotaAction>=0) AND (AtQuotaAction<=3))"),
                Tuple.Create("cloud_storage_accounts", "OverQuotaAction", "(OverQuotaAction IS NULL) OR ((OverQuotaAction>=0) AND (OverQuotaAction<=3))"),
                Tuple.Create("cloud_storage_accounts", "NearQuotaPercent", "(NearQuotaPercent IS NULL) OR ((NearQuotaPercent>=1) AND (NearQuotaPercent<=99))"),
                Tuple.Create("cloud_storage_accounts", "OverQuotaPercent", "(OverQuotaPercent IS NULL) OR ((OverQuotaPercent>=101) AND (OverQuotaPercent<=1000))"),
                Tuple.Create("cloud_storage_accounts", "QuotaSetting", "(QuotaSetting IS NULL) OR ((QuotaSetting>=0) AND (QuotaSetting<=2))"),
                Tuple.Create("cloud_storage_accounts", "QuotaStatus", "(QuotaStatus IS NULL) OR ((QuotaStatus>=0) AND (QuotaStatus<=4))"),
                Tuple.Create("cloud_storage_accounts", "RestoreWindowType", "(RestoreWindowType IS NULL) OR ((RestoreWindowType>=0) AND (RestoreWindowType<=3))"),
                Tuple.Create("cloud_storage_accounts", "RestoreWindowLength", "(RestoreWindowLength IS NULL) OR ((RestoreWindowLength>=1) AND (RestoreWindowLength<=2000))"),
                Tuple.Create("storage_server", "AccountStatus", "(AccountStatus>=0) AND (AccountStatus<=3)"),
                Tuple.Create("storage_server", "NumberOfComputers", "(NumberOfComputers>=0) AND (NumberOfComputers<=5000)"),
                Tuple.Create("storage_server", "LicenseStatus", "(LicenseStatus>=0) AND (LicenseStatus<=1)"),
                Tuple.Create("storage_server", "NearQuotaAction", "(NearQuotaAction>=0) AND (NearQuotaAction<=3)"),
                Tuple.Create("storage_server", "AtQuotaAction", "(AtQuotaAction>=0) AND (AtQuotaAction<=3)"),
                Tuple.Create("storage_server", "OverQuotaAction", "(OverQuotaAction>=0) AND (OverQuotaAction<=3)"),
                Tuple.Create("storage_server", "NearQuotaPercent", "(NearQuotaPercent>=1) AND (NearQuotaPercent<=99)"),
                Tuple.Create("storage_server", "OverQuotaPercent", "(OverQuotaPercent>=101) AND (OverQuotaPercent<=1000)"),
                Tuple.Create("storage_server", "QuotaSetting", "(QuotaSetting>=0) AND (QuotaSetting<=2)"),
                Tuple.Create("storage_server", "PreviousRestoreWindowType", "(PreviousRestoreWindowType>=0) AND (PreviousRestoreWindowType<=3)"),
                Tuple.Create("storage_server", "PreviousRestoreWindowLength", "(PreviousRestoreWindowLength>=1) AND (PreviousRestoreWindowLength<=2000)"),
                Tuple.Create("agents", "OperatingSystemProductType", "(OperatingSystemProductType IS NULL) OR (OperatingSystemProductType BETWEEN 1 AND 3)"),
                Tuple.Create("view_states", "Page", "(Page = 'AgentsAndGroups')"),
                Tuple.Create("view_states", "Component", "(Component = 'TreeList')"),
                Tuple.Create("group_backup_client_setup_installers_caches", "ManagementServerPort", "(ManagementServerPort BETWEEN 1 AND 65535)"),
                Tuple.Create("agent_local_devices", "Password", "(Password IS NULL OR (LEN(Password) >= 24 AND LEN(Password) <= 1408))"),
                Tuple.Create("agent_local_devices", "EncryptionKey", "(EncryptionKey IS NULL OR (LEN(EncryptionKey) >= 24 AND LEN(EncryptionKey) <= 88))"),
            };

            // Four columns limited to a fixed character set. Each one gets its rule appended to
            // the list so it runs in the same final loop.
            var caseSensitiveMasks = new[] {
                Tuple.Create("agent_amazon_s3_compatible_devices", "UserName"),
                Tuple.Create("agent_amazon_s3_compatible_devices", "BackupDirectory"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "UserName"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "BackupDirectory"),
            };

            foreach (var item in caseSensitiveMasks) {
                var tableName = item.Item1;
                var columnName = item.Item2;
                // The LIKE pattern matches any value containing a character other than digits,
                // letters and ! - _ . * ' ( ), and for such a value the CASE yields 0 and the
                // check fails. In SQL, \- becomes a literal hyphen through the ESCAPE clause, and
                // the doubled quote is one apostrophe. Example: my-backup_01 passes, while my
                // backup fails on the space. NULL makes the LIKE unknown, so the CASE falls
                // through to 1 and NULL passes.
                manualCheckConstraintCommands.Add(Tuple.Create(tableName, columnName, $"case when {columnName} like '%[^0-9a-zA-Z!\\-_.*''()]%' ESCAPE '\\' then 0 else 1 end = 1"));
            }

            // Runs each single-table rule once, with no prefix. Among these rules: the
            // LastCalculation pair requires the Started and Completed timestamps to be both NULL,
            // or both set with Started not after Completed. An S3-compatible account may not have
            // both a BackupClientLicenseKey and a QuotaInGigabytes. The recalculation interval
            // setting must be -10000, or between 600,000,000 ticks (one minute) and
            // 86,399,400,000,000 ticks (99 days, 23 hours and 59 minutes).
            foreach (var createCheckConstraintCommand in manualCheckConstraintCommands) {
                var tableName = createCheckConstraintCommand.Item1;
                var columnName = createCheckConstraintCommand.Item2;
                var constraint = createCheckConstraintCommand.Item3;

                ExecuteCheckConstraint(context, tableName, columnName, constraint);
            }
        }

        /// <summary>
        /// Used by both passes. It names the constraint CHK_&lt;table&gt;_&lt;column&gt;, so each
        /// table and column pair may appear in only one rule. Example: policy_selections with
        /// SelectionType gives ALTER TABLE [policy_selections] WITH CHECK ADD CONSTRAINT
        /// [CHK_policy_selections_SelectionType] CHECK (((SelectionType = '+') OR (SelectionType =
        /// '-'))).
        /// </summary>
        static void ExecuteCheckConstraint(ManagementServerDatabase context, string tableName, string columnName, string constraint)
        {
            // WITH CHECK makes SQL Server test the rows already in the table, so the statement
            // fails if any existing row breaks the condition.
            var command = $"ALTER TABLE [{tableName}] WITH CHECK ADD CONSTRAINT [CHK_{tableName}_{columnName}] CHECK ({constraint})";
            context.Database.ExecuteSqlCommand(command);
        }

        /// <summary>
        /// Creates filtered unique indexes, with one branch per engine. Each license-key or token
        /// index allows any number of NULL rows but keeps non-NULL values unique, and the roles
        /// index allows at most one row with Default equal to 1. The SQLite index names carry a
        /// table prefix that the SQL Server names lack, so anything that refers to an index by name
        /// must use the set for its engine.
        /// </summary>
        static void CreateIndexes(ManagementServerDatabase context)
        {
            // Each SQLite index is dropped if present before it is created, so this branch can run
            // again without a duplicate-name error.
            if (context.Database.Connection is SQLiteConnection) {
                // We use the SQLite specific keywords IF EXISTS and WHERE because:
                // - the table under a DROP is already removed in order to have a full clean slate since
                //   the user has already confirmed this option from the CMon installer.
                // - documentation for IF EXISTS: https://www.sqlite.org/lang_droptable.html
                // - documentation for the WHERE keyword in SQLite partial indexes: https://www.sqlite.org/partialindex.html
                // - "Partial indexes are often described as filtered indexes in other systems, but the SQLite developers
                //   prefer the use of the term "partial" since that matches the terminology used in the original Postgres
                //   implementation of this very useful feature."

                context.Database.ExecuteSqlCommand($@"DROP INDEX IF EXISTS [cloud_storage_accounts_UK_cloud_storage_accounts_LicenseKey];");
                // Example: two accounts with a NULL BackupClientLicenseKey are both accepted, but
                // a second account with the same non-NULL key is rejected.
                context.Database.ExecuteSqlCommand($@"CREATE UNIQUE INDEX
                        [cloud_storage_accounts_UK_cloud_storage_accounts_LicenseKey]
                        ON [cloud_storage_accounts]
                            ([BackupClientLicenseKey] ASC)
                        WHERE ([BackupClientLicenseKey] IS NOT NULL);");

                // Same filtered pattern for users: any number of users may have no
                // SetPasswordToken, but no two can hold the same token.
                context.Database.ExecuteSqlCommand($@"DROP INDEX IF EXISTS [users_UK_users_SetPasswordToken];");
                context.Database.ExecuteSqlCommand($@"CREATE UNIQUE INDEX
                        [users_UK_users_SetPasswordToken]
                        ON [users]
                            ([SetPasswordToken] ASC)
                        WHERE ([SetPasswordToken] IS NOT NULL);");

                context.Database.ExecuteSqlCommand($@"DROP INDEX IF EXISTS [roles_UK_roles_Default];");
                // Any number of roles may have Default 0, but only one can be the default.
                // InsertDefaultData marks the seeded User role as that one.
                context.Database.ExecuteSqlCommand($@"CREATE UNIQUE INDEX
                        [roles_UK_roles_Default]
                        ON [roles]
                            ([Default] ASC)
                        WHERE ([Default] = 1);");

                // The S3-compatible accounts get their own license-key index, separate from the
                // one on cloud_storage_accounts, so the same key can appear once in each table.
                context.Database.ExecuteSqlCommand($@"DROP INDEX IF EXISTS [amazon_s3_compatible_cloud_storage_accounts_UK_amazon_s3_compatible_cloud_storage_account_LicenseKey];");
                context.Database.ExecuteSqlCommand($@"CREATE UNIQUE INDEX
                        [amazon_s3_compatible_cloud_storage_accounts_UK_amazon_s3_compatible_cloud_storage_account_LicenseKey]
                        ON [amazon_s3_compatible_cloud_storage_accounts]
                            ([BackupClientLicenseKey] ASC)
                        WHERE ([BackupClientLicenseKey] IS NOT NULL);");

                // Returns so that the SQL Server statements below, which use sys.indexes and
                // NONCLUSTERED, never run against SQLite.
                return;
            }

            // SQL Server branch: the drop runs only when the sys.indexes lookup returns a row for
            // that table and name, and the index is created afterwards.
            context.Database.ExecuteSqlCommand($@"IF EXISTS(SELECT * FROM sys.indexes WHERE object_id = object_id(N'[dbo].[cloud_storage_accounts]') AND NAME ='[UK_cloud_storage_accounts_LicenseKey]')
                     DROP INDEX [UK_cloud_storage_accounts_LicenseKey] ON [dbo].[cloud_storage_accounts];");

            context.Database.ExecuteSqlCommand($@"CREATE UNIQUE NONCLUSTERED INDEX
                        [UK_cloud_storage_accounts_LicenseKey]
                        ON [dbo].[cloud_storage_accounts]
                            ([BackupClientLicenseKey] ASC)
                        WHERE ([BackupClientLicenseKey] IS NOT NULL);");

            context.Database.ExecuteSqlCommand($@"IF EXISTS(SELECT * FROM sys.indexes WHERE object_id = object_id(N'[dbo].[users]') AND NAME ='[UK_users_SetPasswordToken]')
                     DROP INDEX [UK_users_SetPasswordToken] ON [dbo].[users];");

            context.Database.ExecuteSqlCommand($@"CREATE UNIQUE NONCLUSTERED INDEX
                        [UK_users_SetPasswordToken]
                        ON [dbo].[users]
                            ([SetPasswordToken] ASC)
                        WHERE ([SetPasswordToken] IS NOT NULL);");

            // Unlike the other three indexes, this one has no drop before it, so it fails if an
            // index with that name already exists on roles.
            context.Database.ExecuteSqlCommand($@"CREATE UNIQUE NONCLUSTERED INDEX
                        [UK_roles_Default]
                        ON [dbo].[roles]([Default])
                        WHERE [Default] = 1;");

            // Same drop-then-create sequence for the S3-compatible accounts' license-key index.
            context.Database.ExecuteSqlCommand($@"IF EXISTS(SELECT * FROM sys.indexes WHERE object_id = object_id(N'[dbo].[amazon_s3_compatible_cloud_storage_accounts]') AND NAME ='[UK_amazon_s3_compatible_cloud_storage_accounts_LicenseKey]')
                     DROP INDEX [UK_amazon_s3_compatible_cloud_storage_accounts_LicenseKey] ON [dbo].[amazon_s3_compatible_cloud_storage_accounts];");

            context.Database.ExecuteSqlCommand($@"CREATE UNIQUE NONCLUSTERED INDEX
                        [UK_amazon_s3_compatible_cloud_storage_accounts_LicenseKey]
                        ON [dbo].[amazon_s3_compatible_cloud_storage_accounts]
                            ([BackupClientLicenseKey] ASC)
                        WHERE ([BackupClientLicenseKey] IS NOT NULL);");
        }

        /// <summary>
        /// Adds a SQL Server trigger that fires after every insert into storage_server. When the
        /// table then holds more than one row, it raises a severity-16 error and rolls the insert
        /// back, which keeps the table to at most one row. This matches the Single() call in
        /// InsertDefaultData, since Single throws when more than one row exists.
        /// </summary>
        void CreateTriggers(ManagementServerDatabase context)
        {
            // The count is taken with the new rows already in place, so the first insert sees 1
            // and passes, and a second sees 2 and is undone. A multi-row insert into an empty
            // table also fails. ROLLBACK inside a trigger undoes the whole enclosing transaction,
            // not only the inserted row. SET NOCOUNT ON suppresses the trigger's row-count
            // messages.
            context.Database.ExecuteSqlCommand(@"CREATE TRIGGER StorageServerInsertTrigger ON storage_server FOR INSERT
                    AS
                    SET NOCOUNT ON
                    IF (SELECT COUNT(*) FROM storage_server) > 1
                    BEGIN
                        RAISERROR('Only one storage server is supported.', 16, -1)
                        ROLLBACK
                        RETURN
                    END");
        }

        /// <summary>
        /// Seeds a new database through the context in three saves. The first save commits the
        /// Pending group so that its database-assigned GroupId can go into the Default Group
        /// setting. The second commits the pending settings, log types and the User and
        /// Administrator roles, so the admin user can take administratorRole.RoleId. The last save
        /// commits everything else. If a later save fails, the rows from earlier saves stay.
        /// </summary>
        void InsertDefaultData(ManagementServerDatabase context)
        {
            // Add a group named Pending
            var pendingGroup = new group
            {
                GroupName = "Pending",
                Description = "Machines not assigned to groups",
            };
            context.groups.Add(pendingGroup);
            // Without this save, pendingGroup.GroupId would still be unset when the Default Group
            // setting text is built below.
            context.SaveChanges();

            role administratorRole = null;
            user administrator = null;

            // Yields an empty string when storage_servers has no rows; otherwise it yields the
            // only row's id as text. Single() throws if more than one row exists. The result is
            // also stored in the static property, so later readers of
            // UserRegistrationDefaultStorageServerId see it.
            UserRegistrationDefaultStorageServerId = context.storage_servers.Any() ? context.storage_servers.Single().StorageServerId.ToString() : string.Empty;

            // Add default application settings.
            var applicationSettings = new Dictionary<string, string>();
            // Dictionary.Add throws on a repeated key, so each setting name may appear only once
            // below. Every value is a string: numbers and booleans are stored as their text.
            applicationSettings.Add("Default Group", pendingGroup.GroupId.ToString());
            applicationSettings.Add("EnableDeleteAgentExcessLogs", "true");
            applicationSettings.Add("EnableDeleteOldLogs", "true");
            applicationSettings.Add("MaximumLogNumberPerAgent", "100");
            applicationSettings.Add("MaximumLogAgeInDays", "60");
            applicationSettings.Add("EnableAutoRefresh", "true");
            applicationSettings.Add("AutoRefreshIntervalMinutes", "5");
            applicationSettings.Add("AgentConnectionStatusCheckTimeIntervalMinutes", "15");
            applicationSettings.Add("AgentConnectionTimeoutMinutes", "30");
            applicationSettings.Add("EmailServerTypeName", "ObnoLor");
            applicationSettings.Add("EmailSenderName", "ObnoLor Alerts");
            applicationSettings.Add("EmailSenderAddress", "noreply@vendor.example");
            applicationSettings.Add("EmailServerAddress", string.Empty);
            applicationSettings.Add("EmailServerPort", "25");
            applicationSettings.Add("EmailServerUseSsl", "true");
            applicationSettings.Add("EmailServerRequiresAuthentication", "false");
            applicationSettings.Add("EmailServerUserName", string.Empty);
            applicationSettings.Add("EmailServerPassword", string.Empty);
            applicationSettings.Add("EmailServerRetryCount", "5");
            applicationSettings.Add("EmailServerTimeoutIntervalInSeconds", "30");
            applicationSettings.Add("HubConnectionUrl", "http://localhost/ManagementServer.Web/signalr");
            applicationSettings.Add("IgnoreSSLCertificateErrors", "false");
            applicationSettings.Add("AllowUserRegistration", "true");
            applicationSettings.Add("EnableDetailedErrors", "false");
            applicationSettings.Add("UserRegistrationNotificationSenderEmailAddress", "noreply@vendor.example");
            applicationSettings.Add("UserRegistrationNotificationSenderName", "AlsaNix ObnoLor CMon");
            applicationSettings.Add("UserRegistrationNotificationSubject", DefaultUserRegistrationNotificationSubject);
            applicationSettings.Add("UserRegistrationNotificationBody", DefaultUserRegistrationNotificationBody);
            applicationSettings.Add("AutomaticallyCheckForUpdates", DefaultAutomaticallyCheckForUpdates);
            applicationSettings.Add("LastCheckedForUpdate", string.Empty);
            applicationSettings.Add("ProductUpdateReleaseChannels", DefaultProductUpdateReleaseChannels);
            applicationSettings.Add("ApplicationUpdateServerUrl", DefaultApplicationUpdateServerUrl);
            applicationSettings.Add("ProductUpdateCompanyName", string.Empty);
            applicationSettings.Add("ProductUpdateName", string.Empty);
            applicationSettings.Add("ProductUpdateVersion", string.Empty);
            applicationSettings.Add("ProductUpdateReleasedDate", string.Empty);
            applicationSettings.Add("ProductUpdateDownloadUrl", string.Empty);
            applicationSettings.Add("ProductUpdateInformationUrl", string.Empty);
            applicationSettings.Add("ProductUpdateRemindMeAfter", string.Empty);
            applicationSettings.Add("ProductUpdateSkipVersion", string.Empty);
            // Once the application_settings check from CreateCheckConstraints exists, this value
            // must be one of the two server types that check accepts.
            applicationSettings.Add("UserRegistrationDefaultStorageServerType", UserRegistrationDefaultStorageServerType);
            applicationSettings.Add("UserRegistrationDefaultStorageServerId", UserRegistrationDefaultStorageServerId);
            // Timeout.InfiniteTimeSpan is minus one millisecond, so this stores -10000, the one
            // value outside the tick range that the matching check constraint accepts.
            applicationSettings.Add("PeriodicallyRecalculateUsedSpaceIntervalInTicks", Timeout.InfiniteTimeSpan.Ticks.ToString());
            applicationSettings.Add("ManagementServerUrl", "net.tcp://localhost:4502");

            // Adds one application_settings row per dictionary entry. Nothing is written until the
            // next SaveChanges.
            foreach (var key in applicationSettings.Keys) {
                context.application_settings.Add(new application_settings { SettingName = key, SettingValue = applicationSettings[key] });
            }

            // Add JobLog types
            var jobLogTypes = new Dictionary<int, string>();
            // The ids 0, 1 and 2 are set explicitly as JobTypeId, paired with the names given.
            jobLogTypes.Add(0, "PlainText");
            jobLogTypes.Add(1, "Summary");
            jobLogTypes.Add(2, "Details");

            foreach (var jobLogType in jobLogTypes.Keys) {
                context.job_log_types.Add(new job_log_types { JobTypeId = jobLogType, JobTypeName = jobLogTypes[jobLogType] });
            }

            // Add a default User role for registration
            context.roles.Add(new role
            {
                RoleName = "User",
                Default = true,
                Description = "The default user role",
                CreationDate = DateTime.UtcNow,
                LastModified = DateTime.UtcNow,
                ViewAgentsAndGroups = false,
                ViewUsers = false,
                ViewRoles = false,
                ViewAlerts = false,
                ViewReports = false,
                ViewDashboard = false,
                ViewBackupJobs = false,
                ViewJobHistory = false,
                ViewBackupLogs = false,
                ViewSettings = false,
                ViewCloudStorageAccounts = true,
                ViewStorageServerGroups = false,
                ViewStorageServers = false,
                ViewStorageServerDetails = false,
                EditGroups = false,
                EditUsers = false,
                EditRoles = false,
                EditAlerts = false,
                EditReports = false,
                EditAgents = false,
                EditDashboard = false,
                EditBackupJobs = false,
                EditSettings = false,
                EditCloudStorageAccounts = true,
                EditStorageServers = false,
                EditStorageServerGroups = false,
                StartBackupJobs = false,
                CreateRestoreJobs = false,
                StopJobs = false,
                AccessAllGroups = false,
                AccessAllStorageServerGroups = false,
                AccessAllStorageServers = false,
                ResetUserPasswords = false,
            });

            // Add a default Administrator role
            administratorRole = new role
            {
                RoleName = "Administrator",
                Description = "Administrator",
                CreationDate = DateTime.UtcNow,
                LastModified = DateTime.UtcNow,
                ViewAgentsAndGroups = true,
                ViewUsers = true,
                ViewRoles = true,
                ViewAlerts = true,
                ViewReports = true,
                ViewDashboard = true,
                ViewBackupJobs = true,
                ViewJobHistory = true,
                ViewBackupLogs = true,
                ViewSettings = true,
                ViewCloudStorageAccounts = true,
                ViewStorageServerGroups = true,
                ViewStorageServers = true,
                ViewStorageServerDetails = true,
                EditGroups = true,
                EditUsers = true,
                EditRoles = true,
                EditAlerts = true,
                EditReports = true,
                EditAgents = true,
                EditDashboard = true,
                EditBackupJobs = true,
                EditSettings = true,
                EditCloudStorageAccounts = true,
                EditStorageServerGroups = true,
                EditStorageServers = true,
                StartBackupJobs = true,
                CreateRestoreJobs = true,
                StopJobs = true,
                AccessAllGroups = true,
                AccessAllStorageServerGroups = true,
                AccessAllStorageServers = true,
                ResetUserPasswords = true,
            };
            
            // The Administrator role is kept in a variable because the admin user needs its RoleId
            // after the save below. The User role added just before is the only seeded role with
            // Default set to true, so it is the single row the roles Default index allows.
            context.roles.Add(administratorRole);
            // Commits the pending settings, job log types and both roles. After this save,
            // administratorRole.RoleId holds the value the database assigned.
            context.SaveChanges();
 
            // pre-defined roles for easy configuration
            context.roles.Add(new role
            {
                RoleName = "Backup Operator",
                Description = "Creates/Schedules/Performs backup and restore operations",
                CreationDate = DateTime.UtcNow,
                LastModified = DateTime.UtcNow,
                ViewAgentsAndGroups = true,
                ViewUsers = false,
                ViewRoles = false,
                ViewAlerts = true,
                ViewReports = true,
                ViewDashboard = true,
                ViewBackupJobs = true,
                ViewJobHistory = true,
                ViewBackupLogs = true,
                ViewSettings = false,
                ViewCloudStorageAccounts = false,
                ViewStorageServerGroups = false,
                ViewStorageServers = false,
                ViewStorageServerDetails = false,
                EditGroups = true,
                EditUsers = false,
                EditRoles = false,
                EditAlerts = false,
                EditReports = false,
                EditAgents = true,
                EditDashboard = true,
                EditBackupJobs = true,
                EditSettings = false,
                EditCloudStorageAccounts = false,
                EditStorageServerGroups = false,
                EditStorageServers = false,
                StartBackupJobs = true,
                CreateRestoreJobs = true,
                StopJobs = true,
                AccessAllGroups = false,
                AccessAllStorageServerGroups = false,
                AccessAllStorageServers = false,
                ResetUserPasswords = false,
            });

            // Backup Support differs from Backup Operator only in having EditGroups and EditAgents
            // false. It can still edit dashboards and backup jobs, and start, restore and stop
            // jobs.
            context.roles.Add(new role
            {
                RoleName = "Backup Support",
                Description = "Assists with backup and restore operations",
                CreationDate = DateTime.UtcNow,
                LastModified = DateTime.UtcNow,
                ViewAgentsAndGroups = true,
                ViewUsers = false,
                ViewRoles = false,
                ViewAlerts = true,
                ViewReports = true,
                ViewDashboard = true,
                ViewBackupJobs = true,
                ViewJobHistory = true,
                ViewBackupLogs = true,
                ViewSettings = false,
                ViewCloudStorageAccounts = false,
                ViewStorageServerGroups = false,
                ViewStorageServers = false,
                ViewStorageServerDetails = false,
                EditGroups = false,
                EditUsers = false,
                EditRoles = false,
                EditAlerts = false,
                EditReports = false,
                EditAgents = false,
                EditDashboard = true,
                EditBackupJobs = true,
                EditSettings = false,
                EditCloudStorageAccounts = false,
                EditStorageServerGroups = false,
                EditStorageServers = false,
                StartBackupJobs = true,
                CreateRestoreJobs = true,
                StopJobs = true,
                AccessAllGroups = false,
                AccessAllStorageServerGroups = false,
                AccessAllStorageServers = false,
                ResetUserPasswords = false,
            });

            // Backup Auditor has the same view rights as the other two presets, but every edit and
            // job-control flag is false.
            context.roles.Add(new role
            {
                RoleName = "Backup Auditor",
                Description = "Monitors backup and restore operation status",
                CreationDate = DateTime.UtcNow,
                LastModified = DateTime.UtcNow,
                ViewAgentsAndGroups = true,
                ViewUsers = false,
                ViewRoles = false,
                ViewAlerts = true,
                ViewReports = true,
                ViewDashboard = true,
                ViewBackupJobs = true,
                ViewJobHistory = true,
                ViewBackupLogs = true,
                ViewSettings = false,
                ViewCloudStorageAccounts = false,
                ViewStorageServerGroups = false,
                ViewStorageServers = false,
                ViewStorageServerDetails = false,
                EditGroups = false,
                EditUsers = false,
                EditRoles = false,
                EditAlerts = false,
                EditReports = false,
                EditAgents = false,
                EditDashboard = false,
                EditBackupJobs = false,
                EditSettings = false,
                EditCloudStorageAccounts = false,
                EditStorageServerGroups = false,
                EditStorageServers = false,
                StartBackupJobs = false,
                CreateRestoreJobs = false,
                StopJobs = false,
                AccessAllGroups = false,
                AccessAllStorageServerGroups = false,
                AccessAllStorageServers = false,
                ResetUserPasswords = false,
            });
            
            // Add the default Administrator user. The guid should only be initialized upon creation.
            administrator = new user
            {
                UserName = "admin",
                UserPassword = "LDZdr/5RvbTUf51Y7GWjd8Al48c0/ztmZ6Pi2q5SWexBYH5I1TLjUBQCls5C34dXxB3lWuXba2M7TUoDQIo0+n==",
                ApiKey = Guid.NewGuid(),
                EmailAddress = string.Empty,
                Description = "Built-in Administrator",
                RoleId = administratorRole.RoleId,
                Enabled = true,
                PasswordQuestion = $"Default password is 'admin'",
                PasswordAnswer = string.Empty,
                IsApproved = true,
                IsLockedOut = false,
                LastModified = DateTime.UtcNow,
                Comment = string.Empty,
                AlertRangeDays = 30,
                groups = new[] { pendingGroup },
            };

            // RoleId has a real value only because of the save after the Administrator role was
            // added. ApiKey gets a new Guid on every seeding. Setting groups links the user to the
            // Pending group, and that link is written together with the user at the final save.
            context.users.Add(administrator);

            // Add a custom selection
            var customSelection = new custom_selection { CustomSelectionName = "Documents", Description = "All Word, Excel, PowerPoint, Text and PDF Documents on the C drive", IncludeMask = "*.doc,*.docx,*.docm,*.dotx,*.dot,*.odt,*.rtf,*.xls,*.xlsx,*.xlsm,*.xlsb,*.xltx,*.xltm,*.xlt,*.ppt,*.pptx,*.pptm,*.pot,*.potm,*.pot,*.txt,*.pdf", ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.FileList };
            // Adding only the path row is enough, because Entity Framework also adds the
            // custom_selection it references, so each selection is inserted with its single path.
            // Reassigning customSelection afterwards does not change the path rows already added.
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = customSelection, SelectionType = "+", SelectionPath = @"C:\" });
            customSelection = new custom_selection { CustomSelectionName = "Music", Description = "All Music Files on the C drive", IncludeMask = "*.wav,*.ogg,*.mpc,*.flac,*.aiff,*.au,*.gsm,*.dct,*.vox,*.aac,*.mp4,*.m4a,*.mp3,*.m3u,*.wma,*.atrac,*.ra,*.ram,*.msv,*.dvf,*.iklax", ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.FileList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = customSelection, SelectionType = "+", SelectionPath = @"C:\" });
            customSelection = new custom_selection { CustomSelectionName = "Videos", Description = "All Video Files on the C drive", IncludeMask = "*.avi,*.asf,*.asx,*.mpg,*.mp4,*.mov,*.3gp,*.3g2,*.mkv,,*.rm,*.swf,*.vob,*.wmv", ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.FileList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = customSelection, SelectionType = "+", SelectionPath = @"C:\" });
            customSelection = new custom_selection { CustomSelectionName = "Photos", Description = "All Bitmap Images, Pictures, and Photo Files on the C drive", IncludeMask = "*.BIFF,*.BMP,*.CGM,*.DPOF,*.EPS,*.EXIF,*.GIF,*.IMG,*.JPEG,*.JPG,*.MNG,*.PCX,*.PIC*,*.PICT,*.PNG,*.PSD,*.PSP,*.RAW,*.TGA,*.TIF,*.TIFF,*.WMF", ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.FileList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = customSelection, SelectionType = "+", SelectionPath = @"C:\" });
            customSelection = new custom_selection { CustomSelectionName = "Email", Description = "All Outlook Email Files on the C drive", IncludeMask = "*.pst,*.dbx,*.wab", ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.FileList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = customSelection, SelectionType = "+", SelectionPath = @"C:\" });

            // The C: selection has empty include and exclude masks, unlike the extension-filtered
            // selections above that use the same root path.
            customSelection = new custom_selection { CustomSelectionName = "C:", Description = "All files on the C drive", IncludeMask = string.Empty, ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.FileList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = customSelection, SelectionType = "+", SelectionPath = @"C:\" });

            // The last three selections are of the ImageList type with empty masks. They differ
            // only in their path strings: *, 0 and 0.0.
            var allDisks = new custom_selection { CustomSelectionName = "All Disks", Description = "All disks", IncludeMask = string.Empty, ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.ImageList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = allDisks, SelectionType = "+", SelectionPath = "*" });

            var firstDisk = new custom_selection { CustomSelectionName = "First Disk", Description = "First disk", IncludeMask = string.Empty, ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.ImageList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = firstDisk, SelectionType = "+", SelectionPath = "0" });

            var firstPartitionOnFirstDisk = new custom_selection { CustomSelectionName = "First Partition On First Disk", Description = "First partition of the first disk", IncludeMask = string.Empty, ExcludeMask = string.Empty, CustomSelectionType = (byte)CustomSelectionTypes.ImageList };
            context.custom_selection_paths.Add(new custom_selection_paths { custom_selection = firstPartitionOnFirstDisk, SelectionType = "+", SelectionPath = "0.0" });

            // notification service lookups
            var states = new Dictionary<string, byte>();
            states.Add("Started", (byte)JobStatus.Started);
            states.Add("Successful", (byte)JobStatus.Completed);
            states.Add("Failed", (byte)JobStatus.Failed);
            states.Add("Stopped", (byte)JobStatus.Stopped);
            states.Add("Warning", (byte)JobStatus.CompletedWithWarning);

            // The stored values come from the JobStatus enum, so the table stays in step with
            // the enum's numeric values.
            foreach (var key in states.Keys) {
                context.job_status.Add(new job_status { Status = key, Value = states[key] });
            }

            // Only one action type is seeded.
            context.action_types.Add(new action_types { Name = "Send Email" });

            // The byte loop runs from 1 to 28 inclusive, giving 28 rows; day numbers 29 to 31 are
            // not seeded.
            for (byte day = 1; day <= 28; day++) {
                context.days_of_the_month.Add(new days_of_the_month { Day = day });
            }

            // Only Name is set on each row, and the days are added starting from Sunday.
            var days = new string[] { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };

            foreach (var day in days) {
                context.days_of_the_week.Add(new days_of_the_week { Name = day });
            }
   
            // Four interval names are seeded in the order given.
            var notificationIntervals = new string[] { "Immediate", "Daily", "Weekly", "Monthly" };

            foreach (var notificationInterval in notificationIntervals) {
                context.notification_interval_types.Add(new notification_interval_types { Name = notificationInterval });
            }

            // Two email server type names are seeded. The first matches the EmailServerTypeName
            // application setting seeded above.
            var emailServerTypes = new string[] { "ObnoLor", "Custom" };

            foreach (var emailServerType in emailServerTypes) {
                context.email_server_types.Add(new email_server_types { Name = emailServerType });
            }

            // As with job_status, Value copies the numbers of the BackupAgent.JobType enum, so
            // each stored name stays tied to that enum's numbering.
            var jobTypes = new Dictionary<string, byte>();
            jobTypes.Add("Backup", (byte)BackupAgent.JobType.Backup);
            jobTypes.Add("Restore", (byte)BackupAgent.JobType.Restore);
            jobTypes.Add("Copy", (byte)BackupAgent.JobType.Copy);
            jobTypes.Add("Import", (byte)BackupAgent.JobType.Import);
            jobTypes.Add("Image Backup", (byte)BackupAgent.JobType.ImageBackup);
            jobTypes.Add("Virtual Machine File Level Backup", (byte)BackupAgent.JobType.VirtualMachineFileLevelBackup);
            jobTypes.Add("Virtual Machine Replication Backup", (byte)BackupAgent.JobType.VirtualMachineReplicationBackup);
            jobTypes.Add("Virtual Machine File Level Restore", (byte)BackupAgent.JobType.VirtualMachineFileLevelRestore);

            // Adds one job_types row per dictionary entry. The names come from the dictionary
            // keys, so they must be distinct.
            foreach (var jobType in jobTypes.Keys) {
                context.job_types.Add(new job_types { Name = jobType, Value = jobTypes[jobType] });
            }
        
            // Add the database version
            context.versions.Add(new version() { VersionNumber = LatestDatabaseSchemaVersion.ToString() });
            
            // Commits all remaining pending entities in one call: the admin user and its group
            // link, the custom selections and paths, every lookup table and the version row. If it
            // fails, none of these are written, while the group and roles from the earlier saves
            // remain.
            context.SaveChanges();
        }

        /// <summary>
        /// On SQL Server, replaces each listed foreign key. It drops the constraint by its
        /// dbo-qualified name and recreates it with the same columns, the given ON DELETE action
        /// and ON UPDATE CASCADE. Each named constraint must already exist, or its DROP throws and
        /// the keys after it are left untouched. users to roles is the one NO ACTION entry, so
        /// deleting a role that still has users fails, while every other listed parent deletes its
        /// child rows.
        /// </summary>
        void UpdateForeignKeyConstraints(ManagementServerDatabase context)
        {
            // Returns at once on SQLite, so the keys there stay as the table scripts define them.
            if (context.Database.Connection is SQLiteConnection) {
                return;
            }

            // Each entry holds the origin table, the constraint name, the origin columns, the
            // referenced table, the referenced columns and the delete action. Composite keys list
            // their columns in the same order on both sides.
            var constraintQueries = new[]
            {
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "FK_dbo.amazon_s3_compatible_cloud_storage_accounts_dbo.users_UserId", new[] { "UserId" }, "users", new[] { "UserId" }, "CASCADE"),
                Tuple.Create("amazon_s3_compatible_cloud_storage_accounts", "FK_dbo.amazon_s3_compatible_cloud_storage_accounts_dbo.amazon_s3_compatible_storage_servers_AmazonS3CompatibleStorageServerId", new[] { "AmazonS3CompatibleStorageServerId" }, "amazon_s3_compatible_storage_servers", new[] { "AmazonS3CompatibleStorageServerId" }, "CASCADE"),
                Tuple.Create("agent_amazon_s3_compatible_devices", "FK_dbo.agent_amazon_s3_compatible_devices_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_amazons3_devices", "FK_dbo.agent_amazons3_devices_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_ftp_devices", "FK_dbo.agent_ftp_devices_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_local_devices", "FK_dbo.agent_local_devices_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_network_devices", "FK_dbo.agent_network_devices_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_notes", "FK_dbo.agent_notes_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_policies", "FK_dbo.agent_policies_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_policies", "FK_dbo.agent_policies_dbo.policy_PolicyId", new[] { "PolicyId" }, "policy", new[] { "PolicyId" }, "CASCADE"),
                Tuple.Create("agent_policy_custom_selection", "FK_dbo.agent_policy_custom_selection_dbo.agent_policies_AgentId_PolicyId", new[] { "AgentId", "PolicyId" }, "agent_policies", new[] { "AgentId", "PolicyId" }, "CASCADE"),
                Tuple.Create("agent_policy_custom_selection", "FK_dbo.agent_policy_custom_selection_dbo.custom_selection_CustomSelectionId", new[] { "CustomSelectionId" }, "custom_selection", new[] { "CustomSelectionId" }, "CASCADE"),
                Tuple.Create("agent_policy_device", "FK_dbo.agent_policy_device_dbo.agent_policies_AgentId_PolicyId", new[] { "AgentId", "PolicyId" }, "agent_policies", new[] { "AgentId", "PolicyId" }, "CASCADE"),
                Tuple.Create("agent_policy_schedule", "FK_dbo.agent_policy_schedule_dbo.agent_policies_AgentId_PolicyId", new[] { "AgentId", "PolicyId" }, "agent_policies", new[] { "AgentId", "PolicyId" }, "CASCADE"),
                Tuple.Create("agent_policy_selections", "FK_dbo.agent_policy_selections_dbo.agent_policies_AgentId_PolicyId", new[] { "AgentId", "PolicyId" }, "agent_policies", new[] { "AgentId", "PolicyId" }, "CASCADE"),
                Tuple.Create("agent_policy_settings", "FK_dbo.agent_policy_settings_dbo.agent_policies_AgentId_PolicyId", new[] { "AgentId", "PolicyId" }, "agent_policies", new[] { "AgentId", "PolicyId" }, "CASCADE"),
                Tuple.Create("agent_system_devices", "FK_dbo.agent_system_devices_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("agent_xsp_devices", "FK_dbo.agent_xsp_devices_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("group_backup_client_setup_installers", "FK_dbo.group_backup_client_setup_installers_dbo.backup_client_setup_installers_BackupClientSetupInstallerGuid", new[] { "BackupClientSetupInstallerGuid" }, "backup_client_setup_installers", new[] { "BackupClientSetupInstallerGuid" }, "CASCADE"),
                Tuple.Create("custom_selection_paths", "FK_dbo.custom_selection_paths_dbo.custom_selection_CustomSelectionId", new[] { "CustomSelectionId" }, "custom_selection", new[] { "CustomSelectionId" }, "CASCADE"),
                Tuple.Create("agents", "FK_dbo.agents_dbo.groups_GroupId", new[] { "GroupId" }, "groups", new[] { "GroupId" }, "CASCADE"),
                Tuple.Create("users", "FK_dbo.users_dbo.roles_RoleId", new[] { "RoleId" }, "roles", new[] { "RoleId" }, "NO ACTION"),
                Tuple.Create("group_notes", "FK_dbo.group_notes_dbo.groups_GroupId", new[] { "GroupId" }, "groups", new[] { "GroupId" }, "CASCADE"),
                Tuple.Create("group_policies", "FK_dbo.group_policies_dbo.policy_PolicyId", new[] { "PolicyId" }, "policy", new[] { "PolicyId" }, "CASCADE"),
                Tuple.Create("group_policies", "FK_dbo.group_policies_dbo.groups_GroupId", new[] { "GroupId" }, "groups", new[] { "GroupId" }, "CASCADE"),
                Tuple.Create("group_policy_custom_selection", "FK_dbo.group_policy_custom_selection_dbo.custom_selection_CustomSelectionId", new[] { "CustomSelectionId" }, "custom_selection", new[] { "CustomSelectionId" }, "CASCADE"),
                Tuple.Create("group_policy_custom_selection", "FK_dbo.group_policy_custom_selection_dbo.group_policies_GroupId_PolicyId", new[] { "GroupId", "PolicyId" }, "group_policies", new[] { "GroupId", "PolicyId" }, "CASCADE"),
                Tuple.Create("group_policy_device", "FK_dbo.group_policy_device_dbo.group_policies_GroupId_PolicyId", new[] { "GroupId", "PolicyId" }, "group_policies", new[] { "GroupId", "PolicyId" }, "CASCADE"),
                Tuple.Create("group_policy_schedule", "FK_dbo.group_policy_schedule_dbo.group_policies_GroupId_PolicyId", new[] { "GroupId", "PolicyId" }, "group_policies", new[] { "GroupId", "PolicyId" }, "CASCADE"),
                Tuple.Create("group_policy_selections", "FK_dbo.group_policy_selections_dbo.group_policies_GroupId_PolicyId", new[] { "GroupId", "PolicyId" }, "group_policies", new[] { "GroupId", "PolicyId" }, "CASCADE"),
                Tuple.Create("group_policy_settings", "FK_dbo.group_policy_settings_dbo.group_policies_GroupId_PolicyId", new[] { "GroupId", "PolicyId" }, "group_policies", new[] { "GroupId", "PolicyId" }, "CASCADE"),
                Tuple.Create("group_backup_client_setup_installers", "FK_dbo.group_backup_client_setup_installers_dbo.groups_GroupId", new[] { "GroupId" }, "groups", new[] { "GroupId" }, "CASCADE"),
                Tuple.Create("job_history", "FK_dbo.job_history_dbo.agents_AgentId", new[] { "AgentId" }, "agents", new[] { "AgentId" }, "CASCADE"),
                Tuple.Create("policy_custom_selection", "FK_dbo.policy_custom_selection_dbo.custom_selection_CustomSelectionId", new[] { "CustomSelectionId" }, "custom_selection", new[] { "CustomSelectionId" }, "CASCADE"),
                Tuple.Create("policy_custom_selection", "FK_dbo.policy_custom_selection_dbo.policy_PolicyId", new[] { "PolicyId" }, "policy", new[] { "PolicyId" }, "CASCADE"),
                Tuple.Create("policy_device", "FK_dbo.policy_device_dbo.policy_PolicyId", new[] { "PolicyId" }, "policy", new[] { "PolicyId" }, "CASCADE"),
                Tuple.Create("policy_schedule", "FK_dbo.policy_schedule_dbo.policy_PolicyId", new[] { "PolicyId" }, "policy", new[] { "PolicyId" }, "CASCADE"),
                Tuple.Create("policy_selections", "FK_dbo.policy_selections_dbo.policy_PolicyId", new[] { "PolicyId" }, "policy", new[] { "PolicyId" }, "CASCADE"),
                Tuple.Create("policy_settings", "FK_dbo.policy_settings_dbo.policy_PolicyId", new[] { "PolicyId" }, "policy", new[] { "PolicyId" }, "CASCADE"),
                Tuple.Create("view_states", "FK_dbo.view_states_dbo.users_UserId", new[] { "UserId" }, "users", new[] { "UserId" }, "CASCADE"),
            };

            // Entries are processed in order. The drop and the create are separate commands, so a
            // failure in the create leaves that entry's key dropped.
            foreach (var item in constraintQueries) {
                var originTableName = item.Item1;
                var constraintName = item.Item2;
                var originColumnNames = item.Item3;
                var targetTableName = item.Item4;
                var targetColumnNames = item.Item5;
                // Inserted into the SQL as raw text; the entries use CASCADE or NO ACTION.
                var onDeleteBehavior = item.Item6;

                // The drop comes first because the new constraint reuses the same name, and SQL
                // Server cannot change an existing key's actions in place.
                context.Database.ExecuteSqlCommand($@"ALTER TABLE [dbo].[{originTableName}] DROP CONSTRAINT [{constraintName}]");
                // Example: the agent_policy_device entry gives FOREIGN KEY ([AgentId],[PolicyId])
                // REFERENCES [dbo].[agent_policies] ([AgentId], [PolicyId]) ON DELETE CASCADE ON
                // UPDATE CASCADE. The two joins use different separators, which changes only
                // whitespace.
                context.Database.ExecuteSqlCommand($@"ALTER TABLE [dbo].[{originTableName}] ADD CONSTRAINT [{constraintName}] FOREIGN KEY ({string.Join(",", originColumnNames.Select(x => $"[{x}]"))}) REFERENCES [dbo].[{targetTableName}] ({string.Join(", ", targetColumnNames.Select(x => $"[{x}]"))}) ON DELETE {onDeleteBehavior} ON UPDATE CASCADE");
            }
        }

        /// <summary>
        /// Creates the empty schema. On SQLite it runs every sqlite.*.table.sql file and then every
        /// sqlite.*.trigger.sql file, and databasePath is not used. On SQL Server it lets Entity
        /// Framework create the database, then rebuilds backup_client_setup_installers. The rebuilt
        /// table has a ROWGUIDCOL Guid key and keeps its binary content as FILESTREAM in a
        /// container under databasePath.
        /// </summary>
        void CreateDatabase(ManagementServerDatabase context, string databasePath)
        {
            // The drop and create database command assumes we are connected to the database through the master database.
            // Since we lost that connection as soon as we create the database we must drop and create
            // the database before establishing the main database connection via context.Database.Create.
            // This also means those databases not called master must be created either by restoring/attaching existing databases. Or by
            // using these type of commands.

            if (context.Database.Connection is SQLiteConnection) {
                // Scripts are looked up in the directory of the executing assembly's file, not the
                // working directory. When no file matches, nothing is created and no error is
                // raised.
                var databaseDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                var files = new List<string>(Directory.GetFiles(databaseDirectory, "sqlite.*.table.sql"));
                // Trigger scripts are appended after all table scripts, so every table exists
                // before any trigger script runs. Within each group the order is whatever
                // Directory.GetFiles returns.
                files.AddRange(Directory.GetFiles(databaseDirectory, "sqlite.*.trigger.sql"));
                // Each file's whole text is sent as one command, and the first failing script
                // throws and stops the remaining files.
                foreach (var file in files) {
                    var sql = File.ReadAllText(file);
                    context.Database.ExecuteSqlCommand(sql);
                }
            } else {
                // Entity Framework creates the database and all tables from its model. The raw
                // statements below depend on the constraint names it generated.
                context.Database.Create();

                /// Since Entity Framework does not support the RowGUID property, nor FileStreams
                /// we need to manually alter them after the database has been created.
                var table = "group_backup_client_setup_installers";
                // These names are kept in variables because each appears in several statements
                // below. table names the join table between groups and installers.
                var backupClientSetupInstallerTable = "backup_client_setup_installers";
                var backupClientSetupInstallerGuidColumn = "BackupClientSetupInstallerGuid";
                var executableBinaryContentColumn = "ExecutableBinaryContent";
                var backupClientSetupInstallerCachesTable = "group_backup_client_setup_installers_caches";

                // ALTER DATABASE cannot run inside a user transaction on SQL Server, so these two
                // statements tell Entity Framework not to wrap them in one. A FILESTREAM filegroup
                // with a file in it must exist before any FILESTREAM column can be added.
                context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, $"ALTER DATABASE [{context.Database.Connection.Database}] ADD FILEGROUP [FileStreamGroup] CONTAINS FILESTREAM");
                // The FILESTREAM container is named ManagementServer_FileStream and placed under
                // databasePath. That path is resolved by the SQL Server instance, not by this
                // process.
                context.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, $"ALTER DATABASE [{context.Database.Connection.Database}] ADD FILE (NAME = N'ManagementServer_FileStream', FILENAME = N'{Path.Combine(databasePath, "ManagementServer_FileStream")}') TO FILEGROUP [FileStreamGroup]");
                // The Guid key column cannot be dropped while other objects still depend on it.
                // The join table's key to it, the cache table's two keys and then the primary key
                // are removed first, in this order.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{table}] DROP CONSTRAINT [FK_dbo.{table}_dbo.{backupClientSetupInstallerTable}_{backupClientSetupInstallerGuidColumn}]");
                // The cache table's key to groups is dropped too and is not recreated on its own;
                // the composite key added at the end takes its place.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerCachesTable}] DROP CONSTRAINT [FK_dbo.{backupClientSetupInstallerCachesTable}_dbo.groups_GroupId]");
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerCachesTable}] DROP CONSTRAINT [FK_dbo.{backupClientSetupInstallerCachesTable}_dbo.{backupClientSetupInstallerTable}_{backupClientSetupInstallerGuidColumn}]");
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] DROP CONSTRAINT [PK_dbo.{backupClientSetupInstallerTable}]");
                // The Guid column's default constraint has a system-generated name, so it is found
                // in sys.objects by its truncated prefix. Single() throws if no constraint or more
                // than one matches, which stops the rebuild before any column is dropped.
                var defaultConstraintName = context.Database
                    .SqlQuery<string>($@"SELECT name
    FROM sys.objects
    WHERE 
        OBJECT_NAME(parent_object_id) = '{backupClientSetupInstallerTable}'
        AND OBJECT_NAME(OBJECT_ID) LIKE 'DF__backup_cl__Backu__%'
        AND type_desc = 'DEFAULT_CONSTRAINT'")
                    .Single();

                // The default must go before the column, because SQL Server refuses to drop a
                // column that a constraint still depends on.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] DROP CONSTRAINT [{defaultConstraintName}]");
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] DROP COLUMN {backupClientSetupInstallerGuidColumn}");
                // ROWGUIDCOL marks the column SQL Server requires on any table that holds a
                // FILESTREAM column, and that column must also be unique, which the primary key
                // added next provides. Adding it as NOT NULL with no default works here because
                // the freshly created table has no rows.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] ADD [{backupClientSetupInstallerGuidColumn}] [uniqueidentifier] ROWGUIDCOL NOT NULL");
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] ADD CONSTRAINT [PK_dbo.{backupClientSetupInstallerTable}] PRIMARY KEY CLUSTERED ([{backupClientSetupInstallerGuidColumn}])");
                // NEWSEQUENTIALID is allowed only as a column default. An insert that leaves the
                // Guid out gets one generated by the server.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] ADD CONSTRAINT [DF_{backupClientSetupInstallerTable}_{backupClientSetupInstallerGuidColumn}] DEFAULT (NEWSEQUENTIALID()) FOR [{backupClientSetupInstallerGuidColumn}]");
                // The content column is dropped and re-added rather than altered, because an
                // existing column cannot be turned into FILESTREAM. Its data then lives in
                // FileStreamGroup.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] DROP COLUMN [{executableBinaryContentColumn}]");
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerTable}] ADD [{executableBinaryContentColumn}] [varbinary](max) FILESTREAM NOT NULL");
                // Restores the join table's key to the rebuilt Guid column with ON DELETE CASCADE,
                // so deleting an installer also removes its group links.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [dbo].[{table}] WITH CHECK ADD CONSTRAINT [FK_dbo.{table}_dbo.{backupClientSetupInstallerTable}_{backupClientSetupInstallerGuidColumn}] FOREIGN KEY([{backupClientSetupInstallerGuidColumn}]) REFERENCES [dbo].[{backupClientSetupInstallerTable}] ([{backupClientSetupInstallerGuidColumn}]) ON DELETE CASCADE");
                // The cache table gets one composite key to the (GroupId,
                // BackupClientSetupInstallerGuid) pair in the join table instead of its two former
                // keys, so deleting a group link also removes its cache rows. SQL Server accepts
                // this only if that pair is a primary key or unique in the join table at this
                // point.
                context.Database.ExecuteSqlCommand($"ALTER TABLE [{backupClientSetupInstallerCachesTable}] ADD CONSTRAINT [FK_dbo.{backupClientSetupInstallerCachesTable}_dbo.group_backup_client_setup_installers] FOREIGN KEY([GroupId], [BackupClientSetupInstallerGuid]) REFERENCES [dbo].[group_backup_client_setup_installers] ([GroupId], [BackupClientSetupInstallerGuid]) ON DELETE CASCADE");
            }
        }
    }

	#endregion
}
