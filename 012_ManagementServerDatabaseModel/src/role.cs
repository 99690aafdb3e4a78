/*
 * Maps the roles table. A role is a named set of boolean permissions: view and edit rights per
 * area, job start, restore and stop rights, access-all scopes and password reset. The role is
 * shared by its users. The creation and modification times default to the current UTC time when an
 * instance is built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("roles")]
    public class role
    {
        /// <summary>
        /// Initializers run on every construction, including when Entity Framework builds an entity
        /// from a row; loaded values then overwrite them.
        /// </summary>
        public DateTime CreationDate { get; set; } = DateTime.UtcNow;

        public DateTime LastModified { get; set; } = DateTime.UtcNow;

        public role()
        {
            // Starting with an empty set keeps users non-null on a new role.
            users = new HashSet<user>();
        }

        /// <summary>
        /// This has no Key attribute; Entity Framework takes RoleId as the key by its
        /// class-name-plus-Id convention.
        /// </summary>
        public long RoleId { get; set; }

        public bool Default { get; set; }

        /// <summary>
        /// The unique index allows only one role per name, including only one empty name.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(128)]
        [Index("UK_roles_RoleName", IsUnique = true)]
        public string RoleName { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(128)]
        public string Description { get; set; }

        /// <summary>
        /// Each permission is a non-nullable bool, so a new role starts with every permission false
        /// until set.
        /// </summary>
        public bool ViewAgentsAndGroups { get; set; }
        public bool ViewUsers { get; set; }
        public bool ViewRoles { get; set; }
        public bool ViewAlerts { get; set; }
        public bool ViewReports { get; set; }
        public bool ViewDashboard { get; set; }
        public bool ViewBackupJobs { get; set; }
        public bool ViewJobHistory { get; set; }
        public bool ViewBackupLogs { get; set; }
        public bool ViewSettings { get; set; }
        public bool ViewCloudStorageAccounts { get; set; }
        public bool ViewStorageServers { get; set; }
        public bool ViewStorageServerDetails { get; set; }
        public bool ViewStorageServerGroups { get; set; }

        public bool EditGroups { get; set; }
        public bool EditUsers { get; set; }
        public bool EditRoles { get; set; }
        public bool EditAlerts { get; set; }
        public bool EditReports { get; set; }
        public bool EditAgents { get; set; }
        public bool EditDashboard { get; set; }
        public bool EditBackupJobs { get; set; }
        public bool EditSettings { get; set; }
        public bool EditCloudStorageAccounts { get; set; }
        public bool EditStorageServers { get; set; }
        public bool EditStorageServerGroups { get; set; }

        public bool StartBackupJobs { get; set; }
        public bool CreateRestoreJobs { get; set; }
        public bool StopJobs { get; set; }

        public bool AccessAllGroups { get; set; }

        public bool AccessAllStorageServerGroups { get; set; }
        public bool AccessAllStorageServers { get; set; }

        public bool ResetUserPasswords { get; set; }

        public virtual ICollection<user> users { get; set; }
    }
}
