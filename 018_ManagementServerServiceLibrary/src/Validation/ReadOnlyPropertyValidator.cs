/*
 * Compares two objects property by property and lazily yields one ValidationDetail for each public
 * property outside changeableProperties whose value differs. Values are compared with
 * object.Equals, so properties that have no Equals override are compared by reference.
 */
using Microsoft.Practices.EnterpriseLibrary.Validation.Integration.WCF;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ManagementServer.Service.Library.Validation
{
    internal static class ReadOnlyPropertyValidator
    {
        internal static IEnumerable<ValidationDetail> ValidateReadOnlyFields<T>(T original, T updated, List<string> changeableProperties)
        {
            // Properties come from original's runtime type, and names are matched exactly; for
            // example, with changeable ["Name"], changing Id from 1 to 2 yields one detail, while
            // a Name change yields none.
            var propertyInfos = original.GetType().GetProperties().Where(x => !changeableProperties.Contains(x.Name));

            foreach (PropertyInfo propertyInfo in propertyInfos)
            {
                object originalValue = propertyInfo.GetValue(original, null);
                object updatedValue = propertyInfo.GetValue(updated, null);
                if (!Equals(originalValue, updatedValue))
                {
                    yield return new ValidationDetail();
                }
            }
        }
    }
}
