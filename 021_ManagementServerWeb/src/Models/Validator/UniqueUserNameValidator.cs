/*
 * Server-side check that no user record already holds the username. The user repository answers
 * it, and failure gives a fixed message.
 */
using FluentValidation.Validators;
using ManagementServer.Service.BLL.Repository;

namespace ManagementServer.Web.Models.Validator
{
    public class UniqueUserNameValidator : PropertyValidator
    {
        private readonly UserRepository userRepository;

        public UniqueUserNameValidator(UserRepository userRepository) : base("The username already exists.")
        {
            this.userRepository = userRepository;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
			var username = context.PropertyValue as string;

            return userRepository.IsUserNameUnique(username);
        }
    }
}
