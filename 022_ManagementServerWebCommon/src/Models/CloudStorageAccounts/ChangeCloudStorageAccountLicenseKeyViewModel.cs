/*
 * Form model for changing a cloud storage account's backup client license key, with a nested
 * FluentValidation validator for the submitted key. The validator gets a repository and a license
 * service at construction and builds a single rule chain over BackupClientLicenseKey.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Models.Attributes;
using ManagementServer.Web.Common.Validation;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class ChangeCloudStorageAccountLicenseKeyViewModel
    {
        public long CloudStorageAccountId { get; set; }

        [Display(Name = "Username")]
        public string Username { get; set; }

        [Trim]
        [Display(Name = "Backup Client License Key")]
        public string BackupClientLicenseKey { get; set; }

        /// <summary>
        /// Its caller supplies the repository, license service and logger factory; the last two are
        /// used only by the rule extension and are not kept as fields.
        /// </summary>
        public class ChangeCloudStorageAccountLicenseKeyViewModelValidator : AbstractValidator<ChangeCloudStorageAccountLicenseKeyViewModel>
        {
            private readonly CloudStorageAccountRepository cloudStorageAccountRepository;

            public ChangeCloudStorageAccountLicenseKeyViewModelValidator(CloudStorageAccountRepository cloudStorageAccountRepository, ILicenseService licenseService, ILoggerFactory loggerFactory)
            {
                this.cloudStorageAccountRepository = cloudStorageAccountRepository;

                // With CascadeMode.Stop, the first failing check ends the chain, so the repository
                // lookup and the license service check run only for a key that is non-empty and at
                // most 256 characters.
                RuleFor(x => x.BackupClientLicenseKey)
                    .Cascade(CascadeMode.Stop)
                    .NotEmpty()
                    .MaximumLength(256)
                    .Must(x => cloudStorageAccountRepository.IsBackupClientLicenseKeyUnique(null, x)).WithMessage("The license key is already associated with another cloud storage account.")
                    .BackupClientLicenseKeyMustBeValid(licenseService, loggerFactory);
            }
        }
    }
}
