using FluentValidation;
using FluentValidation.Resources;
using FluentValidation.Validators;
using ManagementServer.Service.BLL.Repository;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class UniqueUserNameValidator : PropertyValidator
    {
        private readonly UserRepository userRepository;

        public UniqueUserNameValidator(UserRepository userRepository)
            : base("The username already exists.")
        {
            this.userRepository = userRepository;
        }

        /// <summary>
        /// Passes only when no local user has this name; the name is passed through even when null
        /// or empty.
        /// </summary>
        protected override bool IsValid(PropertyValidatorContext context)
        {
            var userName = context.PropertyValue as string;
            return userRepository.IsUserNameUnique(userName);
        }
    }
}
