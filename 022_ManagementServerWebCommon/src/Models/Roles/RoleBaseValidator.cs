/*
 * Shared FluentValidation rules for role models: name and description are required and
 * length-bounded, and each subclass chooses whether the name must also be unused, checked through
 * IUniqueRoleValidator.
 */
using ManagementServer.Common;
using FluentValidation;
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Web.Common.Models.Roles
{
    public class RoleBaseValidator<T> : AbstractValidator<T> where T : RoleBase
    {
        private readonly IUniqueRoleValidator uniqueRoleValidator;

        /// <summary>
        /// RoleName stops at its first failure; the 1 to 50 length check runs only on a non-empty
        /// name, and the uniqueness check with its message applies only when hasUniqueValidation is
        /// true.
        /// </summary>
        public RoleBaseValidator(IUniqueRoleValidator uniqueRoleValidator, bool hasUniqueValidation)
        {
            this.uniqueRoleValidator = uniqueRoleValidator;

            // String must be between 1 and 50 characters.
            RuleFor(x => x.RoleName).Cascade(CascadeMode.Stop)
                .NotEmpty()
                .Length(1, 50)
                .When(x => !string.IsNullOrEmpty(x.RoleName), ApplyConditionTo.CurrentValidator)
                .MustAsync(RoleNameUniqueAsync)
                .When(x => hasUniqueValidation, ApplyConditionTo.CurrentValidator)
                .WithMessage("The role name already exists.");

            // String length is between 1 and 256.
            RuleFor(x => x.Description)
                .NotEmpty()
                .Length(1, 256)
                .When(x => !string.IsNullOrEmpty(x.Description), ApplyConditionTo.CurrentValidator);
        }

        /// <summary>
        /// Passes when no role with this name exists.
        /// </summary>
        private async Task<bool> RoleNameUniqueAsync(string roleName, CancellationToken token)
        {
            return !await this.uniqueRoleValidator.RoleNameExistsAsync(roleName, token);
        }
    }
}
