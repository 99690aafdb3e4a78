/*
 * FluentValidation rule extensions. A user name must be non-empty and at most 50 characters, and
 * can optionally be checked for uniqueness through a repository-backed validator. A relative URL
 * must be non-empty and then pass RelativeUrlValidator.
 */
using FluentValidation;
using ManagementServer.Common.Validation;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Validator;

namespace ManagementServer.Web.Common.Extensions
{
    public static class ValidatorExtensions
    {
        public static IRuleBuilderOptions<T, string> UniqueUserName<T>(this IRuleBuilderInitial<T, string> ruleBuilder, UserRepository userRepository)
        {
            // Stop cascade skips later validators after the first failure, so the repository
            // lookup never runs for an empty or over-long name.
            ruleBuilder.Cascade(CascadeMode.Stop);

            // The cast selects the IRuleBuilder overload below instead of recursing into this
            // method.
            return ((IRuleBuilder<T, string>)ruleBuilder).UniqueUserName(userRepository);
        }

        public static IRuleBuilderOptions<T, string> UniqueUserName<T>(this IRuleBuilder<T, string> ruleBuilder, UserRepository userRepository)
        {
            return ruleBuilder.UserName()
                              .SetValidator(new UniqueUserNameValidator<T>(userRepository));
        }

        public static IRuleBuilderOptions<T, string> UserName<T>(this IRuleBuilder<T, string> ruleBuilder)
        {
            return ruleBuilder.NotEmpty()
                              .MaximumLength(50);
        }

        public static IRuleBuilderOptions<T, string> RelativeUrl<T>(this IRuleBuilderInitial<T, string> ruleBuilder)
        {
            // Stop keeps an empty value from ever reaching RelativeUrlValidator.
            ruleBuilder.Cascade(CascadeMode.Stop);

            return ruleBuilder.NotEmpty()
                              .SetValidator(new RelativeUrlValidator<T>());
        }
    }
}
