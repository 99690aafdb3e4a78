/*
 * Form for changing the license key of a cloud storage account, checked with FluentValidation. The
 * nested validator receives a repository and a license service through its constructor and builds
 * a single rule chain for the key. The id and username are not validated here.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Validation;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
    public class ChangeCloudStorageAccountLicenseKeyViewModel : BaseViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Username")]
        public string Username { get; set; }

        [Attributes.Trim]
        [Display(Name = "Backup Client License Key")]
        public string BackupClientLicenseKey { get; set; }

        public class ChangeCloudStorageAccountLicenseKeyViewModelValidator : AbstractValidator<ChangeCloudStorageAccountLicenseKeyViewModel>
        {
            private readonly CloudStorageAccountRepository cloudStorageAccountRepository;

            public ChangeCloudStorageAccountLicenseKeyViewModelValidator(CloudStorageAccountRepository cloudStorageAccountRepository, Service.BLL.Services.LicenseService licenseService)
            {
                this.cloudStorageAccountRepository = cloudStorageAccountRepository;

                // StopOnFirstFailure runs the checks in the written order and stops at the first
                // one that fails. An empty key never reaches the repository lookup, and a key
                // already used by another account never reaches the license service check.
                RuleFor(x => x.BackupClientLicenseKey).Cascade(CascadeMode.StopOnFirstFailure).NotEmpty().MaximumLength(256).Must(x => this.cloudStorageAccountRepository.IsBackupClientLicenseKeyUnique(x)).WithMessage("The license key is already associated with another cloud storage account.").BackupClientLicenseKeyMustBeValid(licenseService);
            }
        }
    }
}
