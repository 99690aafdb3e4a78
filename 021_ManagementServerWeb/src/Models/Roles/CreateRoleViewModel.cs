/*
 * Uses the shared role fields unchanged for the role creation form.
 */
namespace ManagementServer.Web.Models.Roles
{
    public class CreateRoleViewModel : BaseRoleViewModel
    {
    }
}
