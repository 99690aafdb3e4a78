/*
 * Summarizes a role by id, name, description and default flag. It leaves out the permission flags
 * and the required and length checks of the form models.
 */
namespace ManagementServer.Web.Models.Roles
{
    using System.ComponentModel.DataAnnotations;

    public class RoleViewModel : BaseViewModel
    {
        public long RoleId { get; set; }

        [Display(Name = "Name")]
        public string RoleName { get; set; }

        [Display(Name = "Default", Description = "The default role for new user registrations.")]
        public bool Default { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }
    }
}
