/*
 * Form asking for a cloud storage account's password. The attribute on Password receives the id
 * property's name, which ties the check to the account in CloudStorageAccountId.
 */
using ManagementServer.Web.Models.Attributes;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
	public class EnterPasswordCloudStorageAccountViewModel : BaseViewModel
	{
		public long CloudStorageAccountId { get; set; }

        [Display(Name = "Password")]
        [Required]
        [StringLength(64)]
        [UIHint("Password")]
        [CloudStorageAccountPassword("CloudStorageAccountId", ErrorMessage = "Password is incorrect.")]
        public string Password { get; set; }
    }
}
