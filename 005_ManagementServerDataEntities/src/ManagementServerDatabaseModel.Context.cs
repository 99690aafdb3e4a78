using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Objects;
using System.Data.EntityClient;
using System.CodeDom.Compiler;
using System.Linq;

namespace ManagementServer.DataEntities
{
    [GeneratedCode("ADO.NET Entity Data Model Generator", "0.5")]
    public class ManagementServerDatabaseModelEntities : ObjectContext, IManagementServerDatabaseModelEntities
    {
		#region Constants
		public const string ConnectionString = "name=ManagementServerDatabaseModelEntities";
        public const string ContainerName = "ManagementServerDatabaseModelEntities";
        #endregion

		#region Constructors
		public ManagementServerDatabaseModelEntities()
            : base(ConnectionString, ContainerName)
        {
			this.OnContextCreated();
            this.ContextOptions.LazyLoadingEnabled = true;
		}
		public ManagementServerDatabaseModelEntities(string connectionString)
            : base(connectionString, "ManagementServerDatabaseModelEntities")
        {
			this.OnContextCreated();
            this.ContextOptions.LazyLoadingEnabled = true;
		}
		public ManagementServerDatabaseModelEntities(EntityConnection connection)
            : base(connection, "ManagementServerDatabaseModelEntities")
        {
			this.OnContextCreated();
            this.ContextOptions.LazyLoadingEnabled = true;
		}
        public ManagementServerDatabaseModelEntities(bool enableProxyCreation, bool enableLazyLoading)
            : base(ConnectionString, ContainerName)
        {
            this.OnContextCreated();
            this.ContextOptions.ProxyCreationEnabled = enableProxyCreation;
            this.ContextOptions.LazyLoadingEnabled = enableLazyLoading;
        }
        private void OnContextCreated()
        {
			SavingChanges += new EventHandler((sender, e) => new EntityValidator().Validate(GetChangedEntities()));
		}
		#endregion
		#region ObjectSet Properties
		private ObjectSet<action_agents> _action_agents;
        public IObjectSet<action_agents> action_agents
        {
            get { return  _action_agents ?? (_action_agents = CreateObjectSet<action_agents>("action_agents")); }
        }
        private ObjectSet<action_groups> _action_groups;
        public IObjectSet<action_groups> action_groups
        {
            get { return  _action_groups ?? (_action_groups = CreateObjectSet<action_groups>("action_groups")); }
        }
        private ObjectSet<action_job_statuses> _action_job_statuses;
        public IObjectSet<action_job_statuses> action_job_statuses
        {
            get { return  _action_job_statuses ?? (_action_job_statuses = CreateObjectSet<action_job_statuses>("action_job_statuses")); }
        }
        private ObjectSet<action_types> _action_types;
        public IObjectSet<action_types> action_types
        {
            get { return  _action_types ?? (_action_types = CreateObjectSet<action_types>("action_types")); }
        }
        private ObjectSet<actions> _actions;
        public IObjectSet<actions> actions
        {
            get { return  _actions ?? (_actions = CreateObjectSet<actions>("actions")); }
        }
        private ObjectSet<agent_amazons3_devices> _agent_amazons3_devices;
        public IObjectSet<agent_amazons3_devices> agent_amazons3_devices
        {
            get { return  _agent_amazons3_devices ?? (_agent_amazons3_devices = CreateObjectSet<agent_amazons3_devices>("agent_amazons3_devices")); }
        }
        private ObjectSet<agent_ftp_devices> _agent_ftp_devices;
        public IObjectSet<agent_ftp_devices> agent_ftp_devices
        {
            get { return  _agent_ftp_devices ?? (_agent_ftp_devices = CreateObjectSet<agent_ftp_devices>("agent_ftp_devices")); }
        }
        private ObjectSet<agent_network_devices> _agent_network_devices;
        public IObjectSet<agent_network_devices> agent_network_devices
        {
            get { return  _agent_network_devices ?? (_agent_network_devices = CreateObjectSet<agent_network_devices>("agent_network_devices")); }
        }
        private ObjectSet<agent_notes> _agent_notes;
        public IObjectSet<agent_notes> agent_notes
        {
            get { return  _agent_notes ?? (_agent_notes = CreateObjectSet<agent_notes>("agent_notes")); }
        }
        private ObjectSet<agent_policies> _agent_policies;
        public IObjectSet<agent_policies> agent_policies
        {
            get { return  _agent_policies ?? (_agent_policies = CreateObjectSet<agent_policies>("agent_policies")); }
        }
        private ObjectSet<agent_policy_device> _agent_policy_device;
        public IObjectSet<agent_policy_device> agent_policy_device
        {
            get { return  _agent_policy_device ?? (_agent_policy_device = CreateObjectSet<agent_policy_device>("agent_policy_device")); }
        }
        private ObjectSet<agent_policy_schedule> _agent_policy_schedule;
        public IObjectSet<agent_policy_schedule> agent_policy_schedule
        {
            get { return  _agent_policy_schedule ?? (_agent_policy_schedule = CreateObjectSet<agent_policy_schedule>("agent_policy_schedule")); }
        }
        private ObjectSet<agent_policy_selections> _agent_policy_selections;
        public IObjectSet<agent_policy_selections> agent_policy_selections
        {
            get { return  _agent_policy_selections ?? (_agent_policy_selections = CreateObjectSet<agent_policy_selections>("agent_policy_selections")); }
        }
        private ObjectSet<agent_policy_settings> _agent_policy_settings;
        public IObjectSet<agent_policy_settings> agent_policy_settings
        {
            get { return  _agent_policy_settings ?? (_agent_policy_settings = CreateObjectSet<agent_policy_settings>("agent_policy_settings")); }
        }
        private ObjectSet<agent_system_devices> _agent_system_devices;
        public IObjectSet<agent_system_devices> agent_system_devices
        {
            get { return  _agent_system_devices ?? (_agent_system_devices = CreateObjectSet<agent_system_devices>("agent_system_devices")); }
        }
        private ObjectSet<agent_xsp_devices> _agent_xsp_devices;
        public IObjectSet<agent_xsp_devices> agent_xsp_devices
        {
            get { return  _agent_xsp_devices ?? (_agent_xsp_devices = CreateObjectSet<agent_xsp_devices>("agent_xsp_devices")); }
        }
        private ObjectSet<agents> _agents;
        public IObjectSet<agents> agents
        {
            get { return  _agents ?? (_agents = CreateObjectSet<agents>("agents")); }
        }
        private ObjectSet<application_settings> _application_settings;
        public IObjectSet<application_settings> application_settings
        {
            get { return  _application_settings ?? (_application_settings = CreateObjectSet<application_settings>("application_settings")); }
        }
        private ObjectSet<custom_selection> _custom_selection;
        public IObjectSet<custom_selection> custom_selection
        {
            get { return  _custom_selection ?? (_custom_selection = CreateObjectSet<custom_selection>("custom_selection")); }
        }
        private ObjectSet<custom_selection_paths> _custom_selection_paths;
        public IObjectSet<custom_selection_paths> custom_selection_paths
        {
            get { return  _custom_selection_paths ?? (_custom_selection_paths = CreateObjectSet<custom_selection_paths>("custom_selection_paths")); }
        }
        private ObjectSet<dashboard_configuration_groups> _dashboard_configuration_groups;
        public IObjectSet<dashboard_configuration_groups> dashboard_configuration_groups
        {
            get { return  _dashboard_configuration_groups ?? (_dashboard_configuration_groups = CreateObjectSet<dashboard_configuration_groups>("dashboard_configuration_groups")); }
        }
        private ObjectSet<dashboard_configurations> _dashboard_configurations;
        public IObjectSet<dashboard_configurations> dashboard_configurations
        {
            get { return  _dashboard_configurations ?? (_dashboard_configurations = CreateObjectSet<dashboard_configurations>("dashboard_configurations")); }
        }
        private ObjectSet<days_of_the_month> _days_of_the_month;
        public IObjectSet<days_of_the_month> days_of_the_month
        {
            get { return  _days_of_the_month ?? (_days_of_the_month = CreateObjectSet<days_of_the_month>("days_of_the_month")); }
        }
        private ObjectSet<days_of_the_week> _days_of_the_week;
        public IObjectSet<days_of_the_week> days_of_the_week
        {
            get { return  _days_of_the_week ?? (_days_of_the_week = CreateObjectSet<days_of_the_week>("days_of_the_week")); }
        }
        private ObjectSet<email_server_types> _email_server_types;
        public IObjectSet<email_server_types> email_server_types
        {
            get { return  _email_server_types ?? (_email_server_types = CreateObjectSet<email_server_types>("email_server_types")); }
        }
        private ObjectSet<email_settings> _email_settings;
        public IObjectSet<email_settings> email_settings
        {
            get { return  _email_settings ?? (_email_settings = CreateObjectSet<email_settings>("email_settings")); }
        }
        private ObjectSet<general_configurations> _general_configurations;
        public IObjectSet<general_configurations> general_configurations
        {
            get { return  _general_configurations ?? (_general_configurations = CreateObjectSet<general_configurations>("general_configurations")); }
        }
        private ObjectSet<group_notes> _group_notes;
        public IObjectSet<group_notes> group_notes
        {
            get { return  _group_notes ?? (_group_notes = CreateObjectSet<group_notes>("group_notes")); }
        }
        private ObjectSet<group_policies> _group_policies;
        public IObjectSet<group_policies> group_policies
        {
            get { return  _group_policies ?? (_group_policies = CreateObjectSet<group_policies>("group_policies")); }
        }
        private ObjectSet<group_policy_device> _group_policy_device;
        public IObjectSet<group_policy_device> group_policy_device
        {
            get { return  _group_policy_device ?? (_group_policy_device = CreateObjectSet<group_policy_device>("group_policy_device")); }
        }
        private ObjectSet<group_policy_schedule> _group_policy_schedule;
        public IObjectSet<group_policy_schedule> group_policy_schedule
        {
            get { return  _group_policy_schedule ?? (_group_policy_schedule = CreateObjectSet<group_policy_schedule>("group_policy_schedule")); }
        }
        private ObjectSet<group_policy_selections> _group_policy_selections;
        public IObjectSet<group_policy_selections> group_policy_selections
        {
            get { return  _group_policy_selections ?? (_group_policy_selections = CreateObjectSet<group_policy_selections>("group_policy_selections")); }
        }
        private ObjectSet<group_policy_settings> _group_policy_settings;
        public IObjectSet<group_policy_settings> group_policy_settings
        {
            get { return  _group_policy_settings ?? (_group_policy_settings = CreateObjectSet<group_policy_settings>("group_policy_settings")); }
        }
        private ObjectSet<groups> _groups;
        public IObjectSet<groups> groups
        {
            get { return  _groups ?? (_groups = CreateObjectSet<groups>("groups")); }
        }
        private ObjectSet<job_history> _job_history;
        public IObjectSet<job_history> job_history
        {
            get { return  _job_history ?? (_job_history = CreateObjectSet<job_history>("job_history")); }
        }
        private ObjectSet<job_log> _job_log;
        public IObjectSet<job_log> job_log
        {
            get { return  _job_log ?? (_job_log = CreateObjectSet<job_log>("job_log")); }
        }
        private ObjectSet<job_log_types> _job_log_types;
        public IObjectSet<job_log_types> job_log_types
        {
            get { return  _job_log_types ?? (_job_log_types = CreateObjectSet<job_log_types>("job_log_types")); }
        }
        private ObjectSet<job_status> _job_status;
        public IObjectSet<job_status> job_status
        {
            get { return  _job_status ?? (_job_status = CreateObjectSet<job_status>("job_status")); }
        }
        private ObjectSet<job_types> _job_types;
        public IObjectSet<job_types> job_types
        {
            get { return  _job_types ?? (_job_types = CreateObjectSet<job_types>("job_types")); }
        }
        private ObjectSet<notification_interval_types> _notification_interval_types;
        public IObjectSet<notification_interval_types> notification_interval_types
        {
            get { return  _notification_interval_types ?? (_notification_interval_types = CreateObjectSet<notification_interval_types>("notification_interval_types")); }
        }
        private ObjectSet<notifications> _notifications;
        public IObjectSet<notifications> notifications
        {
            get { return  _notifications ?? (_notifications = CreateObjectSet<notifications>("notifications")); }
        }
        private ObjectSet<policy> _policy;
        public IObjectSet<policy> policy
        {
            get { return  _policy ?? (_policy = CreateObjectSet<policy>("policy")); }
        }
        private ObjectSet<policy_device> _policy_device;
        public IObjectSet<policy_device> policy_device
        {
            get { return  _policy_device ?? (_policy_device = CreateObjectSet<policy_device>("policy_device")); }
        }
        private ObjectSet<policy_schedule> _policy_schedule;
        public IObjectSet<policy_schedule> policy_schedule
        {
            get { return  _policy_schedule ?? (_policy_schedule = CreateObjectSet<policy_schedule>("policy_schedule")); }
        }
        private ObjectSet<policy_selections> _policy_selections;
        public IObjectSet<policy_selections> policy_selections
        {
            get { return  _policy_selections ?? (_policy_selections = CreateObjectSet<policy_selections>("policy_selections")); }
        }
        private ObjectSet<policy_settings> _policy_settings;
        public IObjectSet<policy_settings> policy_settings
        {
            get { return  _policy_settings ?? (_policy_settings = CreateObjectSet<policy_settings>("policy_settings")); }
        }
        private ObjectSet<roles> _roles;
        public IObjectSet<roles> roles
        {
            get { return  _roles ?? (_roles = CreateObjectSet<roles>("roles")); }
        }
        private ObjectSet<users> _users;
        public IObjectSet<users> users
        {
            get { return  _users ?? (_users = CreateObjectSet<users>("users")); }
        }
        private ObjectSet<version> _version;
        public IObjectSet<version> version
        {
            get { return  _version ?? (_version = CreateObjectSet<version>("version")); }
        }
		#endregion
		#region Helpers
		private IEnumerable<object> GetChangedEntities()
        {
            return (from entry in this.ObjectStateManager.GetObjectStateEntries(EntityState.Added | EntityState.Modified) 
					where entry.Entity != null  
					select entry.Entity);
		}
		#endregion
		#region SaveChanges defaults
		int IManagementServerDatabaseModelEntities.SaveChanges()
        {
            return base.SaveChanges();
        }
		#endregion
	}
}
