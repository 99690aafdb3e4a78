/*
 * Form for changing a cloud storage account password, validated only by data annotations: every
 * field is required and at most 64 characters long.
 */
using ManagementServer.Web.Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
	public class ChangeCloudStorageAccountPasswordViewModel : BaseViewModel
	{
		public long CloudStorageAccountId { get; set; }

		[Display(Name = "Current Password")]
		[Required]
        [StringLength(64)]
        [UIHint("Password")]
		[CloudStorageAccountPassword("CloudStorageAccountId", ErrorMessage = "The current password is incorrect.")]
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
		[Compare("NewPassword", ErrorMessage = "The new password and confirmation password do not match.")]
		public string ConfirmPassword { get; set; }
	}
}
