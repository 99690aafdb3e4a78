/*
 * Checks asynchronously whether a role name matches an existing role.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Common.Models.Roles
{
    public interface IUniqueRoleValidator
    {
        Task<bool> RoleNameExistsAsync(string roleName, CancellationToken cancellationToken);
    }
}
