/*
 * Role form for creation, adding nothing to the BaseRoleViewModel fields.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Roles
{
    public class CreateRoleViewModel : BaseRoleViewModel
    {
    }
}
