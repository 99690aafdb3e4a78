/*
 * Holds the plain user sign-up form and its FluentValidation rules, with no cloud storage account
 * fields. The nested validator gets the user and storage server repositories through its
 * constructor and hands them only to the availability check on the user name. Every other rule
 * looks at the posted values alone.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Validator;
using ManagementServer.Web.Common.Resources;

namespace ManagementServer.Web.Common.Models.Users
{
    public class UserRegistrationViewModel
    {
        #region Properties
        public bool AllowUserRegistration { get; set; }

        [Display(Name = "User name")]
        public string UserName { get; set; }

        [Display(Name = "Email")]
        public string Email { get; set; }

        [Display(Name = "Password")]
        public string Password { get; set; }

        [Display(Name = "Confirm password")]
        public string ConfirmPassword { get; set; }
        #endregion
        public class UserRegistrationViewModelValidator : AbstractValidator<UserRegistrationViewModel>
        {
            #region Fields
            private readonly UserRepository userRepository;
            private readonly IStorageServerRepository storageServerRepository;
            #endregion
            #region Constructor
            public UserRegistrationViewModelValidator(UserRepository userRepository,IStorageServerRepository storageServerRepository)
            {

                this.userRepository = userRepository;
                this.storageServerRepository = storageServerRepository;

                // Adds an error whenever the flag is false, using the shared disabled-registration
                // message.
                RuleFor(x => x.AllowUserRegistration).Equal(true).WithMessage(SharedResources.UserRegistrationIsDisabled);

                // No stop cascade is set, so the availability validator runs even on an empty or
                // overlong name. Unlike the combined registration form, this form has no
                // forbidden-character check.
                RuleFor(x => x.UserName).NotEmpty().MaximumLength(50).SetValidator(new AvailableUserNameValidator<UserRegistrationViewModel>(this.userRepository, this.storageServerRepository));
                RuleFor(x => x.Email).NotEmpty().MaximumLength(128).EmailAddress();
                // Both bounds are inclusive: 6 to 100 characters pass, a wider upper limit than
                // the combined form's 64.
                RuleFor(x => x.Password).NotEmpty().Length(6, 100);
                // Uses ordinary string equality, so case matters: "Secret1" against "secret1"
                // fails.
                RuleFor(x => x.ConfirmPassword).Equal(x => x.Password).WithMessage("The password and confirmation password do not match.");
            }
            #endregion
        }
    }
}
