/*
 * Builds the FluentValidation rules for an S3-compatible cloud storage account. The repository
 * answers the uniqueness questions and decides whether a backup client license key is required for
 * the chosen storage server. That answer picks one of two rule sets, and both treat the quota and
 * the license key as mutually exclusive. cloudStorageAccountId is forwarded to every repository
 * check.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Models.AmazonS3Compatible;
using ManagementServer.Web.Common.Validation;
using ManagementServer.Web.Common.Validation.AmazonS3Compatible;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class AmazonS3CompatibleCloudStorageAccountValidator<T> : AbstractValidator<T> where T : IAmazonS3CompatibleCloudStorageAccount
    {
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
        private readonly ILicenseService licenseService;
        private readonly ILoggerFactory loggerFactory;

        public AmazonS3CompatibleCloudStorageAccountValidator(CloudStorageAccountRepository cloudStorageAccountRepository,
            ILicenseService licenseService,
            ILoggerFactory loggerFactory,
            long? cloudStorageAccountId = null)
        {
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
            this.licenseService = licenseService;
            this.loggerFactory = loggerFactory;

            var errorMessage = "QuotaInGigabytes and BackupClientLicenseKey are mutually exclusive.";

            Include(new AmazonS3CompatibleUserNameBackupDirectoryValidator<T>());

            // The three values are checked together as one rule, so a repeated combination reports
            // a single error rather than one per field.
            RuleFor(x => new
                {
                    x.UserName,
                    x.BackupDirectory,
                    x.StorageServerId,
                })
                .Must(x => cloudStorageAccountRepository.IsUsernameStorageServerAndBackupDirectoryCombinationUnique(
                    x.UserName, x.BackupDirectory, x.StorageServerId, cloudStorageAccountId))
                .WithMessage("The user name, Amazon S3 storage server, and backup directory combination already exists.");

            // When a key is required, a quota is rejected if a key is given. The key must be
            // non-empty, at most 256 characters, unique and valid, and Cascade Stop means the
            // repository and license checks run only after the earlier checks pass.
            When(x => cloudStorageAccountRepository.IsBackupClientLicenseKeyRequired(
                    "Amazon S3 Compatible Storage Server", cloudStorageAccountId,
                    x.StorageServerId),
                () =>
                {
                    RuleFor(x => x.QuotaInGigabytes)
                        .Null()
                        .When(x => x.BackupClientLicenseKey != null)
                        .WithMessage(errorMessage);
                    RuleFor(x => x.BackupClientLicenseKey)
                        .Cascade(CascadeMode.Stop)
                        .NotEmpty()
                        .MaximumLength(256)
                        .Must(x => cloudStorageAccountRepository.IsBackupClientLicenseKeyUnique(cloudStorageAccountId, x))
                        .WithMessage("The license key is already associated with another cloud storage account.")
                        .BackupClientLicenseKeyMustBeValid(licenseService, loggerFactory);
                })
                .Otherwise(() =>
                {
                    // By FluentValidation's default, the second When also covers the Null check.
                    // Quota 10 with a key fails with errorMessage, and Cascade Stop then skips the
                    // range. Quota -5 with no key fails only the range.
                    RuleFor(x => x.QuotaInGigabytes)
                        .Cascade(CascadeMode.Stop)
                        .Null()
                        .When(x => x.BackupClientLicenseKey != null)
                        .WithMessage(errorMessage)
                        .InclusiveBetween(0, int.MaxValue)
                        .When(x => x.QuotaInGigabytes.HasValue);
                    // The When covers only Null, and Empty has no condition. So in this branch any
                    // non-empty key fails, and a key given alongside a quota stops at Null.
                    RuleFor(x => x.BackupClientLicenseKey)
                        .Cascade(CascadeMode.Stop)
                        .Null()
                        .When(x => x.QuotaInGigabytes.HasValue)
                        .Empty();
                });
            // Null or empty keys pass; any other key must be 10 to 30 characters.
            RuleFor(x => x.EncryptionKey)
                .Length(10, 30)
                .When(x => !string.IsNullOrEmpty(x.EncryptionKey));
        }
    }
}
