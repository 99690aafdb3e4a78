/*
 * Holds a sign-up form that registers a user and creates a cloud storage account in one step,
 * together with the FluentValidation rules that check it. The nested validator gets repositories
 * and services through its constructor. It keeps four of them for its rules and passes the license
 * and logger services straight into the license-key rule. Registration must be enabled, and the
 * user name must pass format checks plus a separate availability validator. Two storage server
 * settings, read when validation runs, decide whether a license key and acceptance of the terms
 * are required.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Services.BLL.Services;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.Validator;
using ManagementServer.Web.Common.Resources;
using ManagementServer.Web.Common.Validation;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Common.Models.Users
{
    public class UserRegistrationAndCreateCloudStorageAccountViewModel : CreateCloudStorageAccountBaseViewModel
    {
        #region Properties
        public bool AllowUserRegistration { get; set; }

        [Display(Name = "User name")]
        public string Username { get; set; }

        [Display(Name = "Email")]
        public string Email { get; set; }

        #endregion
        public class UserRegistrationAndCreateCloudStorageAccountViewModelValidator : AbstractValidator<UserRegistrationAndCreateCloudStorageAccountViewModel>
        {
            private readonly UserRepository userRepository;
            private readonly IStorageServerRepository storageServerRepository;
            private readonly ICloudStorageAccountService cloudStorageAccountService;
            private readonly CloudStorageAccountRepository cloudStorageAccountRepository;

            #region Constructor
            public UserRegistrationAndCreateCloudStorageAccountViewModelValidator(UserRepository userRepository, IStorageServerRepository storageServerRepository, ICloudStorageAccountService cloudStorageAccountService, CloudStorageAccountRepository cloudStorageAccountRepository , ILicenseService licenseService, ILoggerFactory loggerFactory)
            {
                this.userRepository = userRepository;
                this.storageServerRepository = storageServerRepository;
                this.cloudStorageAccountService = cloudStorageAccountService;
                this.cloudStorageAccountRepository = cloudStorageAccountRepository;

                // Adds an error whenever the flag is false, using the shared disabled-registration
                // message.
                RuleFor(x => x.AllowUserRegistration).Equal(true).WithMessage(SharedResources.UserRegistrationIsDisabled);

                // No stop cascade is set, so every check here runs and an empty name can produce
                // several errors. WithMessage only replaces the text of the Matches check, which
                // rejects / \ : * ? " < > | anywhere in the name: "a/b" fails and "alice" passes.
                RuleFor(x => x.Username).NotEmpty().MaximumLength(50).Matches(@"^[^/\\:*\?""<>\|]*$").WithMessage(@"The username cannot contain any one of the following characters: \/:*?""<>|").SetValidator(new UniqueAndAvailableUserNameValidator<UserRegistrationAndCreateCloudStorageAccountViewModel>(this.userRepository, this.storageServerRepository , this.cloudStorageAccountService , this.cloudStorageAccountRepository));
                // AspNetCoreCompatible mode only requires a single '@' that is neither the first
                // nor the last character, so "a@b" passes.
                RuleFor(x => x.Email).NotEmpty().MaximumLength(128).EmailAddress(EmailValidationMode.AspNetCoreCompatible);
                // The settings are fetched each time validation runs rather than when the
                // validator is built, so a changed setting takes effect at once.
                When(x => this.storageServerRepository.GetStorageServer().UserIsRequiredToEnterBackupClientLicenseKey, () =>
                {
                    // The stop cascade ends the chain at the first failure, so the uniqueness
                    // query and the license check never run on an empty key or one longer than 256
                    // characters.
                    RuleFor(x => x.BackupClientLicenseKey).Cascade(CascadeMode.Stop).NotEmpty().MaximumLength(256).Must(x => this.cloudStorageAccountRepository.IsBackupClientLicenseKeyUnique(null, x)).WithMessage("The license key is already associated with another cloud storage account.").BackupClientLicenseKeyMustBeValid(licenseService, loggerFactory);
                });
                // Both bounds are inclusive: 6 and 64 characters pass and 5 fails.
                RuleFor(x => x.Password).NotEmpty().Length(6, 64);
                RuleFor(x => x.ConfirmPassword).Equal(x => x.Password).WithMessage("The password and confirmation password do not match.");
                When(x => this.storageServerRepository.GetStorageServer().DisplayTermsAndConditions, () =>
                {
                    RuleFor(x => x.IAcceptTheTermsAndConditions).Equal(true).WithMessage("You must accept the terms and conditions.");
                });
            }
            #endregion
        }
    }
}
