// Stands in for Microsoft Enterprise Library 5 Validation (Microsoft.Practices.EnterpriseLibrary.Validation:
// ValidationResults, ValidationResult, Validator, ValidationFactory).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    /// <summary>The failures found by a validation; valid when empty.</summary>
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private readonly List<ValidationResult> results = new List<ValidationResult>();

        public bool IsValid
        {
            get { return results.Count == 0; }
        }

        public void AddResult(ValidationResult validationResult)
        {
            results.Add(validationResult);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ValidationResult
    {
        public ValidationResult(string message, object target, string key, string tag, Validator validator)
        {
            Message = message;
            Target = target;
            Key = key;
            Tag = tag;
            Validator = validator;
        }

        public string Message { get; private set; }

        public object Target { get; private set; }

        public string Key { get; private set; }

        public string Tag { get; private set; }

        public Validator Validator { get; private set; }
    }

    public abstract class Validator
    {
        public ValidationResults Validate(object target)
        {
            var results = new ValidationResults();
            DoValidate(target, target, null, results);
            return results;
        }

        public abstract void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults);
    }

    public static class ValidationFactory
    {
        /// <summary>
        /// The validator for a type: the data-annotation attributes on its public properties, and, when the type
        /// itself carries [HasSelfValidation], its [SelfValidation] methods (void M(ValidationResults), public or
        /// not, declared or inherited, except inherited private ones).
        /// </summary>
        public static Validator CreateValidator(Type targetType)
        {
            // The library's CreateValidator also applies Enterprise Library validator attributes
            // and validators from configuration. This stub reads neither, so those rules never
            // produce results here.
            return new TypeValidator(targetType);
        }
    }

    internal class TypeValidator : Validator
    {
        private readonly PropertyInfo[] annotatedProperties;
        private readonly MethodInfo[] selfValidationMethods;

        public TypeValidator(Type targetType)
        {
            annotatedProperties = targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(System.ComponentModel.DataAnnotations.ValidationAttribute), true))
                .ToArray();
            selfValidationMethods = !targetType.IsDefined(typeof(HasSelfValidationAttribute), false)
                ? new MethodInfo[0]
                : targetType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(m => m.IsDefined(typeof(SelfValidationAttribute), false) && m.ReturnType == typeof(void)
                                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(ValidationResults))
                    .ToArray();
        }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            foreach (var property in annotatedProperties)
            {
                object value = property.GetValue(objectToValidate, null);
                var context = new System.ComponentModel.DataAnnotations.ValidationContext(objectToValidate, null, null) { MemberName = property.Name };
                foreach (System.ComponentModel.DataAnnotations.ValidationAttribute attribute in property.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.ValidationAttribute), true))
                {
                    var result = attribute.GetValidationResult(value, context);
                    if (result != null)
                    {
                        validationResults.AddResult(new ValidationResult(result.ErrorMessage, objectToValidate, property.Name, null, this));
                    }
                }
            }
            foreach (var method in selfValidationMethods)
            {
                try
                {
                    method.Invoke(objectToValidate, new object[] { validationResults });
                }
                catch (TargetInvocationException ex)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }
    }
}
