/*
 * Backs the create-user form and its FluentValidation rules, and every input property is tagged
 * ValidationStep(1). The nested validator takes the user and storage server repositories and also
 * passes the storage one to the base validator. It checks the user name for length and uniqueness,
 * and the password for length and confirmation. A user with no password must be both forced to set
 * one at first login and sent a registration email.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Models.Attributes;
using ManagementServer.Web.Models.Validator;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Models.Users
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
                : base(storageServerRepository)
            {
                this.userRepository = userRepository;
                this.storageServerRepository = storageServerRepository;

                // Rules run in chain order: an empty name or one over 50 characters fails, and the
                // value also goes to UniqueUserNameValidator, built on the user repository.
                RuleFor(x => x.UserName).MaximumLength(50).NotEmpty().SetValidator(new UniqueUserNameValidator(this.userRepository));
                // An empty password skips the 6 to 100 length check, so "abc" fails and "" passes;
                // the rules below cover the no-password case.
                RuleFor(x => x.UserPassword).Length(6, 100).When(x => !string.IsNullOrEmpty(x.UserPassword));
                // The confirmation must equal the password value, checked by equality.
                RuleFor(x => x.ConfirmPassword).Equal(x => x.UserPassword).WithMessage("The password and confirmation password do not match.");
                // Fails only when the flag is false and the password is empty. A set password lets
                // the flag take either value.
                RuleFor(x => x.UserMustSetOrChangePasswordAtNextLogin).Must((x, y) => x.UserMustSetOrChangePasswordAtNextLogin || !string.IsNullOrEmpty(x.UserPassword)).WithMessage("The user must set or change their password during the first login if a password isn't set.");
                // Same shape for the registration email: a blank password with
                // SendRegistrationEmail false fails.
                RuleFor(x => x.SendRegistrationEmail).Must((x, y) => x.SendRegistrationEmail || !string.IsNullOrEmpty(x.UserPassword)).WithMessage("A registration email must be sent to the user if a password isn't set.");
                RuleFor(x => x.NewStorageServerGroup).SetValidator(new UniqueStorageServerGroupValidator(this.storageServerRepository));
                // StorageServerGroup comes from BaseUserViewModel and goes to
                // StorageServerGroupValidator, while the new group name above goes to
                // UniqueStorageServerGroupValidator. Both use the storage server repository.
                RuleFor(x => x.StorageServerGroup).SetValidator(new StorageServerGroupValidator(this.storageServerRepository));
            }
        }
    }
}
