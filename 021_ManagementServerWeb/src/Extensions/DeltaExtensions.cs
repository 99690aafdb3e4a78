/*
 * Copies the changed values of an OData Delta onto a separate object by matching property names
 * through reflection.
 */
using Microsoft.AspNet.OData;
using System.Reflection;

namespace ManagementServer.Web.Extensions
{
    public static class DeltaExtensions
    {
        /// <summary>
        /// TObject needs a public, writable property for each changed name, with a type that
        /// accepts the delta's value.
        /// </summary>
        public static void Patch<TDelta, TObject>(this Delta<TDelta> delta, TObject objectToUpdate) where TDelta : class
        {
            foreach (string propertyName in delta.GetChangedPropertyNames())
            {
                // Changed names without a retrievable value are skipped, leaving the target
                // property untouched.
                if (!delta.TryGetPropertyValue(propertyName, out object newValue))
                {
                    continue;
                }

                PropertyInfo propertyInfo = typeof(TObject).GetProperty(propertyName);
                propertyInfo.SetValue(objectToUpdate, newValue, null);
            }
        }
    }
}
