/*
 * Lets a property carry one member name string, read back through MemberName; at most one per
 * property, and overrides inherit it.
 */
using System;

namespace ManagementServer.Web.Common.Attributes.OData
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class ODataMemberNameAttribute : Attribute
    {
        public ODataMemberNameAttribute(string memberName)
        {
            MemberName = memberName;
        }

        public string MemberName { get; }
    }
}
