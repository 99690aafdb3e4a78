/*
 * Lightweight role summary: an identifier plus the name, default flag and description from
 * RoleBase, with matching display labels but no permission flags.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Roles
{
    public class RoleViewModel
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
