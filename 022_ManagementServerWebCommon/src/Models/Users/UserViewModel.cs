/*
 * Describes a user as shown in the web UI, keyed by UserId.
 */
using ManagementServer.Database.Model;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Users
{
    public class UserViewModel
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
        /// RoleId holds the chosen role, while Role below carries that role's name for display.
        /// </summary>
        [Display(Name = "Role")]
        public long RoleId { get; set; }
        public UserRoleViewModel Role { get; set; }
        public bool StorageServerExists { get; set; }
        /// <summary>
        /// This holds a group name rather than an id, which matches how the delete checks compare
        /// groups.
        /// </summary>
        [Display(Name = "Storage Server Group")]
        public string StorageServerGroup { get; set; }
    }
}
