namespace ManagementServer.DataEntities {
    using System.Data.Objects;

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ADO.NET Entity Data Model Generator", "0.5")]
    public interface IManagementServerDatabaseModelEntities {

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<action_agents> action_agents { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<action_groups> action_groups { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<action_job_statuses> action_job_statuses { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<action_types> action_types { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<actions> actions { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_amazons3_devices> agent_amazons3_devices { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_ftp_devices> agent_ftp_devices { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_network_devices> agent_network_devices { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_notes> agent_notes { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_policies> agent_policies { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_policy_device> agent_policy_device { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_policy_schedule> agent_policy_schedule { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_policy_selections> agent_policy_selections { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_policy_settings> agent_policy_settings { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_system_devices> agent_system_devices { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agent_xsp_devices> agent_xsp_devices { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<agents> agents { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<application_settings> application_settings { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<custom_selection> custom_selection { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<custom_selection_paths> custom_selection_paths { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<dashboard_configuration_groups> dashboard_configuration_groups { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<dashboard_configurations> dashboard_configurations { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<days_of_the_month> days_of_the_month { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<days_of_the_week> days_of_the_week { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<email_server_types> email_server_types { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<email_settings> email_settings { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<general_configurations> general_configurations { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<group_notes> group_notes { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<group_policies> group_policies { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<group_policy_device> group_policy_device { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<group_policy_schedule> group_policy_schedule { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<group_policy_selections> group_policy_selections { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<group_policy_settings> group_policy_settings { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<groups> groups { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<job_history> job_history { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<job_log> job_log { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<job_log_types> job_log_types { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<job_status> job_status { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<job_types> job_types { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<notification_interval_types> notification_interval_types { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<notifications> notifications { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<policy> policy { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<policy_device> policy_device { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<policy_schedule> policy_schedule { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<policy_selections> policy_selections { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<policy_settings> policy_settings { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<roles> roles { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<users> users { get; }

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        global::System.Data.Objects.IObjectSet<version> version { get; }

        /// <summary>
        /// Saves all pending changes across all tracked objects.
        /// </summary>
        int SaveChanges();
    }
}
