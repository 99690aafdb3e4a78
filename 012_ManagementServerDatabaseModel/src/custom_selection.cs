/*
 * Maps a named custom selection of include and exclude masks to the custom_selection table, with
 * its child paths. The Enterprise Library validator calls Validate through the HasSelfValidation
 * and SelfValidation attributes to check the name. Three policy collections are kept on the object
 * but never mapped to the database.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ValidationResult = Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult;

namespace ManagementServer.Database.Model
{
    [HasSelfValidation]
    [Table("custom_selection")]
    public class custom_selection
    {
        /// <summary>
        /// All four collections are created up front, so items can be added to a new selection
        /// without a null check.
        /// </summary>
        public custom_selection()
        {
            custom_selection_paths = new HashSet<custom_selection_paths>();
            agent_policies = new HashSet<agent_policies>();
            group_policies = new HashSet<group_policies>();
            policies = new HashSet<policy>();
        }

        [Key]
        public long CustomSelectionId { get; set; }

        /// <summary>
        /// AllowEmptyStrings lets an empty name pass DataAnnotations, so only Validate rejects it.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(50)]
        public string CustomSelectionName { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(128)]
        public string Description { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(3072)]
        public string IncludeMask { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(3072)]
        public string ExcludeMask { get; set; }

        public int CustomSelectionType { get; set; }
               
        public virtual ICollection<custom_selection_paths> custom_selection_paths { get; set; }

        /// <summary>
        /// NotMapped, so Entity Framework neither loads nor saves these three collections. They
        /// only hold what calling code puts in them.
        /// </summary>
        [NotMapped]
        public virtual ICollection<agent_policies> agent_policies { get; set; }
        [NotMapped]
        public virtual ICollection<group_policies> group_policies { get; set; }
        [NotMapped]
        public virtual ICollection<policy> policies { get; set; }

        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // A null, empty or whitespace name such as "   " yields only the Required result. The
            // return skips the length check.
            if (string.IsNullOrWhiteSpace(CustomSelectionName))
            {
                results.AddResult(
                    new ValidationResult(LocalizedText.CustomSelectionNameRequired, typeof(custom_selection),
                        "CustomSelectionName", "CustomSelectionNameRequired", null));
                return;
            }
            // Reached only for a name with a non-whitespace character. A 51-character name adds
            // the Length result, in line with the 50-character column.
            if (CustomSelectionName.Length < 1 || CustomSelectionName.Length > 50)
            {
                results.AddResult(
                    new ValidationResult(LocalizedText.CustomSelectionNameLength, typeof(custom_selection),
                        "CustomSelectionName", "CustomSelectionNameLength", null));
            }
        }
    }
}
