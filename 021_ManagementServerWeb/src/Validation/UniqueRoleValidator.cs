using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.Roles;

namespace ManagementServer.Web.Validation
{
    /// <summary>
    /// The web server's side of the role name check (the Blazor UI's asks this API): a name is
    /// taken when a stored role has it.
    /// </summary>
    public class UniqueRoleValidator : IUniqueRoleValidator
    {
        private readonly ManagementServerDatabase database;

        public UniqueRoleValidator(ManagementServerDatabase database)
        {
            this.database = database;
        }

        public Task<bool> RoleNameExistsAsync(string roleName, CancellationToken cancellationToken)
        {
            return Task.FromResult(database.roles.Any(x => x.RoleName == roleName));
        }
    }
}
