/*
 * Maps the policy table and its related rows: agent and group assignments, selections and custom
 * selections, plus one device, schedule and settings record. The class also carries Enterprise
 * Library self-validation. Validate checks the name and description and adds localized results to
 * the caller's collection rather than throwing.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using System;
using ManagementServer.Database.Model.Localization;
using ValidationResult = Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult;

namespace ManagementServer.Database.Model
{
    [Table("policy")]
    [HasSelfValidation]
    public class policy
    {
        public policy()
        {
            // Each collection starts empty so code can add related rows to a new policy without
            // null checks.
            agent_policies = new HashSet<agent_policies>();
            group_policies = new HashSet<group_policies>();
            policy_selections = new HashSet<policy_selections>();
            policy_custom_selections = new HashSet<policy_custom_selection>();
        }

        [Key]
        public long PolicyId { get; set; }

        /// <summary>
        /// AllowEmptyStrings lets the data-annotation check accept an empty name; Validate still
        /// rejects blank or whitespace-only names.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        [Index("UK_policy_PolicyName", IsUnique = true)]
        public string PolicyName { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(200)]
        public string Description { get; set; }

        public DateTime CreationDate { get; set; }

        public DateTime LastModified { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string OwnerName { get; set; }

        public int PolicySelectionType { get; set; }

        public virtual ICollection<agent_policies> agent_policies { get; set; }
        public virtual ICollection<group_policies> group_policies { get; set; }
        /// <summary>
        /// The device, schedule and settings links are single references, so a policy has at most
        /// one of each.
        /// </summary>
        public virtual policy_device policy_device { get; set; }
        public virtual policy_schedule policy_schedule { get; set; }
        public virtual ICollection<policy_selections> policy_selections { get; set; }
        public virtual policy_settings policy_settings { get; set; }
        public virtual ICollection<policy_custom_selection> policy_custom_selections { get; set; }

        /// <summary>
        /// Because the class has HasSelfValidation, Enterprise Library calls this method. Each
        /// failed check adds one result carrying the message, the policy type, the member name and
        /// a key. The method returns nothing and stops at no error.
        /// </summary>
        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            if (string.IsNullOrWhiteSpace(PolicyName))
            {
                results.AddResult(new ValidationResult(LocalizedText.PolicyNameRequired, typeof(policy), "PolicyName", "PolicyNameRequired", null));
            }
            else if (PolicyName.Length <= 0 || PolicyName.Length > 50)
            {
                results.AddResult(new ValidationResult(LocalizedText.PolicyNameLength, typeof(policy), "PolicyName", "PolicyNameLength", null));
            }

            // The description is checked separately from the name, so one call can report both.
            // For example, a whitespace-only name and a 201-character description add
            // PolicyNameRequired and PolicyDescriptionLength.
            if (string.IsNullOrWhiteSpace(Description))
            {
                results.AddResult(new ValidationResult(LocalizedText.PolicyDescriptionRequired, typeof(policy), "Description", "PolicyDescriptionRequired", null));
            }
            else if (Description.Length <= 0 || Description.Length > 200)
            {
                results.AddResult(new ValidationResult(LocalizedText.PolicyDescriptionLength, typeof(policy), "Description", "PolicyDescriptionLength", null));
            }
        }
    }
}
