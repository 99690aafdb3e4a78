/*
 * Marker attribute with no data, placed at most once on a property and inherited by overrides.
 */
using System;

namespace ManagementServer.Web.Common.Attributes.OData
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SerializeNullValueAttribute : Attribute
    {
        public SerializeNullValueAttribute()
        {
        }
    }
}
