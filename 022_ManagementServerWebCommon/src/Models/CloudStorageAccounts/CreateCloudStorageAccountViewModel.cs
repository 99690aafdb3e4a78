/*
 * Form model and validator for creating a cloud storage account. The base view model holds the
 * posted fields plus storage server settings, which PopulateCreateCloudStorageAccountViewModel
 * copies in. When the nested validator runs, it reads those settings again from the storage server
 * repository, so two rule groups turn on or off with the server's current configuration.
 */
using FluentValidation;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.Models.Attributes;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Validation;
using Microsoft.Extensions.Logging;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.CloudStorageAccounts
{
    public class CreateCloudStorageAccountViewModel : CreateCloudStorageAccountBaseViewModel
    {
        public class CreateCloudStorageAccountViewModelValidator : AbstractValidator<CreateCloudStorageAccountViewModel>
        {
            private readonly ICloudStorageAccountService cloudStorageAccountService;
            private readonly CloudStorageAccountRepository cloudStorageAccountRepository;
            private readonly IStorageServerRepository storageServerRepository;

            public CreateCloudStorageAccountViewModelValidator(ICloudStorageAccountService cloudStorageAccountService, CloudStorageAccountRepository cloudStorageAccountRepository, IStorageServerRepository storageServerRepository, ILicenseService licenseService, ILoggerFactory loggerFactory)
            {
                this.cloudStorageAccountService = cloudStorageAccountService;
                this.cloudStorageAccountRepository = cloudStorageAccountRepository;
                this.storageServerRepository = storageServerRepository;

                // Both lookups must pass: uniqueness through the account service and uniqueness
                // through the repository. The regex rejects any of / \ : * ? " < > |, so "ana/b"
                // fails while "anab" passes; an empty name matches the regex and is caught by
                // NotEmpty. This chain has no per-rule Stop, so the validator's default cascade
                // mode decides whether later checks run after an earlier failure.
                RuleFor(x => x.Username)
                    .NotEmpty()
                    .MaximumLength(64)
                    .Must(x => cloudStorageAccountService.IsUsernameUnique(x)).WithMessage("The username already exists.")
                    .Must(x => cloudStorageAccountRepository.IsUsernameUnique(x)).WithMessage("The username already exists.")
                    .Matches("^[^/\\\\:*\\?\"<>\\|]*$").WithMessage("The username cannot contain any one of the following characters: \\/:*?\"<>|");

                // The condition reads the live storage server setting each time validation runs,
                // not the UserIsRequiredToEnterBackupClientLicenseKey value carried on the posted
                // model.
                When(x => storageServerRepository.GetStorageServer().UserIsRequiredToEnterBackupClientLicenseKey, () =>
                {
                    RuleFor(x => x.BackupClientLicenseKey)
                        .Cascade(CascadeMode.Stop)
                        .NotEmpty()
                        .MaximumLength(256)
                        .Must(x => cloudStorageAccountRepository.IsBackupClientLicenseKeyUnique(null, x)).WithMessage("The license key is already associated with another cloud storage account.")
                        .BackupClientLicenseKeyMustBeValid(licenseService, loggerFactory);
                });

                RuleFor(x => x.Password)
                    .NotEmpty()
                    .MaximumLength(64);

                // Compared with Password as posted. A missing ConfirmPassword equals a missing
                // Password, but the Password rule still reports that case.
                RuleFor(x => x.ConfirmPassword)
                    .Equal(x => x.Password)
                    .WithMessage("The password and confirmation password do not match.");

                When(x => storageServerRepository.GetStorageServer().DisplayTermsAndConditions, () =>
                {
                    // An unchecked box binds as false and fails this rule only when the server
                    // displays terms and conditions.
                    RuleFor(x => x.IAcceptTheTermsAndConditions)
                        .Equal(true)
                        .WithMessage("You must accept the terms and conditions.");
                });
            }
        }
    }

    public class CreateCloudStorageAccountBaseViewModel
    {
        [Display(Name = "Username")]
        public string Username { get; set; }

        [Trim]
        [Display(Name = "Backup Client License Key")]
        public string BackupClientLicenseKey { get; set; }

        [Display(Name = "Password")]
        public string Password { get; set; }

        [Display(Name = "Confirm Password")]
        public string ConfirmPassword { get; set; }

        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        public bool StorageServerExists { get; set; }

        public string StorageServerGroup { get; set; }

        public long StorageServerId { get; set; }

        public bool UserIsRequiredToAcceptTermsAndConditions { get; set; }

        /// <summary>
        /// The label holds an anchor tag and {0} and {1} placeholders, so it is a format string
        /// rather than plain label text.
        /// </summary>
        [Display(Name = "I accept the <a id=\"{0}\" href=\"{1}\" target=\"_new\">Terms and Conditions</a>")]
        public bool IAcceptTheTermsAndConditions { get; set; }

        /// <summary>
        /// Copies the storage server's settings into this model and returns the server. When the
        /// repository returns null, the three setting properties keep their values,
        /// StorageServerExists becomes false and null is returned. For example, on a new instance
        /// UserIsRequiredToEnterBackupClientLicenseKey stays false and StorageServerId stays 0.
        /// </summary>
        public storage_server PopulateCreateCloudStorageAccountViewModel(IStorageServerRepository storageServerRepository)
        {
            var storageServer = storageServerRepository.GetStorageServer();

            if (storageServer != null)
            {
                this.UserIsRequiredToEnterBackupClientLicenseKey = storageServer.UserIsRequiredToEnterBackupClientLicenseKey;
                this.StorageServerId = storageServer.StorageServerId;
                this.UserIsRequiredToAcceptTermsAndConditions = storageServer.DisplayTermsAndConditions;
            }

            this.StorageServerExists = storageServer != null;

            return storageServer;
        }
    }
}
