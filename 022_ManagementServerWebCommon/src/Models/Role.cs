namespace ManagementServer.Web.Common.Models
{
    using System;

    /// <summary>
    /// User roles.
    /// </summary>
    public class Role
    {
        /// <summary>Gets or sets the role id.</summary>
        public long RoleId { get; set; }

        /// <summary>Gets or sets the default flag.</summary>
        public bool Default { get; set; }

        /// <summary>Gets or sets the role name.</summary>
        public string RoleName { get; set; }

        /// <summary>Gets or sets the description.</summary>
        public string Description { get; set; }

        /// <summary>Gets or sets the creation date.</summary>
        public DateTime CreationDate { get; set; }

        /// <summary>Gets or sets the last modified date.</summary>
        public DateTime LastModified { get; set; }

        /// <summary>Gets or sets the view agents and groups flag.</summary>
        public bool ViewAgentsAndGroups { get; set; }

        /// <summary>Gets or sets the view users flag.</summary>
        public bool ViewUsers { get; set; }

        /// <summary>Gets or sets the view roles flag.</summary>
        public bool ViewRoles { get; set; }

        /// <summary>Gets or sets the view alerts flag.</summary>
        public bool ViewAlerts { get; set; }

        /// <summary>Gets or sets the view reports flag.</summary>
        public bool ViewReports { get; set; }

        /// <summary>Gets or sets the view dashboard flag.</summary>
        public bool ViewDashboard { get; set; }

        /// <summary>Gets or sets the view backup jobs flag.</summary>
        public bool ViewBackupJobs { get; set; }

        /// <summary>Gets or sets the view job history flag.</summary>
        public bool ViewJobHistory { get; set; }

        /// <summary>Gets or sets the view backup logs flag.</summary>
        public bool ViewBackupLogs { get; set; }

        /// <summary>Gets or sets the view settings flag.</summary>
        public bool ViewSettings { get; set; }

        /// <summary>Gets or sets the view storage servers flag.</summary>
        public bool ViewStorageServers { get; set; }

        /// <summary>Gets or sets the edit groups flag.</summary>
        public bool EditGroups { get; set; }

        /// <summary>Gets or sets the edit users flag.</summary>
        public bool EditUsers { get; set; }

        /// <summary>Gets or sets the edit roles flag.</summary>
        public bool EditRoles { get; set; }

        /// <summary>Gets or sets the edit alerts flag.</summary>
        public bool EditAlerts { get; set; }

        /// <summary>Gets or sets the edit reports flag.</summary>
        public bool EditReports { get; set; }

        /// <summary>Gets or sets the edit agents flag.</summary>
        public bool EditAgents { get; set; }

        /// <summary>Gets or sets the edit dashboard flag.</summary>
        public bool EditDashboard { get; set; }

        /// <summary>Gets or sets the edit backup jobs flag.</summary>
        public bool EditBackupJobs { get; set; }

        /// <summary>Gets or sets the edit settings flag.</summary>
        public bool EditSettings { get; set; }

        /// <summary>Gets or sets the edit storage servers flag.</summary>
        public bool EditStorageServers { get; set; }

        /// <summary>Gets or sets the start backup jobs flag.</summary>
        public bool StartBackupJobs { get; set; }

        /// <summary>Gets or sets the create restore jobs flag.</summary>
        public bool CreateRestoreJobs { get; set; }

        /// <summary>Gets or sets the stop jobs flag.</summary>
        public bool StopJobs { get; set; }

        /// <summary>Gets or sets the access all groups flag.</summary>
        public bool AccessAllGroups { get; set; }
    }
}
