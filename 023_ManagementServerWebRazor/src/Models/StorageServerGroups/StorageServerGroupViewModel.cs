/*
 * Equality and hashing use GroupId alone, so this view model equals any StorageServerGroup that
 * has the same id.
 */
using ManagementServer.Service.BLL.Models;

namespace ManagementServer.Web.Razor.Models.StorageServerGroups
{
    public class StorageServerGroupViewModel : StorageServerGroup
    {
        public override bool Equals(object obj)
        {
            return obj is StorageServerGroup storageServerGroup &&
                   GroupId == storageServerGroup.GroupId;
        }

        public override int GetHashCode()
        {
            return GroupId.GetHashCode();
        }
    }
}
