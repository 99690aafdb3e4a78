/*
 * Common shape of a role: a name, a default flag, a description and a set of boolean permission
 * flags, each carrying a display label and description through DisplayAttribute. The class is
 * abstract, so callers work with derived role types, and RoleBaseValidator<T> checks name and
 * description for any of them. Nothing here makes one flag imply another, even where a description
 * says editing includes viewing.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Roles
{
    public abstract class RoleBase
    {
        [Display(Name = "Name")]
        public string RoleName { get; set; }

        /// <summary>
        /// Marks the role given to new user registrations, per its description; nothing in this
        /// class limits it to a single role.
        /// </summary>
        [Display(Name = "Default", Description = "The default role for new user registrations.")]
        public bool Default { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// View permissions start here; each is a separate flag, and the label users see may differ
        /// from the property name that gets bound.
        /// </summary>
        [Display(Name = "View Agents and Groups", Description = "View authorized agents and groups, and associated devices and notes.")]
        public bool ViewAgentsAndGroups { get; set; }

        [Display(Name = "View Users", Description = "View all users.")]
        public bool ViewUsers { get; set; }

        [Display(Name = "View Roles", Description = "View all roles.")]
        public bool ViewRoles { get; set; }

        /// <summary>
        /// Alerts in the property name corresponds to Notifications in the label and description.
        /// </summary>
        [Display(Name = "View Notifications", Description = "View triggers, notification history, and notification settings.")]
        public bool ViewAlerts { get; set; }

        [Display(Name = "View Reports", Description = "View the reports for authorized agents and groups.")]
        public bool ViewReports { get; set; }

        [Display(Name = "View Dashboard", Description = "View the dashboard for authorized agents and groups.")]
        public bool ViewDashboard { get; set; }

        /// <summary>
        /// ViewBackupJobs, ViewJobHistory and ViewBackupLogs each have their own flag even where
        /// their descriptions overlap, so setting one leaves the others unchanged.
        /// </summary>
        [Display(Name = "View Jobs and Job History", Description = "View jobs and job histories for agents in authorized groups.")]
        public bool ViewBackupJobs { get; set; }

        [Display(Name = "View Job History", Description = "View jobs, job history, and logs for agents in authorized groups.")]
        public bool ViewJobHistory { get; set; }

        [Display(Name = "View Jobs Logs", Description = "View jobs, job history, and logs for agents in authorized groups.")]
        public bool ViewBackupLogs { get; set; }

        [Display(Name = "View Settings", Description = "View global application settings.")]
        public bool ViewSettings { get; set; }

        /// <summary>
        /// Cloud storage and storage server view flags; server details have their own flag, apart
        /// from ViewStorageServers.
        /// </summary>
        [Display(Name = "View Cloud Storage Accounts", Description = "View cloud storage accounts.")]
        public bool ViewCloudStorageAccounts { get; set; }

        [Display(Name = "View Storage Servers", Description = "View storage servers.")]
        public bool ViewStorageServers { get; set; }

        [Display(Name = "View Storage Server Details", Description = "View storage server details.")]
        public bool ViewStorageServerDetails { get; set; }

        [Display(Name = "View Storage Server Groups", Description = "View storage server groups.")]
        public bool ViewStorageServerGroups { get; set; }

        /// <summary>
        /// Edit permissions start here; their descriptions include viewing, but this class does not
        /// set the matching View flag.
        /// </summary>
        [Display(Name = "Edit Groups", Description = "View, create, edit, and delete authorized groups and associated notes.")]
        public bool EditGroups { get; set; }

        [Display(Name = "Edit Users", Description = "View, create, edit, and delete all users.")]
        public bool EditUsers { get; set; }

        [Display(Name = "Edit Roles", Description = "View, create, edit, and delete all roles.")]
        public bool EditRoles { get; set; }

        [Display(Name = "Edit Notifications", Description = "View, create, edit, and delete triggers, notification history, and notification settings.")]
        public bool EditAlerts { get; set; }

        [Display(Name = "Edit Reports", Description = "Edit the reports.")]
        public bool EditReports { get; set; }

        [Display(Name = "Edit Agents", Description = "View, edit, and delete authorized agents and associated devices and notes.")]
        public bool EditAgents { get; set; }

        [Display(Name = "Edit Dashboard", Description = "Edit dashboard.")]
        public bool EditDashboard { get; set; }

        /// <summary>
        /// EditBackupJobs is labelled Edit Jobs, and its description covers deleting job logs.
        /// </summary>
        [Display(Name = "Edit Jobs", Description = "View jobs, job history, and delete job logs for agents in authorized groups.")]
        public bool EditBackupJobs { get; set; }

        [Display(Name = "Edit Settings", Description = "View, edit, and delete global application settings.")]
        public bool EditSettings { get; set; }

        [Display(Name = "Edit Cloud Storage Accounts", Description = "View, edit, and delete cloud storage accounts.")]
        public bool EditCloudStorageAccounts { get; set; }

        [Display(Name = "Edit Storage Servers", Description = "View, edit, and delete storage servers.")]
        public bool EditStorageServers { get; set; }

        [Display(Name = "Edit Storage Server Groups", Description = "View and edit storage server groups.")]
        public bool EditStorageServerGroups { get; set; }

        /// <summary>
        /// Action permissions for starting backup jobs, creating restore jobs and stopping jobs,
        /// kept separate from the Edit flags.
        /// </summary>
        [Display(Name = "Start Backup Jobs", Description = "Start all the backup jobs.")]
        public bool StartBackupJobs { get; set; }
        [Display(Name = "Create Restore Jobs", Description = "Create restore jobs.")]
        public bool CreateRestoreJobs { get; set; }
        [Display(Name = "Stop Jobs", Description = "Stop all the jobs.")]
        public bool StopJobs { get; set; }

        /// <summary>
        /// Scope flags widen access from authorized groups or servers to all of them;
        /// AccessAllGroups is labelled Edit All Agents and Groups.
        /// </summary>
        [Display(Name = "Edit All Agents and Groups", Description = "View, create, edit, and delete all agents and groups.")]
        public bool AccessAllGroups { get; set; }

        [Display(Name = "Edit All Storage Server Groups", Description = "View, create, edit, and delete all storage server groups.")]
        public bool AccessAllStorageServerGroups { get; set; }

        [Display(Name = "Edit All Storage Servers", Description = "View, create, edit, and delete all storage servers.")]
        public bool AccessAllStorageServers { get; set; }

        /// <summary>
        /// Password reset is its own flag, apart from EditUsers.
        /// </summary>
        [Display(Name = "Reset User Passwords", Description = "Reset user passwords.")]
        public bool ResetUserPasswords { get; set; }
    }
}
