/*
 * Base controller for OData endpoints. It checks a PATCH-style Delta against the stored entity and
 * adds a ModelState error for each change the caller may not make. Changed properties outside the
 * allowed list are compared by value, so resending an unchanged value passes.
 */
using Humanizer;
using Microsoft.AspNet.OData;
using System.Collections.Generic;
using System.Linq;

namespace ManagementServer.Web.OData.Endpoints
{
    public abstract class ODataEndpointBase : ODataController
    {
        /// <summary>
        /// A null changeableProperties exempts no property. additionalPermissionsRequiredProperties
        /// maps a property name to the first argument of the permission message.
        /// </summary>
        internal void ValidateReadOnlyFields<T>(Delta<T> delta, T original, List<string> changeableProperties, Dictionary<string, string> additionalPermissionsRequiredProperties = null) where T : class, new()
        {
            IEnumerable<string> changedProperties = delta.GetChangedPropertyNames();
            IEnumerable<string> readOnlyChangedProperties = changedProperties;
            if (changeableProperties != null)
            {
                // Example: with changeable ["Name"] and a delta touching Name and Email, only
                // Email is checked below.
                readOnlyChangedProperties = changedProperties.Except(changeableProperties);
            }

            foreach (string readOnlyChangedProperty in readOnlyChangedProperties)
            {
                bool permitted = true;
                bool authorized = true;
                // A changed name whose value the delta cannot supply is treated as read-only.
                if (!delta.TryGetPropertyValue(readOnlyChangedProperty, out object newPropertyValue))
                {
                    permitted = false;
                }
                else
                {
                    // Reads the current value by reflection on the runtime type. Static Equals
                    // compares boxed values by value and copes with nulls, so 5 against 5 counts
                    // as no change.
                    object oldPropertyValue = original.GetType().GetProperty(readOnlyChangedProperty).GetValue(original);
                    if (!Equals(newPropertyValue, oldPropertyValue))
                    {
                        // A differing property listed in the permission map gets the permission
                        // error; any other differing property gets the read-only error.
                        if (additionalPermissionsRequiredProperties == null || !additionalPermissionsRequiredProperties.ContainsKey(readOnlyChangedProperty))
                        {
                            permitted = false;
                        }
                        else
                        {
                            authorized = false;
                        }
                    }
                }
                // At most one error is added per property.
                if (!permitted)
                {
                    ModelState.AddModelError(readOnlyChangedProperty, string.Format(Common.Resources.SharedResources.IsReadOnlyOnceSetAndCannotBeChanged, readOnlyChangedProperty));
                }
                else if (!authorized)
                {
                    ModelState.AddModelError(readOnlyChangedProperty, string.Format(Common.Resources.SharedResources.TheUserMustBeGrantedPermissionToInOrderToChangeTheProperty, additionalPermissionsRequiredProperties[readOnlyChangedProperty], readOnlyChangedProperty));
                }
            }
        }
    }
}
