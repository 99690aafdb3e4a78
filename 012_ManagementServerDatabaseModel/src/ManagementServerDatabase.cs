/*
 * Defines the Entity Framework 6 context for the management server database: its entity sets, the
 * relationship and column mapping built in OnModelCreating, and a save path wrapped with extra
 * checks. Every constructor calls SetInitializer, which turns off database initialization, sets
 * the command timeout and stamps DbSchemaVersion from Initializer.LatestDatabaseSchemaVersion.
 * That version string is also the model cache key, so EF builds the model once per distinct
 * version, and OnModelCreating uses the version to ignore types and columns that older schemas
 * lack. Both SaveChanges overrides go through the generic SaveChanges<T>, which validates added
 * and modified entries, turns on SQLite foreign keys for the connection, and expands validation
 * error messages.
 */
namespace ManagementServer.Database.Model
{
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Data.Entity.Infrastructure;
	using System.Data.Entity.ModelConfiguration.Conventions;
	using System.Linq;
	using System.Data.SQLite;
	using ManagementServer.Common;
	using System.Threading.Tasks;
	using System.Data.Entity.Validation;

    /// <summary>
    /// The Entity Framework 6 database context.
    /// </summary>
    [DbConfigurationType(typeof(DatabaseConfiguration))]
    public partial class ManagementServerDatabase : DbContext, IDbModelCacheKeyProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerDatabase"/> class using the connection string
        /// `name=ManagementServerDatabase` to determine the database connection.
        /// </summary>
        public ManagementServerDatabase()
            : this((int?)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerDatabase"/> class using the named connection string
        /// in the application configuration file to determine the database connection to use.
        /// </summary>
        /// <param name="commandTimeoutInSeconds">Command timeout value in seconds for a query.</param>
        public ManagementServerDatabase(int? commandTimeoutInSeconds)
            : this("name=ManagementServerDatabase", commandTimeoutInSeconds)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerDatabase"/> class using the named connection string
        /// in the application configuration file to determine the database connection to use.
        /// </summary>
        /// <param name="nameOrConnectionString">Either the database name or a connection string.</param>
        /// <param name="commandTimeoutInSeconds">Command timeout value in seconds for a query.</param>
        /// <exception cref="ArgumentNullException">Throw when the given <paramref name="nameOrConnectionString"/> is null.</exception>
        public ManagementServerDatabase(string nameOrConnectionString, int? commandTimeoutInSeconds = null)
            : base(nameOrConnectionString)
        {
            // SetInitializer runs in the constructor body, after the base context exists and
            // before first use builds the model, so OnModelCreating already sees the stamped
            // DbSchemaVersion.
            SetInitializer(commandTimeoutInSeconds);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerDatabase"/> class using the named connection string
        /// in the application configuration file to determine the database connection to use.
        /// </summary>
        /// <param name="nameOrConnectionString">Either the database name or a connection string.</param>
        /// <param name="enableProxyCreation">Enables the ability to make proxy creation.</param>
        /// <param name="enableLazyLoading">Use lazy loading feature (basically enables navigation properties).</param>
        /// <param name="commandTimeoutInSeconds">Command timeout value in seconds for a query.</param>
        /// <exception cref="ArgumentNullException">Throw when the given <paramref name="nameOrConnectionString"/> is null.</exception>
        public ManagementServerDatabase(string nameOrConnectionString, bool enableProxyCreation, bool enableLazyLoading, int? commandTimeoutInSeconds = null)
            : base(nameOrConnectionString)
        {
            SetInitializer(commandTimeoutInSeconds);
            // These flags apply to this instance only and override EF's defaults, which enable
            // both; with proxy creation off, navigation properties are not loaded lazily even if
            // lazy loading stays on.
            Configuration.ProxyCreationEnabled = enableProxyCreation;
            Configuration.LazyLoadingEnabled = enableLazyLoading;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerDatabase"/> class using the existing connection.
        /// </summary>
        /// <param name="connection">An existing connection to use for the new context.</param>
        /// <param name="commandTimeoutInSeconds">Command timeout value in seconds for a query.</param>
        public ManagementServerDatabase(System.Data.Common.DbConnection connection, int? commandTimeoutInSeconds = null)
            : base(connection, false)
        {
            // The false passed to the base constructor means the context does not own this
            // connection, so disposing the context leaves the connection for the caller to close
            // and dispose.
            SetInitializer(commandTimeoutInSeconds);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerDatabase"/> class.
        /// </summary>
        /// <param name="enableProxyCreation">Enables the ability to make proxy creation.</param>
        /// <param name="enableLazyLoading">Use lazy loading feature (basically enables navigation properties).</param>
        /// <param name="commandTimeoutInSeconds">Command timeout value in seconds for a query.</param>
        public ManagementServerDatabase(bool enableProxyCreation, bool enableLazyLoading, int? commandTimeoutInSeconds = null)
        {
            // This constructor uses DbContext's parameterless base, so EF finds the connection by
            // its convention from the context type instead of the explicit name= string used
            // above.
            SetInitializer(commandTimeoutInSeconds);
            Configuration.ProxyCreationEnabled = enableProxyCreation;
            Configuration.LazyLoadingEnabled = enableLazyLoading;
        }

        /// <summary>
        /// The sets are virtual with public setters; DbContext assigns them when it is constructed,
        /// and a derived class or test double can replace them.
        /// </summary>
        public virtual IDbSet<action_types> action_types { get; set; }
        public virtual IDbSet<action> actions { get; set; }
        public virtual IDbSet<AgentAmazonS3CompatibleDevice> AgentAmazonS3CompatibleDevices { get; set; }
        public virtual IDbSet<agent_amazons3_devices> agent_amazons3_devices { get; set; }
        public virtual IDbSet<agent_ftp_devices> agent_ftp_devices { get; set; }
        public virtual IDbSet<AgentLocalDevice> AgentLocalDevices { get; set; }
        public virtual IDbSet<agent_network_devices> agent_network_devices { get; set; }
        public virtual IDbSet<agent_notes> agent_notes { get; set; }
        public virtual IDbSet<agent_policies> agent_policies { get; set; }
        public virtual IDbSet<agent_policy_custom_selection> agent_policy_custom_selections { get; set; }
        public virtual IDbSet<agent_policy_device> agent_policy_device { get; set; }
        public virtual IDbSet<agent_policy_schedule> agent_policy_schedule { get; set; }
        public virtual IDbSet<agent_policy_selections> agent_policy_selections { get; set; }
        public virtual IDbSet<agent_policy_settings> agent_policy_settings { get; set; }
        public virtual IDbSet<agent_system_devices> agent_system_devices { get; set; }
        public virtual IDbSet<agent_xsp_devices> agent_xsp_devices { get; set; }
        public virtual IDbSet<agent> agents { get; set; }
        public virtual IDbSet<AmazonS3CompatibleStorageServer> amazon_s3_compatible_storage_servers { get; set; }
        public virtual IDbSet<AmazonS3CompatibleCloudStorageAccount> AmazonS3CompatibleCloudStorageAccounts { get; set; }
        public virtual IDbSet<application_settings> application_settings { get; set; }
        public virtual IDbSet<BackupClientSetupInstaller> BackupClientSetupInstallers { get; set; }
        public virtual IDbSet<GroupBackupClientSetupInstallersCaches> GroupBackupClientSetupInstallersCaches { get; set; }
        public virtual IDbSet<GroupSoftwarePublisherCertificate> GroupSoftwarePublisherCertificates { get; set; }
        public virtual IDbSet<custom_selection> custom_selection { get; set; }
        public virtual IDbSet<custom_selection_paths> custom_selection_paths { get; set; }
        public virtual IDbSet<dashboard_configuration_groups> dashboard_configuration_groups { get; set; }
        public virtual IDbSet<dashboard_configurations> dashboard_configurations { get; set; }
        public virtual IDbSet<days_of_the_month> days_of_the_month { get; set; }
        public virtual IDbSet<days_of_the_week> days_of_the_week { get; set; }
        public virtual IDbSet<email_server_types> email_server_types { get; set; }
        public virtual IDbSet<general_configurations> general_configurations { get; set; }
        public virtual IDbSet<group_notes> group_notes { get; set; }
        public virtual IDbSet<group_policies> group_policies { get; set; }
        public virtual IDbSet<group_policy_custom_selection> group_policy_custom_selections { get; set; }
        public virtual IDbSet<group_policy_device> group_policy_device { get; set; }
        public virtual IDbSet<group_policy_schedule> group_policy_schedule { get; set; }
        public virtual IDbSet<group_policy_selections> group_policy_selections { get; set; }
        public virtual IDbSet<group_policy_settings> group_policy_settings { get; set; }
        public virtual IDbSet<group> groups { get; set; }
        public virtual IDbSet<job_history> job_history { get; set; }
        public virtual IDbSet<job_log> job_log { get; set; }
        public virtual IDbSet<job_log_types> job_log_types { get; set; }
        public virtual IDbSet<job_status> job_status { get; set; }
        public virtual IDbSet<job_types> job_types { get; set; }
        public virtual IDbSet<notification_interval_types> notification_interval_types { get; set; }
        public virtual IDbSet<notification> notifications { get; set; }
        public virtual IDbSet<policy> policies { get; set; }
        public virtual IDbSet<policy_custom_selection> policy_custom_selections { get; set; }
        public virtual IDbSet<policy_device> policy_device { get; set; }
        public virtual IDbSet<policy_schedule> policy_schedule { get; set; }
        public virtual IDbSet<policy_selections> policy_selections { get; set; }
        public virtual IDbSet<policy_settings> policy_settings { get; set; }
        public virtual IDbSet<role> roles { get; set; }
        public virtual IDbSet<cloud_storage_account> cloud_storage_accounts { get; set; }
        public virtual IDbSet<storage_server> storage_servers { get; set; }
        public virtual IDbSet<user> users { get; set; }
        public virtual IDbSet<user_preference> user_preferences { get; set; }
        public virtual IDbSet<user_storage_server_groups> user_storage_server_groups { get; set; }
        public virtual IDbSet<version> versions { get; set; }
        public virtual IDbSet<ViewState> ViewStates { get; set; }

        /// <summary>
        /// Database schema version inferred from connection
        /// </summary>
        public Version DbSchemaVersion { get; set; }

        /// <summary>
        /// Cache key for model for given <see cref="DbSchemaVersion"/> required for <see cref="IDbModelCacheKeyProvider"/> implementation
        /// </summary>
        public string CacheKey => DbSchemaVersion?.ToString();

        /// <inheritdoc/>
        public override int SaveChanges()
        {
            // Passing the base call as a delegate lets the sync and async saves share the same
            // validation, foreign-key and error handling; here T is int, the number of entries
            // written.
            return SaveChanges(() => base.SaveChanges());

        }

        /// <inheritdoc />
        public override Task<int> SaveChangesAsync()
        {
            // Here T is Task<int>, so the wrapper hands back the task that base.SaveChangesAsync
            // returns.
            return SaveChanges(() => base.SaveChangesAsync());
        }

        #region DbContext Overrides

        /// <summary>
        /// OnModelCreating is called when the Entity Framework 6 DbContext
        /// is creating the internal model of the database.
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // IsFixedLength maps Name to a fixed-length character column rather than a
            // variable-length one; the same setting is used for each SelectionType below.
            modelBuilder.Entity<action_types>()
               .Property(e => e.Name)
               .IsFixedLength();

            // Actions require an action type, but without cascade, deleting an action type that
            // actions still reference is rejected by the database instead of deleting those
            // actions.
            modelBuilder.Entity<action_types>()
                .HasMany(e => e.actions)
                .WithRequired(e => e.action_types)
                .WillCascadeOnDelete(false);

            // Many-to-many links are stored in explicit join tables with named key columns;
            // because the initializer is disabled, these table and column names must match the
            // existing database exactly.
            modelBuilder.Entity<action>()
                .HasMany(e => e.agents)
                .WithMany(e => e.actions)
                .Map(m => m.ToTable("action_agents").MapLeftKey("ActionId").MapRightKey("AgentId"));

            // Join table action_groups, keyed by ActionId and GroupId.
            modelBuilder.Entity<action>()
                .HasMany(e => e.groups)
                .WithMany(e => e.actions)
                .Map(m => m.ToTable("action_groups").MapLeftKey("ActionId").MapRightKey("GroupId"));

            // Join table action_job_statuses, keyed by ActionId and JobStatusId.
            modelBuilder.Entity<action>()
                .HasMany(e => e.jobStatuses)
                .WithMany(e => e.actions)
                .Map(m => m.ToTable("action_job_statuses").MapLeftKey("ActionId").MapRightKey("JobStatusId"));

            // Each notification requires an action and is deleted together with it.
            modelBuilder.Entity<action>()
                .HasMany(e => e.notifications)
                .WithRequired(e => e.action)
                .WillCascadeOnDelete();

            ////********************/////
            /// AGENT

            // ignore runtime properties
            modelBuilder.Entity<agent>()
                .Ignore(x => x.IsNsServiceAvailable);

            // The composite key allows one row per agent and policy pair; the device, schedule and
            // settings rows below reuse this same two-column key.
            modelBuilder.Entity<agent_policies>()
                .HasKey(e => new { e.AgentId, e.PolicyId });

            // HasOptional plus WithRequired gives a one-to-zero-or-one link where the dependent's
            // primary key is also its foreign key to agent_policies, and deleting the parent
            // deletes the dependent.
            modelBuilder.Entity<agent_policies>()
                .HasOptional(e => e.agent_policy_device)
                .WithRequired(e => e.agent_policies)
                .WillCascadeOnDelete();

            modelBuilder.Entity<agent_policies>()
                .HasOptional(e => e.agent_policy_schedule)
                .WithRequired(e => e.agent_policies)
                .WillCascadeOnDelete();

            // Selections are many per agent policy, so they need an explicit composite foreign
            // key; no cascade setting is given, so EF's default for required relationships
            // applies.
            modelBuilder.Entity<agent_policies>()
                .HasMany(e => e.agent_policy_selections)
                .WithRequired(e => e.agent_policies)
                .HasForeignKey(e => new { e.AgentId, e.PolicyId });

            // Settings follow the same shared-key, cascading pattern as device and schedule.
            modelBuilder.Entity<agent_policies>()
                .HasOptional(e => e.agent_policy_settings)
                .WithRequired(e => e.agent_policies)
                .WillCascadeOnDelete();


            //********************/////
            /// AGENT POLICY

            modelBuilder.Entity<agent_policy_custom_selection>()
                .HasKey(e => new { e.AgentId, e.PolicyId });

            // These composite keys must match the agent_policies key for the shared-key one-to-one
            // mappings above to be valid.
            modelBuilder.Entity<agent_policy_device>()
                .HasKey(e => new { e.AgentId, e.PolicyId });

            modelBuilder.Entity<agent_policy_schedule>()
                .HasKey(e => new { e.AgentId, e.PolicyId });

            // Fixed-length SelectionType column.
            modelBuilder.Entity<agent_policy_selections>()
                .Property(e => e.SelectionType)
                .IsFixedLength();

            // Same composite key as agent_policies, needed for the settings one-to-one.
            modelBuilder.Entity<agent_policy_settings>()
                .HasKey(e => new { e.AgentId, e.PolicyId });


            ////********************/////
            /// AMAZON S3 COMPATIBLE STORAGE SERVER

            // ensure precision
            modelBuilder.Entity<AmazonS3CompatibleStorageServer>()
                .Property(e => e.UsedSpaceInBytes)
                .HasPrecision(29, 0);

            // ensure precision
            modelBuilder.Entity<AmazonS3CompatibleCloudStorageAccount>()
                .Property(e => e.UsedSpaceInBytes)
                .HasPrecision(29, 0);

            ////********************/////
            /// CLOUD STORAGE ACCOUNT

            if (!(Database.Connection is SQLiteConnection))
            {
                // datetime2 is applied only when the connection is not SQLite; on SQL Server it
                // accepts dates before 1753, such as DateTime.MinValue, which the older datetime
                // type rejects.
                modelBuilder.Entity<cloud_storage_account>()
                    .Property(e => e.LastBackupDate)
                    .HasColumnType("datetime2");
            }


            // Fixed-length SelectionType column.
            modelBuilder.Entity<custom_selection_paths>()
                .Property(e => e.SelectionType)
                .IsFixedLength();

            // Without cascade, a dashboard configuration cannot be deleted while its group rows
            // still exist.
            modelBuilder.Entity<dashboard_configurations>()
                .HasMany(e => e.dashboard_configuration_groups)
                .WithRequired(e => e.dashboard_configurations)
                .WillCascadeOnDelete(false);

            // Notification day of the month table
            modelBuilder.Entity<days_of_the_month>()
                .HasMany(e => e.actions)
                .WithOptional(e => e.days_of_the_month)
                .HasForeignKey(e => e.NotificationDayOfTheMonthId);

            // Notification day of the week table
            modelBuilder.Entity<days_of_the_week>()
                .HasMany(e => e.actions)
                .WithOptional(e => e.days_of_the_week)
                .HasForeignKey(e => e.NotificationDayOfTheWeekId);


            ////********************/////
            /// GROUP POLICIES

            modelBuilder.Entity<group_policies>().HasKey(e => new { e.GroupId, e.PolicyId });

            // Group policies repeat the agent policy pattern, keyed by GroupId and PolicyId;
            // device, schedule and settings share that key and are deleted with it.
            modelBuilder.Entity<group_policies>()
                .HasOptional(e => e.group_policy_device)
                .WithRequired(e => e.group_policies)
                .WillCascadeOnDelete();

            modelBuilder.Entity<group_policies>()
                .HasOptional(e => e.group_policy_schedule)
                .WithRequired(e => e.group_policies)
                .WillCascadeOnDelete();

            // Group selections are many per group policy and link through an explicit composite
            // foreign key.
            modelBuilder.Entity<group_policies>()
                .HasMany(e => e.group_policy_selections)
                .WithRequired(e => e.group_policies)
                .HasForeignKey(e => new { e.GroupId, e.PolicyId });

            modelBuilder.Entity<group_policies>()
                .HasOptional(e => e.group_policy_settings)
                .WithRequired(e => e.group_policies)
                .WillCascadeOnDelete();

            // Keys for the group policy dependents must equal the group_policies key for the
            // shared-key mappings.
            modelBuilder.Entity<group_policy_custom_selection>()
                .HasKey(e => new { e.GroupId, e.PolicyId });

            modelBuilder.Entity<group_policy_device>()
                .HasKey(e => new { e.GroupId, e.PolicyId });

            modelBuilder.Entity<group_policy_schedule>()
                .HasKey(e => new { e.GroupId, e.PolicyId });

            // Fixed-length SelectionType column.
            modelBuilder.Entity<group_policy_selections>()
                .Property(e => e.SelectionType)
                .IsFixedLength();

            modelBuilder.Entity<group_policy_settings>()
                .HasKey(e => new { e.GroupId, e.PolicyId });


            // Software publisher certificates require a group and are removed when their group is
            // deleted.
            modelBuilder.Entity<group>()
                .HasMany(e => e.GroupSoftwarePublisherCertificates)
                .WithRequired(e => e.Group)
                .WillCascadeOnDelete();

            // Dashboard configuration group rows are not cascaded from groups, so deleting a group
            // they reference is rejected.
            modelBuilder.Entity<group>()
                .HasMany(e => e.dashboard_configuration_groups)
                .WithRequired(e => e.group)
                .WillCascadeOnDelete(false);

            // Installers are linked to groups through a join table whose right key is the
            // installer's Guid column.
            modelBuilder.Entity<group>()
                .HasMany(e => e.BackupClientSetupInstallers)
                .WithMany(e => e.Groups)
                .Map(m => m.ToTable("group_backup_client_setup_installers").MapLeftKey("GroupId").MapRightKey("BackupClientSetupInstallerGuid"));

            // Join table user_groups links users and groups.
            modelBuilder.Entity<group>()
                .HasMany(e => e.users)
                .WithMany(e => e.groups)
                .Map(m => m.ToTable("user_groups").MapLeftKey("GroupId").MapRightKey("UserId"));

            // A job (which will represent a restore or a backup) can have zero to many notifications
            modelBuilder.Entity<job_history>()
                .HasMany(e => e.notifications)
                .WithRequired(e => e.job)
                .WillCascadeOnDelete(false);

            // A job log row is identified by the pair JobId and JobTypeId.
            modelBuilder.Entity<job_log>()
                .HasKey(e => new { e.JobId, e.JobTypeId });

            // A job status used by dashboard configurations cannot be deleted while they reference
            // it.
            modelBuilder.Entity<job_status>()
                .HasMany(e => e.dashboard_configurations)
                .WithRequired(e => e.job_status)
                .WillCascadeOnDelete(false);

            // Notification interval types in use by actions are likewise protected from deletion.
            modelBuilder.Entity<notification_interval_types>()
                .HasMany(e => e.actions)
                .WithRequired(e => e.notification_interval_types)
                .WillCascadeOnDelete(false);


            ////********************/////
            /// POLICIES

            modelBuilder.Entity<policy>()
                .HasOptional(e => e.policy_device)
                .WithRequired(e => e.policy)
                .WillCascadeOnDelete();

            // Schedule and settings share the policy's key and are deleted with the policy, like
            // policy_device above.
            modelBuilder.Entity<policy>()
                .HasOptional(e => e.policy_schedule)
                .WithRequired(e => e.policy)
                .WillCascadeOnDelete();

            modelBuilder.Entity<policy>()
                .HasOptional(e => e.policy_settings)
                .WithRequired(e => e.policy)
                .WillCascadeOnDelete();

            // Fixed-length SelectionType column.
            modelBuilder.Entity<policy_selections>()
                .Property(e => e.SelectionType)
                .IsFixedLength();

            // A role that still has users cannot be deleted.
            modelBuilder.Entity<role>()
                .HasMany(e => e.users)
                .WithRequired(e => e.role)
                .WillCascadeOnDelete(false);


            ////********************/////
            /// STORAGE SERVERS

            modelBuilder.Entity<storage_server>()
               .HasMany(e => e.CloudStorageAccounts)
               .WithRequired(e => e.StorageServer)
               .HasForeignKey(e => e.StorageServerId)
               .WillCascadeOnDelete(false);

            // The user type has three separate relationships to action, through UserId, ModifiedBy
            // and CreatedBy; EF cannot pair several navigations between the same two types by
            // convention, so each pair and its foreign key is named. None cascade, so deleting a
            // user referenced in any of the three ways is rejected.
            modelBuilder.Entity<user>()
                .HasMany(e => e.actions)
                .WithRequired(e => e.user)
                .HasForeignKey(e => e.UserId)
                .WillCascadeOnDelete(false);

            // ModifiedBy relationship to actions.
            modelBuilder.Entity<user>()
                .HasMany(e => e.actions1)
                .WithRequired(e => e.user1)
                .HasForeignKey(e => e.ModifiedBy)
                .WillCascadeOnDelete(false);

            // CreatedBy relationship to actions.
            modelBuilder.Entity<user>()
                .HasMany(e => e.actions2)
                .WithRequired(e => e.user2)
                .HasForeignKey(e => e.CreatedBy)
                .WillCascadeOnDelete(false);

            // Dashboard configurations also link to users twice, by UserId and ModifiedBy, so each
            // is mapped explicitly.
            modelBuilder.Entity<user>()
                .HasMany(e => e.dashboard_configurations)
                .WithRequired(e => e.user)
                .HasForeignKey(e => e.UserId)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<user>()
               .HasMany(e => e.dashboard_configurations1)
               .WithRequired(e => e.user1)
               .HasForeignKey(e => e.ModifiedBy)
               .WillCascadeOnDelete(false);

            // General configurations use the same UserId and ModifiedBy pair of relationships.
            modelBuilder.Entity<user>()
                .HasMany(e => e.general_configurations)
                .WithRequired(e => e.user)
                .HasForeignKey(e => e.UserId)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<user>()
                .HasMany(e => e.general_configurations1)
                .WithRequired(e => e.user1)
                .HasForeignKey(e => e.ModifiedBy)
                .WillCascadeOnDelete(false);

            // Cloud storage accounts require a user, with no cascade from user deletion.
            modelBuilder.Entity<user>()
                .HasMany(e => e.CloudStorageAccounts)
                .WithRequired(e => e.User)
                .HasForeignKey(e => e.UserId)
                .WillCascadeOnDelete(false);

            // Amazon S3 compatible accounts follow the same non-cascading rule.
            modelBuilder.Entity<user>()
                .HasMany(e => e.AmazonS3CompatibleCloudStorageAccounts)
                .WithRequired(e => e.User)
                .HasForeignKey(e => e.UserId)
                .WillCascadeOnDelete(false);

            // Users and Amazon S3 compatible servers are linked through their own join table.
            modelBuilder.Entity<user>()
                .HasMany(e => e.AmazonS3CompatibleStorageServers)
                .WithMany(e => e.Users)
                .Map(m => m.ToTable("user_amazon_s3_compatible_storage_servers").MapLeftKey("UserId").MapRightKey("AmazonS3CompatibleStorageServerId"));

            // View states require a user and are not cascaded when the user is deleted.
            modelBuilder.Entity<user>()
                .HasMany(e => e.ViewStates)
                .WithRequired(e => e.User)
                .HasForeignKey(e => e.UserId)
                .WillCascadeOnDelete(false);

            // Versions prior 19.3.906 does not contain these columns and is not to be compared with newer code nor validated
            if (DbSchemaVersion < new Version(19, 3, 906))
            {
                // For a schema such as 19.2.0, all these storage server columns drop out of the
                // model, and the 20.0.1403 check below also applies; the else branch for Amazon
                // servers is not reached for such versions.
                modelBuilder.Entity<storage_server>()
                    .Ignore(x => x.ServerAddress)
                    .Ignore(x => x.ServerPort)
                    .Ignore(x => x.DeleteAccountAfterGracePeriod)
                    .Ignore(x => x.DeleteAccountAfterGracePeriodDays)
                    .Ignore(x => x.UserIsRequiredToEnterBackupClientLicenseKey)
                    .Ignore(x => x.QuotaInMegabytes)
                    .Ignore(x => x.CreateStorageServerGroupForEachUser)
                    .Ignore(x => x.GroupStatus)
                    .Ignore(x => x.GroupAtQuotaAction)
                    .Ignore(x => x.GroupNearQuotaAction)
                    .Ignore(x => x.GroupOverQuotaAction)
                    .Ignore(x => x.GroupNearQuotaPercent)
                    .Ignore(x => x.GroupOverQuotaPercent)
                    .Ignore(x => x.GroupQuotaSetting)
                    .Ignore(x => x.GroupQuotaInMegabytes)
                    .Ignore(x => x.DisplayTermsAndConditions)
                    .Ignore(x => x.TermsAndConditions);
            }
            // Versions prior 20.0.319 does not contain amazon servers and accounts
            else if (DbSchemaVersion < new Version(20, 0, 319))
            {
                // Ignore<T> removes the whole type from the model; this runs only for versions
                // from 19.3.906 up to but excluding 20.0.319, for example 20.0.100.
                modelBuilder.Ignore<AmazonS3CompatibleStorageServer>();
            }

            // This check is separate from the chain above: for 20.0.500 the Amazon server type
            // stays mapped but these columns are ignored, while 20.0.1403 or later maps the full
            // model.
            if (DbSchemaVersion < new Version(20, 0, 1403))
            {
                modelBuilder.Entity<storage_server>()
                    .Ignore(x => x.AccountStatus)
                    .Ignore(x => x.AtQuotaAction)
                    .Ignore(x => x.LicenseStatus)
                    .Ignore(x => x.QuotaSetting)
                    .Ignore(x => x.NearQuotaAction)
                    .Ignore(x => x.OverQuotaAction)
                    .Ignore(x => x.PreviousRestoreWindowType);
            }
        }

        #endregion

        /// <summary>
        /// Sets up the database initializer.
        /// </summary>
        /// <param name="commandTimeoutInSeconds"></param>
        private void SetInitializer(int? commandTimeoutInSeconds)
        {
            // A null initializer stops EF from creating, migrating or checking the schema on first
            // use; it is a static, per-type setting, so each construction sets it again.
            Database.SetInitializer<ManagementServerDatabase>(null);
            // The version must be set before the model is built, since it both selects the ignored
            // parts and forms CacheKey.
            DbSchemaVersion = Initializer.LatestDatabaseSchemaVersion;
            // A null timeout leaves the provider's default command timeout in place.
            Database.CommandTimeout = commandTimeoutInSeconds;
        }

        /// <summary>
        /// Only added and modified entries are returned, so deleted and unchanged entities are not
        /// validated.
        /// </summary>
        private IEnumerable<DbEntityEntry> GetChangedEntities()
        {
            return ChangeTracker.Entries()
                .Where(x => x.State == EntityState.Added || x.State == EntityState.Modified);
        }

        private T SaveChanges<T>(Func<T> saveChanges)
        {
            // Validation runs before any connection handling; if it throws, nothing is saved and
            // no handler has been attached.
            new EntityValidator().Validate(GetChangedEntities());
            // SQLite keeps the pragma per connection and ignores it inside a transaction: it is set on the
            // connection as the save opens it, before the save's transaction begins (at once if already open).
            var connection = Database.Connection as SQLiteConnection;
            // The handler closes over the connection and fires on every state change, including
            // closing, so it acts only when the state is Open.
            System.Data.StateChangeEventHandler foreignKeysOn = (sender, e) =>
            {
                if (connection.State == System.Data.ConnectionState.Open)
                {
                    using (var command = new SQLiteCommand("PRAGMA FOREIGN_KEYS = ON;", connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            };
            // For non-SQLite connections the cast gives null, and the handler is neither run nor
            // attached.
            if (connection != null)
            {
                // The direct call passes null event arguments, which the handler does not read.
                foreignKeysOn(connection, null);
                connection.StateChange += foreignKeysOn;
            }

            try
            {
                return saveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Each entity's list of errors is flattened into a single sequence of messages.
                var errorMessages = ex.EntityValidationErrors
                     .SelectMany(x => x.ValidationErrors)
                     .Select(x => x.ErrorMessage);
                // For example, errors "Name is required" and "Port is invalid" become "Name is
                // required; Port is invalid", appended after the original message and " The
                // validation errors are: ".
                var fullErrorMessage = string.Join("; ", errorMessages);
                var exceptionMessage = string.Concat(ex.Message, " The validation errors are: ", fullErrorMessage);

                // The new exception keeps the same EntityValidationErrors collection, so callers
                // that inspect it see the same data with a fuller message.
                throw new DbEntityValidationException(exceptionMessage, ex.EntityValidationErrors);
            }
            finally
            {
                if (connection != null)
                {
                    connection.StateChange -= foreignKeysOn;
                }
            }
        }
    }
}
