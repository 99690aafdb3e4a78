/*
 * Extends the shared User model with a confirm password, the user name as first loaded, three
 * notification flags and a role, all marked JsonIgnore. It also overrides the three collections to
 * mark them JsonIgnore. Validation joins the shared password-confirmation rule with UserValidator,
 * whose third argument depends on whether the user name changed.
 */
using FluentValidation;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Models.Users;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ManagementServer.Web.Razor.Models.Users
{
    public class UserViewModel : Common.Models.User, IUserViewModel
    {
        [JsonIgnore]
        public string OriginalUserName { get; set; }

        [JsonIgnore]
        [Display(Name = "ConfirmPassword", ResourceType = typeof(Common.Resources.SharedResources))]
        public string ConfirmPassword { get; set; }

        [JsonIgnore]
        public bool NotifyUserCreatedSuccessfully { get; set; }

        [JsonIgnore]
        public bool NotifyUserUpdatedSuccessfully { get; set; }

        [JsonIgnore]
        public bool NotifyUserDeletedSuccessfully { get; set; }

        [JsonIgnore]
        public Common.Models.Roles.Role Role { get; set; }

        [JsonIgnore]
        public override ICollection<Group> Groups { get; set; }

        [JsonIgnore]
        public override ICollection<StorageServerGroup> StorageServerGroups { get; set; }

        [JsonIgnore]
        public override ICollection<AmazonS3CompatibleStorageServer> AmazonS3CompatibleStorageServers { get; set; }

        public class UserViewModelValidator : AbstractValidator<UserViewModel>
        {
            public UserViewModelValidator(UserRepository userRepository, IStorageServerRepository storageServerRepository)
            {
                Include(new UserViewModelBaseValidator<UserViewModel>());

                // Built per instance. The third argument is true only when UserName differs from
                // OriginalUserName, so renaming alpha to beta passes true and keeping alpha passes
                // false.
                Include(x => new UserValidator<UserViewModel>(userRepository, storageServerRepository, x.UserName != x.OriginalUserName, false, false));
            }
        }
    }

    /// <summary>
    /// Generic over IUserViewModel, so CreateUserViewModel and UserViewModel share this single
    /// rule: ConfirmPassword must equal Password.
    /// </summary>
    public class UserViewModelBaseValidator<T> : AbstractValidator<T> where T: IUserViewModel
    {
        public UserViewModelBaseValidator()
        {
            RuleFor(x => x.ConfirmPassword)
                .Equal(x => x.Password)
                .WithMessage("The password and confirmation password do not match.");
        }
    }
}
