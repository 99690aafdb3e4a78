/*
 * Base class for validation attributes that judge one property by another property named in the
 * constructor. It looks that property up by reflection on the runtime type of the object being
 * validated.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace ManagementServer.Web.Razor.Validation;

internal abstract class DependentPropertyValidationAttribute : ValidationAttribute
{
    public DependentPropertyValidationAttribute(string otherPropertyName, string errorMessage) : base(errorMessage)
    {
        OtherPropertyName = otherPropertyName;
    }

    public string OtherPropertyName { get; set; }

    /// <summary>
    /// Returns null when no public property has that name, so a misspelled name quietly counts as
    /// no value.
    /// </summary>
    internal object GetOtherPropertyValue(ValidationContext validationContext)
    {
        // Get the path/name property, using .NET reflection
        PropertyInfo pathNamePropertyInfo = validationContext.ObjectType.GetProperty(OtherPropertyName);
        if (pathNamePropertyInfo != null)
        {
            return pathNamePropertyInfo.GetValue(validationContext.ObjectInstance, null);
        }
        return null;
    }

    /// <summary>
    /// Uses the name from a DisplayAttribute when there is one, which may be localized. Otherwise
    /// it returns the raw property name.
    /// </summary>
    internal string GetOtherPropertyDisplayName(ValidationContext validationContext)
    {
        PropertyInfo pathNamePropertyInfo = validationContext.ObjectType.GetProperty(OtherPropertyName);
        if (pathNamePropertyInfo == null)
        {
            return OtherPropertyName;
        }
        else
        {
            DisplayAttribute displayAttribute = pathNamePropertyInfo.GetCustomAttributes(typeof(DisplayAttribute), true).FirstOrDefault() as DisplayAttribute;
            return displayAttribute == null ? OtherPropertyName : displayAttribute.GetName();
        }
    }
}
