/*
 * Carries role fields for a create request, inheriting everything from RoleBase.
 */
namespace ManagementServer.Web.Common.Models.Roles
{
    public class CreateRoleRequest : RoleBase
    {
    }
}
