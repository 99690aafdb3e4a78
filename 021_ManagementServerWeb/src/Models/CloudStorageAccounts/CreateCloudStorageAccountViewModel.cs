/*
 * Adds FluentValidation rules for creating a cloud storage account to the shared base form. The
 * username is checked against two uniqueness sources and a character pattern, and the password
 * pair must match. License key and terms rules are added only when the storage server record asks
 * for them.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Validation;

namespace ManagementServer.Web.Models.CloudStorageAccounts
{
    public class CreateCloudStorageAccountViewModel : CreateCloudStorageAccountBaseViewModel
    {
        public class CreateCloudStorageAccountViewModelValidator : AbstractValidator<CreateCloudStorageAccountViewModel>
        {
            private readonly CloudStorageAccountService cloudStorageAccountService;
            private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
            private readonly StorageServerRepository storageServerRepository;

            public CreateCloudStorageAccountViewModelValidator(CloudStorageAccountService cloudStorageAccountService,
                CloudStorageAccountRepository cloudStorageAccountRepository, StorageServerRepository storageServerRepository, Service.BLL.Services.LicenseService licenseService)
            {
                this.cloudStorageAccountService = cloudStorageAccountService;
                this.cloudStorageAccountRepository = cloudStorageAccountRepository;
                this.storageServerRepository = storageServerRepository;

                // A name that passes both uniqueness lookups can still fail the pattern, which
                // forbids / \ : * ? " < > |. For example, "backup/01" is rejected only by Matches.
                RuleFor(x => x.Username)
                    .NotEmpty()
                    .MaximumLength(64)
                    .Must(x => this.cloudStorageAccountService.IsUsernameUnique(x)).WithMessage("The username already exists.")
                    .Must(x => this.cloudStorageAccountRepository.IsUsernameUnique(x)).WithMessage("The username already exists.")
                    .Matches(@"^[^/\\:*\?""<>\|]*$").WithMessage("The username cannot contain any one of the following characters: \\/:*?\"<>|");

                // The condition reads the storage server record anew each time a model is
                // validated. The license key rule, with the same ordered stop-on-failure chain as
                // the change-key form, applies only when that record requires a key.
                When(x => this.storageServerRepository.GetStorageServer().UserIsRequiredToEnterBackupClientLicenseKey, () =>
                {
                    RuleFor(x => x.BackupClientLicenseKey).Cascade(CascadeMode.StopOnFirstFailure).NotEmpty().MaximumLength(256).Must(x => this.cloudStorageAccountRepository.IsBackupClientLicenseKeyUnique(x)).WithMessage("The license key is already associated with another cloud storage account.").BackupClientLicenseKeyMustBeValid(licenseService);
                });

                RuleFor(x => x.Password).NotEmpty().MaximumLength(64);
                // The comparison is against the posted Password, so a mismatch is reported on
                // ConfirmPassword.
                RuleFor(x => x.ConfirmPassword).Equal(x => x.Password).WithMessage("The password and confirmation password do not match.");

                // This condition also reads the record at validation time. The checkbox must be
                // ticked only while the storage server is set to display terms and conditions.
                When(x => this.storageServerRepository.GetStorageServer().DisplayTermsAndConditions, () =>
                {
                    RuleFor(x => x.IAcceptTheTermsAndConditions).Equal(true).WithMessage("You must accept the terms and conditions.");
                });
            }
        }
    }
}
