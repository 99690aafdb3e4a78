/*
 * Extends the create-user request with a confirm password, a name for a new storage server group,
 * and the groups, storage server groups and S3-compatible servers a form can offer. The validator
 * combines the password-confirmation check, the request's own validator, and a rule on the new
 * group name that applies only when CreateStorageServerGroupForUser is set.
 */
using FluentValidation;
using FluentValidation.Validators;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Validator;
using ManagementServer.Web.Razor.Models.Groups;
using ManagementServer.Web.Razor.Models.StorageServerGroups;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using ManagementServer.Web.Razor.Models.StorageServers;

namespace ManagementServer.Web.Razor.Models.Users
{
    public class CreateUserViewModel : Common.Models.Users.CreateUserRequest, IUserViewModel
    {
        /// <summary>
        /// Starts the three lists empty rather than null, so they can be enumerated before they are
        /// filled.
        /// </summary>
        public CreateUserViewModel()
        {
            Groups = new List<GroupViewModel>();
            StorageServerGroups = new List<StorageServerGroupViewModel>();
            AmazonS3CompatibleStorageServers = new List<AmazonS3CompatibleStorageServerViewModel>();
        }

        [Display(Name = "ConfirmPassword", ResourceType = typeof(Common.Resources.SharedResources))]
        public string ConfirmPassword { get; set; }

        [Display(Name = "StorageServerGroup", ResourceType = typeof(Common.Resources.SharedResources))]
        public string NewStorageServerGroup { get; set; }

        public IEnumerable<GroupViewModel> Groups { get; set; }

        public IEnumerable<StorageServerGroupViewModel> StorageServerGroups { get; set; }

        public IEnumerable<AmazonS3CompatibleStorageServerViewModel> AmazonS3CompatibleStorageServers { get; set; }

        public class CreateUserViewModelValidator : AbstractValidator<CreateUserViewModel>
        {
            public CreateUserViewModelValidator(UserRepository userRepository, IStorageServerRepository storageServerRepository, bool validateStorageServerGroup = false)
            {
                Include(new UserViewModelBaseValidator<CreateUserViewModel>());

                // Built per instance. The third argument is true only when
                // validateStorageServerGroup is on and no new group is requested; the fourth is
                // the negation of validateStorageServerGroup. With validateStorageServerGroup true
                // and a new group requested, both are false.
                Include(x => new Common.Models.Users.CreateUserRequest.CreateUserRequestValidator(userRepository, storageServerRepository, !x.CreateStorageServerGroupForUser && validateStorageServerGroup, !validateStorageServerGroup));

                When(x => x.CreateStorageServerGroupForUser, () =>
                {
                    // With the Stop cascade, an empty name skips the length and uniqueness checks,
                    // and a name over 128 characters skips the uniqueness check.
                    RuleFor(x => x.NewStorageServerGroup)
                        .Cascade(CascadeMode.Stop)
                        .NotEmpty()
                        .MaximumLength(128)
                        .SetValidator(new UniqueStorageServerGroupValidator<CreateUserViewModel>(storageServerRepository));
                });
            }
        }
    }
}
