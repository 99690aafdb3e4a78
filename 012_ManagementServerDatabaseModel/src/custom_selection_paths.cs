/*
 * Maps one path of a custom selection to the custom_selection_paths table. Validate checks
 * SelectionPath through the same self-validation pattern as custom_selection.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ManagementServer.Database.Model.Localization;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using ValidationResult = Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult;

namespace ManagementServer.Database.Model
{
    [HasSelfValidation]
    [Table("custom_selection_paths")]
    public class custom_selection_paths
    {
        [Key]
        public long CustomSelectionPathId { get; set; }

        /// <summary>
        /// Matches custom_selection's key name, so by convention it is the foreign key behind the
        /// custom_selection navigation.
        /// </summary>
        public long CustomSelectionId { get; set; }

        /// <summary>
        /// At most one character.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [StringLength(1)]
        public string SelectionType { get; set; }

        [Required(AllowEmptyStrings = true)]
        [StringLength(512)]
        public string SelectionPath { get; set; }

        public virtual custom_selection custom_selection { get; set; }

        [SelfValidation]
        public void Validate(ValidationResults results)
        {
            // A null or whitespace path yields only the Required result, and the return skips the
            // length check.
            if (string.IsNullOrWhiteSpace(SelectionPath))
            {
                results.AddResult(
                    new ValidationResult(LocalizedText.CustomSelectionPathRequired, typeof(custom_selection_paths),
                        "SelectionPath", "CustomSelectionPathRequired", null));
                return;
            }
            // Validation caps the path at 50 characters, tighter than the 512-character column, so
            // a 60-character path is rejected here even though it would fit the column.
            if (SelectionPath.Length < 1 || SelectionPath.Length > 50)
            {
                results.AddResult(
                    new ValidationResult(LocalizedText.CustomSelectionPathLength, typeof(custom_selection_paths),
                        "SelectionPath", "CustomSelectionPathLength", null));
            }
        }
    }
}
