/*
 * Carries a role's name, description and default flag, plus one boolean per permission grouped as
 * view, edit and access-all flags. Each flag has a label and a description for the role form, and
 * the create and edit role models share all of these fields.
 */
namespace ManagementServer.Web.Models.Roles
{
    using System.ComponentModel.DataAnnotations;

    public class BaseRoleViewModel : BaseViewModel
    {
        /// <summary>
        /// Both the name and the description are required and are limited to 128 characters by
        /// StringLength.
        /// </summary>
        [Display(Name = "Name")]
        [StringLength(128)]
        [Required]
        public string RoleName { get; set; }

        /// <summary>
        /// Per its description, Default marks the role given to new user registrations. Nothing in
        /// this model limits how many roles can have it set.
        /// </summary>
        [Display(Name = "Default", Description = "The default role for new user registrations.")]
        public bool Default { get; set; }

        [Display(Name = "Description")]
        [StringLength(128)]
        [Required]
        public string Description { get; set; }

        /// <summary>
        /// Labels and property names differ in places. ViewAlerts is shown as notifications, and
        /// ViewBackupJobs and ViewBackupLogs are shown as jobs and job logs, so trace a permission
        /// by its property name rather than its label.
        /// </summary>
        [Display(Name = "View Agents and Groups", Description = "View authorized agents and groups, and associated devices and notes.")]
        public bool ViewAgentsAndGroups { get; set; }

        [Display(Name = "View Users", Description = "View all users.")]
        public bool ViewUsers { get; set; }

        [Display(Name = "View Roles", Description = "View all roles.")]
        public bool ViewRoles { get; set; }

        [Display(Name = "View Notifications", Description = "View triggers, notification history, and notification settings.")]
        public bool ViewAlerts { get; set; }

        [Display(Name = "View Dashboard", Description = "View the dashboard for authorized agents and groups.")]
        public bool ViewDashboard { get; set; }

        [Display(Name = "View Jobs and Job History", Description = "View jobs and job histories for agents in authorized groups.")]
        public bool ViewBackupJobs { get; set; }

        /// <summary>
        /// Per its description, this flag covers jobs and job history as well as logs, so its
        /// stated scope includes everything ViewBackupJobs describes.
        /// </summary>
        [Display(Name = "View Jobs Logs", Description = "View jobs, job history, and logs for agents in authorized groups.")]
        public bool ViewBackupLogs { get; set; }

        [Display(Name = "View Settings", Description = "View global application settings.")]
        public bool ViewSettings { get; set; }

        [Display(Name = "View Cloud Storage Accounts", Description = "View cloud storage accounts.")]
        public bool ViewCloudStorageAccounts { get; set; }

        [Display(Name = "View Storage Server Groups", Description = "View storage server groups.")]
        public bool ViewStorageServerGroups { get; set; }

        [Display(Name = "View Storage Servers", Description = "View storage servers.")]
        public bool ViewStorageServers { get; set; }

        /// <summary>
        /// According to their descriptions, the edit flags also include viewing. Their scope is
        /// still limited to authorized groups and agents unless the matching access-all flag below
        /// is set.
        /// </summary>
        [Display(Name = "Edit Groups", Description = "View, create, edit, and delete authorized groups and associated notes.")]
        public bool EditGroups { get; set; }

        [Display(Name = "Edit Users", Description = "View, create, edit, and delete all users.")]
        public bool EditUsers { get; set; }

        [Display(Name = "Edit Roles", Description = "View, create, edit, and delete all roles.")]
        public bool EditRoles { get; set; }

        [Display(Name = "Edit Notifications", Description = "View, create, edit, and delete triggers, notification history, and notification settings.")]
        public bool EditAlerts { get; set; }

        [Display(Name = "Edit Agents", Description = "View, edit, and delete authorized agents and associated devices and notes.")]
        public bool EditAgents { get; set; }

        /// <summary>
        /// Despite its name and label, this flag's description gives viewing plus deleting job
        /// logs, not editing jobs.
        /// </summary>
        [Display(Name = "Edit Jobs", Description = "View jobs, job history, and delete job logs for agents in authorized groups.")]
        public bool EditBackupJobs { get; set; }

        [Display(Name = "Edit Settings", Description = "View, edit, and delete global application settings.")]
        public bool EditSettings { get; set; }

        [Display(Name = "Edit Cloud Storage Accounts", Description = "View, edit, and delete cloud storage accounts.")]
        public bool EditCloudStorageAccounts { get; set; }

        [Display(Name = "Edit Storage Server Groups", Description = "View and edit storage server groups.")]
        public bool EditStorageServerGroups { get; set; }

        [Display(Name = "Edit Storage Servers", Description = "View, edit, and delete storage servers.")]
        public bool EditStorageServers { get; set; }

        /// <summary>
        /// The two access-all flags widen scope rather than add actions. They extend operations to
        /// every agent and group, or to every storage server group, instead of only authorized
        /// ones. Their labels say "Edit All" while the property names say Access.
        /// </summary>
        [Display(Name = "Edit All Agents and Groups", Description = "Authorization to view, create, edit, and delete all agents and groups.")]
        public bool AccessAllGroups { get; set; }

        [Display(Name = "Edit All Storage Server Groups", Description = "Authorization to view, create, edit, and delete all storage server groups.")]
        public bool AccessAllStorageServerGroups { get; set; }
    }
}
