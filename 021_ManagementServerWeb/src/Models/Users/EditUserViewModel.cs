/*
 * Backs the user edit form. Name, new password and confirmation are all Required, and Compare
 * makes the confirmation match UserPassword or shows the given mismatch message.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Users
{
    public class EditUserViewModel : BaseUserViewModel
    {
        [Display(Name = "User Name")]
        [Required]
        public string UserName { get; set; }

        [Display(Name = "New Password")]
        [Required]
        public string UserPassword { get; set; }

        [Display(Name = "Confirm New Password")]
        [Required]
        [Compare("UserPassword", ErrorMessage = "The new password and confirmation password do not match.")]
        public string ConfirmPassword { get; set; }
    }
}
