/*
 * Checks asynchronously whether a group, given by its id, is accessible.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Common.Models.Validator
{
    public interface IAccessibleGroupValidator
    {
        Task<bool> IsAccessible(long groupId, CancellationToken cancellationToken);
    }
}
