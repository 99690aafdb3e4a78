/*
 * Returns a property's Description attribute text, searching inherited attributes too, and falls
 * back to the property name when there is none.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ManagementServer.Common.Extensions
{
    public static class PropertyExtensions
    {
        public static string GetDescription(this PropertyInfo propertyInfo)
        {
            var attributes = propertyInfo.GetCustomAttributes(typeof(DescriptionAttribute), true);
            return attributes.Length > 0 ? (attributes.First() as DescriptionAttribute).Description : propertyInfo.Name;
        }
    }
}
