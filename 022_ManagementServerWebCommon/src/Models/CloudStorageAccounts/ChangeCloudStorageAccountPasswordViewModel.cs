/*
 * Password change form model validated entirely by data annotations: each field is required and at
 * most 64 characters, the current password also goes through the CloudStorageAccountPassword
 * attribute given the CloudStorageAccountId property name, and ConfirmPassword must equal
 * NewPassword.
 */
using ManagementServer.Web.Common.Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class ChangeCloudStorageAccountPasswordViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Current Password")]
        [Required]
        [StringLength(64)]
        [UIHint("Password")]
        [CloudStorageAccountPassword(nameof(CloudStorageAccountId), ErrorMessage = "The current password is incorrect.")]
        public string CurrentPassword { get; set; }

        [Display(Name = "New Password")]
        [Required]
        [StringLength(64)]
        [UIHint("Password")]
        public string NewPassword { get; set; }

        [Display(Name = "Confirm Password")]
        [Required]
        [StringLength(64)]
        [UIHint("Password")]
        [Compare(nameof(NewPassword), ErrorMessage = "The new password and confirmation password do not match.")]
        public string ConfirmPassword { get; set; }
    }
}
