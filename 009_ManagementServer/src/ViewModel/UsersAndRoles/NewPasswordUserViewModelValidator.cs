/*
 * Checks during DataAnnotations validation that a confirmation password equals the Password of the
 * UserViewModel being validated, and returns a localized mismatch error if it does not.
 */
using System.ComponentModel.DataAnnotations;
using ManagementServer.Assets.Resources;

namespace ManagementServer.ViewModel.UsersAndRoles {
    public class NewPasswordUserViewModelValidator {
        public static ValidationResult CrossValidateConfirmPasswordWithNewPassword(string confirmPassword, ValidationContext context) {
            var viewModel = context.ObjectInstance as UserViewModel;
            // Objects that are not a UserViewModel pass without any check.
            if (viewModel == null) {
                return ValidationResult.Success;
            }
            if (!viewModel.Password.Equals(confirmPassword)) {
                return new ValidationResult(ApplicationStrings.ErrorNewPasswordConfirmPasswordMismatch);
            }
            return ValidationResult.Success;
        }
    }
}
