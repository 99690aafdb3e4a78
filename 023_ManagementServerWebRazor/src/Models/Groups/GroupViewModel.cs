/*
 * Treats any Group with the same GroupId as equal, and hashes by GroupId so that hash-based
 * collections stay consistent.
 */
using ManagementServer.Web.Common.Models;

namespace ManagementServer.Web.Razor.Models.Groups
{
    public class GroupViewModel : Group
    {
        public override bool Equals(object obj)
        {
            return obj is Group group && GroupId == @group.GroupId;
        }

        public override int GetHashCode()
        {
            return GroupId.GetHashCode();
        }
    }
}
