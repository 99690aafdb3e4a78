/*
 * Pairs a group's nullable id with its name for display.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Users
{
    public class UserGroupsViewModel
    {
        public long? GroupId { get; set; }
        [Display(Name ="Name")]
        public string GroupName { get; set; }
    }
}
