/*
 * Marker attribute with no data: only its presence on a property matters, at most once and
 * inherited by overrides.
 */
using System;

namespace ManagementServer.Web.Common.Attributes.OData
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SerializeAsNullValueAttribute : Attribute
    {
        public SerializeAsNullValueAttribute()
        {
        }
    }
}
