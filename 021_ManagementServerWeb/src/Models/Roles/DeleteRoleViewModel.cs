/*
 * Shows the identifying fields of a role pending deletion, without the validation rules or
 * permission flags that the form models carry.
 */
namespace ManagementServer.Web.Models.Roles
{
    using System.ComponentModel.DataAnnotations;

    public class DeleteRoleViewModel : BaseViewModel
    {
        public long RoleId { get; set; }

        [Display(Name = "Name")]
        public string RoleName { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }
    }
}
