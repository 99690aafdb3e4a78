/*
 * Role form for editing: the shared role fields plus the target role's id.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;

namespace ManagementServer.Web.Common.Models.Roles
{
    public class EditRoleViewModel : BaseRoleViewModel
    {
        public long RoleId { get; set; }
    }
}
