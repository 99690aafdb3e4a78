/*
 * Holds a user-updated notification flag and a new URL.
 */
namespace ManagementServer.Web.Common.Models.Users
{
    public class UsersViewModel
    {
        public bool NotifyUserUpdated { get; set; }
        public string NewUrl { get; set; }
    }
}
