/*
 * Rejects a SelectionPath name that matches a sibling's name, ignoring case. The siblings come
 * from the parent SelectionPath held in another property.
 */
using ManagementServer.Web.Razor.Models;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ManagementServer.Web.Razor.Validation;

internal class UniqueSelectionNameAttribute : DependentPropertyValidationAttribute
{
    public UniqueSelectionNameAttribute(string parentPropertyName) 
        : base(parentPropertyName, "The {0} must be unique.")
    {
    }

    /// <summary>
    /// Passes when the parent is null or is not a SelectionPath. The validated object's own entry
    /// is skipped by comparing OriginalPath, so for example the value "docs" fails only when a
    /// different child is named "Docs".
    /// </summary>
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        string fieldName = validationContext.MemberName;
        object otherPropertyvalue = GetOtherPropertyValue(validationContext);

        if (otherPropertyvalue == null)
        {
            return ValidationResult.Success;
        }

        SelectionPath parentSelectionPath = otherPropertyvalue as SelectionPath;
        if (parentSelectionPath != null)
        {
            if (parentSelectionPath.Children.Any(
                x => x.OriginalPath != (validationContext.ObjectInstance as SelectionPath).OriginalPath && string.Compare(x.Name, value.ToString(), true) == 0))
            {
                return new ValidationResult(string.Format(ErrorMessageString, validationContext.DisplayName), new string[] { fieldName });
            }
        }

        return ValidationResult.Success;
    }
}
