/*
 * Adds the role id to the shared role fields for editing.
 */
namespace ManagementServer.Web.Models.Roles
{
    public class EditRoleViewModel : BaseRoleViewModel
    {
        public long RoleId { get; set; }
    }
}
