/*
 * Checks whether a group name is already used by another group under the same parent.
 */
using System.Linq;
using ManagementServer.Database.Model;

namespace ManagementServer.Web.Repositories
{
    public class GroupRepository
    {
        private readonly ManagementServerDatabase database;

        public GroupRepository(ManagementServerDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// Rows whose id equals groupIdToExclude are skipped, so a group's own name does not count
        /// against it. Only groups with the given parent are compared.
        /// </summary>
        internal bool GroupNameExists(string groupName, long? parentGroupId, long? groupIdToExclude = null)
        {
            var group = database.groups.Any(x => x.GroupId != groupIdToExclude && x.GroupName == groupName && x.ParentGroupId == parentGroupId);
            return group;
        }
    }
}
