/*
 * Form for editing a user's name and password, and both fields are required.
 */
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Users
{
    public class EditUserViewModel : BaseUserViewModel
    {
        [Display(Name = "User Name")]
        [Required]
        public string UserName { get; set; }

        [Display(Name = "New Password")]
        [Required]
        public string UserPassword { get; set; }

        /// <summary>
        /// Validation fails unless ConfirmPassword exactly equals UserPassword.
        /// </summary>
        [Display(Name = "Confirm New Password")]
        [Required]
        [Compare("UserPassword", ErrorMessage = "The new password and confirmation password do not match.")]
        public string ConfirmPassword { get; set; }
    }
}
