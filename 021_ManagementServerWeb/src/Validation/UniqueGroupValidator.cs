using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Groups;

namespace ManagementServer.Web.Validation
{
    /// <summary>
    /// The web server's side of the group name check (the Blazor UI's asks this API): a name is
    /// free when no other group under the same parent (or among the top groups, without a
    /// parent) has it.
    /// </summary>
    public class UniqueGroupValidator : IUniqueGroupValidator
    {
        private readonly ManagementServerDatabase database;

        public UniqueGroupValidator(ManagementServerDatabase database)
        {
            this.database = database;
        }

        public Task<bool> GroupNameDoesNotExistAsync(string groupName, long? parentGroupId, CancellationToken cancellationToken, long? groupIdToExclude = null)
        {
            var siblings = database.groups.Where(x => x.GroupName == groupName);
            siblings = parentGroupId.HasValue ? siblings.Where(x => x.ParentGroupId == parentGroupId) : siblings.Where(x => x.ParentGroupId == null);
            if (groupIdToExclude.HasValue)
            {
                siblings = siblings.Where(x => x.GroupId != groupIdToExclude.Value);
            }

            return Task.FromResult(!siblings.Any());
        }
    }
}
