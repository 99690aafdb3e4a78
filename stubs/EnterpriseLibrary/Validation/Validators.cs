// Stands in for Microsoft Enterprise Library 5 Validation (Microsoft.Practices.EnterpriseLibrary.Validation.Validators:
// the self-validation attributes).
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Validation.Validators
{
    /// <summary>Marks a type whose [SelfValidation] methods take part in its validation.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public sealed class HasSelfValidationAttribute : Attribute
    {
    }

    /// <summary>Marks a method void M(ValidationResults) that validates its own object.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = false)]
    public sealed class SelfValidationAttribute : Attribute
    {
    }
}
