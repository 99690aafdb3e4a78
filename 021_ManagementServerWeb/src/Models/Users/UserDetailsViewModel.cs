/*
 * Adds a labelled locked-out flag to UserViewModel for the user details view.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Users
{
    public class UserDetailsViewModel : UserViewModel
    {
        [Display(Name = "Locked Out")]
        public bool IsLockedOut { get; set; }
    }
}
