/*
 * Defines the display models for a user. UserViewModel carries id, enabled state, name, email,
 * description, role and storage server group fields, and UserRoleViewModel wraps a role name.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Users
{
    public class UserRoleViewModel
    {
        [Display(Name = "Role")]
        public string RoleName { get; set; }
    }

    public class UserViewModel : BaseViewModel
    {
        public long UserId { get; set; }

        [Display(Name = "Enabled")]
        public bool Enabled { get; set; }

        [Display(Name = "User Name")]
        public string UserName { get; set; }

        [Display(Name = "Email Address")]
        public string EmailAddress { get; set; }

        [Display(Name = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// RoleId and Role.RoleName both display as "Role": the id holds the key and the nested
        /// object holds the readable name.
        /// </summary>
        [Display(Name = "Role")]
        public long RoleId { get; set; }

        public UserRoleViewModel Role { get; set; }

        public bool StorageServerExists { get; set; }

        [Display(Name = "Storage Server Group")]
        public string StorageServerGroup { get; set; }
    }
}
