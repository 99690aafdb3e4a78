/*
 * Checks that a group name is free under a parent group, and can leave one group id out of the
 * check.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Common.Models.Groups
{
    public interface IUniqueGroupValidator
    {
        Task<bool> GroupNameDoesNotExistAsync(string groupName, long? parentGroupId,  CancellationToken cancellationToken, long? groupIdToExclude = null);
    }
}
