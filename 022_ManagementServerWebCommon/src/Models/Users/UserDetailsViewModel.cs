/*
 * User view extended with whether the account is locked out.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Users
{
    public class UserDetailsViewModel : UserViewModel
    {
        [Display(Name = "Locked Out")]
        public bool IsLockedOut { get; set; }
    }
}
