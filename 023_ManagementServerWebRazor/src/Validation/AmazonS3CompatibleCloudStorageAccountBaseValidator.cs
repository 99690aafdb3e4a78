/*
 * Validates Amazon S3-compatible cloud storage account view models. It pulls in every rule of the
 * account validator, passing the optional account ID through, and adds a check that the encryption
 * key was entered twice the same way.
 */
using FluentValidation;
using Kendo.Mvc.Extensions;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Razor.Models.CloudStorageAccounts;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Razor.Validation;

public class AmazonS3CompatibleCloudStorageAccountBaseValidator<T> : AbstractValidator<T> where T : IAmazonS3CompatibleCloudStorageAccountViewModel
{
    public AmazonS3CompatibleCloudStorageAccountBaseValidator(CloudStorageAccountRepository cloudStorageAccountRepository,
                                                            ILicenseService licenseService,
                                                            ILoggerFactory loggerFactory,
                                                            long? cloudStorageAccountId = null)
    {
        Include(new AmazonS3CompatibleCloudStorageAccountValidator<T>(cloudStorageAccountRepository,
                                                                    licenseService,
                                                                    loggerFactory,
                                                                    cloudStorageAccountId));

        // The doubled braces leave a literal {PropertyName} placeholder for FluentValidation to
        // fill. SplitPascalCase turns "EncryptionKey" into "Encryption Key", which gives a message
        // like "'Confirm Encryption Key' must match 'Encryption Key'."
        RuleFor(x => x.ConfirmEncryptionKey)
            .Equal(x => x.EncryptionKey)
            .WithMessage($"'{{PropertyName}}' must match '{nameof(IAmazonS3CompatibleCloudStorageAccountViewModel.EncryptionKey).SplitPascalCase()}'.");
    }
}
