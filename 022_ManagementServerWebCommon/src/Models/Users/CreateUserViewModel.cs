/*
 * View model for creating a user, adding the new user name, the password pair, the first-login and
 * registration-email flags, and a new storage server group name to the base fields. Its validator
 * builds on the base email and role rules. It checks the user name against the user repository and
 * the two group names against the configured storage server. It also ties the two flags to whether
 * a password was given.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Attributes;
using ManagementServer.Web.Common.Models.Validator;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Common.Models.Users
{
    public class CreateUserViewModel : BaseUserViewModel
    {
        public int CurrentStepIndex { get; set; }

        [Display(Name = "User Name")]
        [ValidationStep(1)]
        public string UserName { get; set; }

        [Display(Name = "Password")]
        [ValidationStep(1)]
        public string UserPassword { get; set; }

        [Display(Name = "Confirm Password")]
        [ValidationStep(1)]
        public string ConfirmPassword { get; set; }

        [Display(Name = "User must set or change password at first login")]
        [ValidationStep(1)]
        public bool UserMustSetOrChangePasswordAtNextLogin { get; set; }

        [Display(Name = "Send registration email now")]
        [ValidationStep(1)]
        public bool SendRegistrationEmail { get; set; }

        [Display(Name = "Create storage server group for this user")]
        [ValidationStep(1)]
        public bool CreateStorageServerGroupForUser { get; set; }

        [Display(Name = "Storage Server Group")]
        [ValidationStep(1)]
        public string NewStorageServerGroup { get; set; }

        public class CreateUserViewModelValidator : BaseUserViewModelValidator<CreateUserViewModel>
        {
            private readonly UserRepository userRepository;
            private readonly StorageServerRepository storageServerRepository;

            public CreateUserViewModelValidator(UserRepository userRepository, StorageServerRepository storageServerRepository)
            {
                this.userRepository = userRepository;
                this.storageServerRepository = storageServerRepository;
                RuleFor(x => x.UserName)
                    .NotEmpty()
                    .MaximumLength(50)
                    .SetValidator(new UniqueUserNameValidator<CreateUserViewModel>(this.userRepository));
                // A null or empty password skips the length rule, so a password is optional, but
                // one that is given must be 6 to 100 characters.
                RuleFor(x => x.UserPassword)
                    .Length(6, 100)
                    .When(x => !string.IsNullOrEmpty(x.UserPassword));
                // This rule always runs, so leaving both fields blank passes, while a blank
                // confirmation with a set password fails.
                RuleFor(x => x.ConfirmPassword)
                    .Equal(x => x.UserPassword)
                    .WithMessage("The password and confirmation password do not match.");
                // Together with the next rule, an empty password requires both flags to be true.
                // For example, no password with SendRegistrationEmail false fails that next rule
                // even if the first-login flag is set.
                RuleFor(x => x.UserMustSetOrChangePasswordAtNextLogin)
                    .Must((x, y) => x.UserMustSetOrChangePasswordAtNextLogin || !string.IsNullOrEmpty(x.UserPassword))
                    .WithMessage("The user must set or change their password during the first login if a password isn't set.");
                RuleFor(x => x.SendRegistrationEmail)
                    .Must((x, y) => x.SendRegistrationEmail || !string.IsNullOrEmpty(x.UserPassword))
                    .WithMessage("A registration email must be sent to the user if a password isn't set.");
                // NewStorageServerGroup must not exist yet on the storage server, and
                // StorageServerGroup must already exist there. Both checks pass when no storage
                // server is configured. Neither rule has a condition on
                // CreateStorageServerGroupForUser.
                RuleFor(x => x.NewStorageServerGroup)
                    .SetValidator(new UniqueStorageServerGroupValidator<CreateUserViewModel>(this.storageServerRepository));
                RuleFor(x => x.StorageServerGroup)
                    .SetValidator(new StorageServerGroupValidator<CreateUserViewModel>(this.storageServerRepository));
            }
        }
    }
}
