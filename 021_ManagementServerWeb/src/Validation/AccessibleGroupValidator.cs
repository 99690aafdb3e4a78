using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Web.Common.Models.Validator;
using ManagementServer.Web.Services;

namespace ManagementServer.Web.Validation
{
    /// <summary>
    /// A group is accessible when it exists and the signed-in user may reach it.
    /// </summary>
    public class AccessibleGroupValidator : IAccessibleGroupValidator
    {
        private readonly UserService userService;

        public AccessibleGroupValidator(UserService userService)
        {
            this.userService = userService;
        }

        public Task<bool> IsAccessible(long groupId, CancellationToken cancellationToken)
        {
            return Task.FromResult(userService.IsGroupAccessible(groupId));
        }
    }
}
