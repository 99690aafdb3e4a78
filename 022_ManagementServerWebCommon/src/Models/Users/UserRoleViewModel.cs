/*
 * Carries only a role's name, labelled "Role" for display.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Users
{
    public class UserRoleViewModel
    {
        [Display(Name = "Role")]
        public string RoleName { get; set; }
    }
}
