/*
 * Fails with a fixed message when the user repository reports the name as taken. Unlike the
 * available-name validators, it never contacts the storage server.
 */
using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Service.BLL.Repository;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class UniqueUserNameValidator<T> : PropertyValidator<T, string>
    {
        private readonly UserRepository userRepository;

        public UniqueUserNameValidator(UserRepository userRepository)
        {
            this.userRepository = userRepository;
        }

        public override bool IsValid(ValidationContext<T> context, string value)
        {
            var userName = value;
            return userRepository.IsUserNameUnique(userName);
        }

        public override string Name => "UniqueUserNameValidator";

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "The username already exists.";
        }
    }
}
