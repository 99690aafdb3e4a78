using System.ComponentModel.DataAnnotations;
using System.Linq;
using FluentValidation;
using ManagementServer.Service.BLL.Repository;

namespace ManagementServer.Web.Razor.Models.Users
{
    /// <summary>
    /// The user details page's delete dialog: the user, the user's storage server group and whether to delete
    /// that group with the user (the Blazor form of 022's DeleteUserViewModel).
    /// </summary>
    public class DeleteUserModel
    {
        public string User { get; set; }

        public string StorageServerGroup { get; set; }

        [Display(Name = "Delete Storage Server Group")]
        public bool DeleteStorageServerGroup { get; set; }

        /// <summary>
        /// The group may be deleted only when it is not the storage server's default group and no other user has it.
        /// </summary>
        public class DeleteUserModelValidator : AbstractValidator<DeleteUserModel>
        {
            public DeleteUserModelValidator(string userName, IStorageServerRepository storageServerRepository, UserRepository userRepository)
            {
                When(x => x.DeleteStorageServerGroup, () => RuleFor(x => x.DeleteStorageServerGroup)
                    .Must((x, y) => x.StorageServerGroup != storageServerRepository.GetStorageServer()?.Group)
                    .WithMessage("The default storage server group cannot be deleted.")
                    .Must((x, y) => userRepository.GetUsersWithStorageServerGroup(x.StorageServerGroup).All(z => z.UserName == x.User))
                    .WithMessage("The storage server group cannot be deleted because it's associated with other users."));
            }
        }
    }
}
