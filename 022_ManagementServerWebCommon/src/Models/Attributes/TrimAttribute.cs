/*
 * Marker attribute with no members, allowed once per property and inherited by overriding
 * properties.
 */
using System;

namespace ManagementServer.Web.Common.Models.Attributes
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class TrimAttribute : Attribute
    {
    }
}
