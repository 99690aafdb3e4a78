/*
 * Carries a role's id, name and description for a delete page; only name and description get
 * display labels.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace ManagementServer.Web.Common.Models.Roles
{
    public class DeleteRoleViewModel
    {
        public long RoleId { get; set; }
        
        [Display(Name = "Name")]
        public string RoleName { get; set; }
        
        [Display(Name = "Description")]
        public string Description { get; set; }
    }
}
