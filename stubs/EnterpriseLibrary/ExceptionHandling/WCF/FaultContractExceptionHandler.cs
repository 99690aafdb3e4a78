// Stands in for Microsoft Enterprise Library 5 Exception Handling WCF integration
// (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF.FaultContractExceptionHandler).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF
{
    /// <summary>
    /// Turns the exception into a FaultException&lt;TFault&gt; of the configured fault contract. Each writable property
    /// of the fault is filled from its mapping's source: "{Guid}" is the handling instance id, "{Name}" the exception's
    /// property Name, anything else the literal text; an unmapped property takes the exception's property of its name.
    /// </summary>
    public class FaultContractExceptionHandler : IExceptionHandler
    {
        private readonly Type faultContractType;
        private readonly string exceptionMessage;
        private readonly IDictionary<string, string> mappings;

        public FaultContractExceptionHandler(Type faultContractType, string exceptionMessage, IDictionary<string, string> mappings)
        {
            this.faultContractType = faultContractType;
            this.exceptionMessage = exceptionMessage;
            this.mappings = mappings;
        }

        public Exception HandleException(Exception exception, Guid handlingInstanceId)
        {
            object fault = Activator.CreateInstance(faultContractType);
            foreach (PropertyInfo property in faultContractType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite)
                {
                    continue;
                }
                string source;
                if (!mappings.TryGetValue(property.Name, out source))
                {
                    source = "{" + property.Name + "}";
                }
                object value = source;
                if (source == "{Guid}")
                {
                    value = handlingInstanceId;
                }
                else if (source.StartsWith("{", StringComparison.Ordinal) && source.EndsWith("}", StringComparison.Ordinal))
                {
                    var exceptionProperty = exception.GetType().GetProperty(source.Substring(1, source.Length - 2));
                    if (exceptionProperty == null)
                    {
                        continue;
                    }
                    value = exceptionProperty.GetValue(exception, null);
                }
                if (value != null && !property.PropertyType.IsInstanceOfType(value))
                {
                    value = property.PropertyType == typeof(string) ? value.ToString() : null;
                }
                if (value != null)
                {
                    property.SetValue(fault, value, null);
                }
            }
            var faultExceptionType = typeof(FaultException<>).MakeGenericType(faultContractType);
            return (Exception)Activator.CreateInstance(faultExceptionType, fault, new FaultReason(ExceptionText.Message(exceptionMessage, exception, handlingInstanceId)));
        }
    }
}
