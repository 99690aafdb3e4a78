/*
 * Holds a role: its name, description, timestamps and a set of boolean permission flags for
 * viewing, editing and running jobs, plus access to all groups. Validate checks the name and
 * description through the Enterprise Library self-validation hook. Equality compares the id, the
 * name, the description and every permission flag. It works against another Role and also against
 * the database model role, so a Role can be compared directly with a model row. The creation and
 * modification dates take no part in it.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ManagementServer.Database.Model.Localization;

namespace ManagementServer.Service.BLL
{
    [HasSelfValidation]
    public class Role
    {
        public long RoleId { get; set; }
        public string RoleName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// CreationDate and LastModified appear in neither Equals overload, so two roles that
        /// differ only in these dates compare equal.
        /// </summary>
        public DateTime CreationDate { get; set; }
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Each permission flag defaults to false, so a new Role grants nothing until its flags are
        /// set.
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

        public bool StartBackupJobs { get; set; }
        public bool CreateRestoreJobs { get; set; }
        public bool StopJobs { get; set; }

        public bool AccessAllGroups { get; set; }

        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // Name and description are checked on their own, so a role missing both gets two
            // results; a whitespace-only name such as three spaces gets the Required error, not
            // the Length one.
            if (string.IsNullOrWhiteSpace(this.RoleName))
            {
                results.AddResult(new ValidationResult(LocalizedText.RoleNameRequired, typeof(Role), "RoleName", "RoleNameRequired", null));
            }
            else if (this.RoleName.Length < 1 || this.RoleName.Length > 128)
            {
                results.AddResult(new ValidationResult(LocalizedText.RoleNameLength, typeof(Role), "RoleName", "RoleNameLength", null));
            }
            // The description is required too, with the same 128-character limit as the name.
            if (string.IsNullOrWhiteSpace(this.Description))
            {
                results.AddResult(new ValidationResult(LocalizedText.RoleDescriptionRequired, typeof(Role), "Description", "RoleDescriptionRequired", null));
            }
            else if (this.Description.Length < 1 || this.Description.Length > 128)
            {
                results.AddResult(new ValidationResult(LocalizedText.RoleDescriptionLength, typeof(Role), "Description", "RoleDescriptionLength", null));
            }
        }

        /// <summary>
        /// Accepts a Role or a database model role and passes each to the matching typed overload;
        /// null or any other type is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If parameter cannot be cast to object with same type as this then they are not equal
            if (obj == null)
                return false;
            // Both type tests must fail before this returns false, so a model role is not rejected
            // just because it is not a Role.
            if (obj is Role == false && obj is Database.Model.role == false)
                return false;

            // Pattern matching binds the Role directly; otherwise the earlier test guarantees that
            // obj is a model role, so the cast cannot fail.
            if (obj is Role otherRole)
                return Equals(otherRole);
            return Equals((Database.Model.role)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares field by field with the other Role; the strings use ordinal, case-sensitive ==,
        /// so "Admin" and "admin" make different roles.
        /// </summary>
        public bool Equals(Role r)
        {
            // Casting to object makes this a plain reference null test rather than a call to any
            // equality operator.
            if ((r as object) == null)
                return false;
            else
                return (RoleId == r.RoleId && RoleName == r.RoleName && Description == r.Description && AccessAllGroups == r.AccessAllGroups && CreateRestoreJobs == r.CreateRestoreJobs && 
                    EditAgents == r.EditAgents && EditAlerts == r.EditAlerts && EditBackupJobs == r.EditBackupJobs && EditDashboard == r.EditDashboard && EditGroups == r.EditGroups &&
                    EditReports == r.EditReports && EditRoles == r.EditRoles && EditSettings == r.EditSettings && EditCloudStorageAccounts == r.EditCloudStorageAccounts && EditStorageServers == r.EditStorageServers && 
                    EditUsers == r.EditUsers && StartBackupJobs == r.StartBackupJobs && StopJobs == r.StopJobs && ViewAgentsAndGroups == r.ViewAgentsAndGroups && ViewAlerts == r.ViewAlerts && 
                    ViewBackupJobs == r.ViewBackupJobs && ViewBackupLogs == r.ViewBackupLogs && ViewDashboard == r.ViewDashboard && ViewJobHistory == r.ViewJobHistory && 
                    ViewReports == r.ViewReports && ViewRoles == r.ViewRoles && ViewSettings == r.ViewSettings && ViewCloudStorageAccounts == r.ViewCloudStorageAccounts && ViewStorageServers == r.ViewStorageServers && 
                    ViewStorageServerDetails == r.ViewStorageServerDetails && ViewUsers == r.ViewUsers);
        }

        /// <summary>
        /// Runs the same comparison against the database model role, using its fields of the same
        /// names; a null model role is never equal.
        /// </summary>
        public bool Equals(Database.Model.role r)
        {
            if ((r as object) == null)
                return false;
            else
                return (RoleId == r.RoleId && RoleName == r.RoleName && Description == r.Description && AccessAllGroups == r.AccessAllGroups && CreateRestoreJobs == r.CreateRestoreJobs &&
                        EditAgents == r.EditAgents && EditAlerts == r.EditAlerts && EditBackupJobs == r.EditBackupJobs && EditDashboard == r.EditDashboard && EditGroups == r.EditGroups &&
                        EditReports == r.EditReports && EditRoles == r.EditRoles && EditSettings == r.EditSettings && EditCloudStorageAccounts == r.EditCloudStorageAccounts && EditStorageServers == r.EditStorageServers &&
                        EditUsers == r.EditUsers && StartBackupJobs == r.StartBackupJobs && StopJobs == r.StopJobs && ViewAgentsAndGroups == r.ViewAgentsAndGroups && ViewAlerts == r.ViewAlerts &&
                        ViewBackupJobs == r.ViewBackupJobs && ViewBackupLogs == r.ViewBackupLogs && ViewDashboard == r.ViewDashboard && ViewJobHistory == r.ViewJobHistory &&
                        ViewReports == r.ViewReports && ViewRoles == r.ViewRoles && ViewSettings == r.ViewSettings && ViewCloudStorageAccounts == r.ViewCloudStorageAccounts &&
                        ViewStorageServers == r.ViewStorageServers && ViewStorageServerDetails == r.ViewStorageServerDetails && ViewUsers == r.ViewUsers);
        }
    }
}
