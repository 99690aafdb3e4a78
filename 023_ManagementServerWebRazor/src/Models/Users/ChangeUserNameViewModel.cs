/*
 * Binds a single new user name. Its validator applies the UniqueUserName rule, using the
 * UserRepository passed to the validator's constructor.
 */
using FluentValidation;
using ManagementServer.Web.Common.Extensions;
using ManagementServer.Service.BLL.Repository;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Razor.Models.Users
{
    internal class ChangeUserNameViewModel
    {
        [Display(Name = "NewUserName", ResourceType = typeof(Common.Resources.SharedResources))]
        public string NewUserName { get; set; }

        public class ChangeUserNameViewModelValidator : AbstractValidator<ChangeUserNameViewModel>
        {
            public ChangeUserNameViewModelValidator(UserRepository userRepository)
            {
                RuleFor(x => x.NewUserName)
                    .UniqueUserName(userRepository);
            }
        }
    }
}
