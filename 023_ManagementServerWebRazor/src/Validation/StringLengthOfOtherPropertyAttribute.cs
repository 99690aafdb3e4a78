/*
 * Rejects a property when another property's string form is longer than a given maximum. The error
 * is attached to the decorated member.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Razor.Validation;

internal class StringLengthOfOtherPropertyAttribute : DependentPropertyValidationAttribute
{
    public StringLengthOfOtherPropertyAttribute(string otherPropertyName, int maximumLength)
        : base(otherPropertyName, "The {0} must have a maximum length of {1}.")
    {
        MaximumLength = maximumLength;
    }

    public int MaximumLength { get; set; }

    /// <summary>
    /// The decorated value itself is not checked. For example, with MaximumLength 10, an
    /// eleven-character other value gives "The &lt;display name&gt; must have a maximum length of
    /// 10." A null other value passes.
    /// </summary>
    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        string fieldName = validationContext.MemberName;
        object otherPropertyvalue = GetOtherPropertyValue(validationContext);

        if (otherPropertyvalue != null && otherPropertyvalue.ToString().Length > MaximumLength)
        {
            string otherPropertyDisplayName = GetOtherPropertyDisplayName(validationContext);
            return new ValidationResult(string.Format(ErrorMessageString, otherPropertyDisplayName, MaximumLength), new string[] { fieldName });
        }

        return ValidationResult.Success;
    }
}
