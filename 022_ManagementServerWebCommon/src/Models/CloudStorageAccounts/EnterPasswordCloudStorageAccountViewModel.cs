/*
 * Holds the password typed for one cloud storage account, with annotations that require it, cap it
 * at 64 characters and check it.
 */
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Common.Models.Attributes;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class EnterPasswordCloudStorageAccountViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Password")]
        [Required]
        [StringLength(64)]
        [UIHint("Password")]
        [CloudStorageAccountPassword(nameof(CloudStorageAccountId), ErrorMessage = "Password is incorrect.")]
        public string Password { get; set; }
    }
}
