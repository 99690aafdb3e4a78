/*
 * Entity for the groups table: a group that may sit under a parent group through ParentGroupId and
 * links to its actions, agents, notes, policies, users, child groups, installers and certificates.
 * It also validates itself, adding localized results for name and description when an Enterprise
 * Library validator built for this type runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ValidationResult = Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult;

namespace ManagementServer.Database.Model
{
    [HasSelfValidation]
    [Table("groups")]
    public class group
    {
        /// <summary>
        /// Collections start empty so related rows can be added to a new group before saving;
        /// GroupSoftwarePublisherCertificates is not set here and starts null.
        /// </summary>
        public group()
        {
            this.actions = new HashSet<action>();
            this.agents = new HashSet<agent>();
            this.dashboard_configuration_groups = new HashSet<dashboard_configuration_groups>();
            this.group_notes = new HashSet<group_notes>();
            this.group_policies = new HashSet<group_policies>();
            this.users = new HashSet<user>();
            this.Children = new HashSet<group>();
            this.BackupClientSetupInstallers = new HashSet<BackupClientSetupInstaller>();
            this.GroupBackupClientSetupInstallersCaches = new HashSet<GroupBackupClientSetupInstallersCaches>();
        }

        public long GroupId { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(64)]
        [Index("IX_groups_GroupName")]
        public string GroupName { get; set; }

        [StringLength(50)]
        public string Description { get; set; }
        public long? ParentGroupId { get; set; }

        [ForeignKey("ParentGroupId")]
        public virtual group Parent { get; set; }

        #region Virtual Collections
        public virtual ICollection<GroupBackupClientSetupInstallersCaches> GroupBackupClientSetupInstallersCaches { get; set; }
        public virtual ICollection<action> actions { get; set; }
        public virtual ICollection<agent> agents { get; set; }
        public virtual ICollection<dashboard_configuration_groups> dashboard_configuration_groups { get; set; }
        public virtual ICollection<group_notes> group_notes { get; set; }
        public virtual ICollection<group_policies> group_policies { get; set; }
        public virtual ICollection<user> users { get; set; }
        public virtual ICollection<group> Children { get; set; }
        public virtual ICollection<BackupClientSetupInstaller> BackupClientSetupInstallers { get; set; }

        public virtual ICollection<GroupSoftwarePublisherCertificate> GroupSoftwarePublisherCertificates { get; set; }
        #endregion

        #region Validation
        /// <summary>
        /// The name check adds at most one result and the description check is separate, so one
        /// call adds zero to two results.
        /// </summary>
        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // Null, empty or whitespace names get GroupNameRequired; any other name over 20
            // characters gets GroupNameLength, so a 21-character name fails here even though the
            // column allows 64.
            if (string.IsNullOrWhiteSpace(this.GroupName))
            {
                // The member name and tag become the Key and Tag of the ValidationDetail that
                // EntityValidator adds to its fault.
                results.AddResult(new ValidationResult(
                    Localization.LocalizedText.GroupNameRequired, typeof(group), "GroupName", "GroupNameRequired", null));
            }
            else if (this.GroupName.Length <= 0 || this.GroupName.Length > 20)
            {
                results.AddResult(new ValidationResult(
                    Localization.LocalizedText.GroupNameLength, typeof(group), "GroupName", "GroupNameLength", null));
            }

            // A whitespace-only description skips this check at any length; otherwise 51 or more
            // characters gets GroupDescriptionLength.
            if (!string.IsNullOrWhiteSpace(this.Description) && this.Description.Length > 50)
            {
                results.AddResult(new ValidationResult(
                    Localization.LocalizedText.GroupDescriptionLength, typeof(group), "Description", "GroupDescriptionLength", null));
            }
        }
        #endregion
    }
}
