/*
 * Holds the data shown when a user is deleted, and uses a nested FluentValidation validator to
 * decide whether that user's storage server group may be deleted too. The rules run only when
 * DeleteStorageServerGroup is set. Each rule reloads the user from UserRepository by UserId
 * instead of using the posted StorageServerGroup. In turn, they check that the group is not the
 * storage server's default, that no other user shares it, and that no account on the backup server
 * is still in it.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using ManagementServer.Service.BLL.Repository;
using FluentValidation;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.BackupServer;

namespace ManagementServer.Web.Common.Models.Users
{
    public class DeleteUserViewModel
    {
        public long UserId { get; set; }
        [Display(Name = "User Name")]
        public string UserName { get; set; }
        [Display(Name = "Email Address")]
        public string EmailAddress { get; set; }
        [Display(Name = "Description")]
        public string Description { get; set; }
        public UserRoleViewModel Role { get; set; }
        public bool StorageServerExists { get; set; }
        [Display(Name = "Delete Storage Server Group")]
        public bool DeleteStorageServerGroup { get; set; }
        [Display(Name = "Storage Server Group")]
        public string StorageServerGroup { get; set; }

        public class DeleteUserViewModelValidator : AbstractValidator<DeleteUserViewModel>
        {
            private readonly UserRepository userRepository;
            private readonly StorageServerRepository storageServerRepository;

            public DeleteUserViewModelValidator(UserRepository userRepository, StorageServerRepository storageServerRepository)
            {
                this.userRepository = userRepository;
                this.storageServerRepository = storageServerRepository;

                // When the flag is false, none of the three checks below run.
                When(x => x.DeleteStorageServerGroup, () => RuleFor(x => x.DeleteStorageServerGroup)
                    .Must((x, y) =>
                    {
                        var user = this.userRepository.Get(x.UserId);
                        var storageServer = storageServerRepository.GetStorageServer();
                        // A user with no group fails here, so asking to delete a missing group
                        // reports the default-group message.
                        if (string.IsNullOrEmpty(user.StorageServerGroup)) return false;
                        // Equal to the group of the storage server returned by GetStorageServer
                        // means it is the default group.
                        return user.StorageServerGroup != storageServer.Group;
                    })
                    .WithMessage("The default storage server group cannot be deleted.")
                    .Must((x, y) =>
                    {
                        var user = this.userRepository.Get(x.UserId);
                        
                        // With no group, nothing else can share it, so this check passes.
                        if (string.IsNullOrEmpty(user.StorageServerGroup)) return true;

                        var usersWithStorageServerGroup =
                            this.userRepository.GetUsersWithStorageServerGroup(user.StorageServerGroup);

                        // Passes when every user found has this UserId, and also when the list is
                        // empty.
                        return usersWithStorageServerGroup.All(z => z.UserId == x.UserId);

                    })
                    .WithMessage("The storage server group cannot be deleted because it's associated with other users.")
                    .Must((x, y) =>
                    {
                        var user = this.userRepository.Get(x.UserId);

                        if (string.IsNullOrEmpty(user.StorageServerGroup)) return true;

                        var storageServer = this.storageServerRepository.GetStorageServer();

                        // A client is built from the storage server's Url and ApiKey to read the
                        // backup server's users.
                        var backupServerClient = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

                        // Matches by group name, and only whether any match exists is used.
                        var cloudStorageAccounts = backupServerClient.Users.Where(z => z.Group.Name == user.StorageServerGroup).Select(z => new { z.UserId }).ToList();

                        return !cloudStorageAccounts.Any();
                    })
                    .WithMessage("The storage server group cannot be deleted because it's being used with one or more cloud storage accounts."));
            }
        }
    }
}
