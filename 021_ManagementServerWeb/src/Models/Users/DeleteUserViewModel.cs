/*
 * Backs the delete-user confirmation, where the user may also ask to remove their storage server
 * group. The validator checks nothing unless DeleteStorageServerGroup is true. In that case three
 * rules run against that property, and each one reloads the user from the repository. Together
 * they refuse the request when the group is missing, is the storage server's default, is shared
 * with other users, or still has accounts on the backup server.
 */
namespace ManagementServer.Web.Models.Users{
	using System.ComponentModel.DataAnnotations;
	using FluentValidation;
	using Service.BLL;
	using Service.BLL.Repository;

	public class DeleteUserViewModel : BaseViewModel { 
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

		public class DeleteUserViewModelValidator : AbstractValidator<DeleteUserViewModel>{
			private readonly UserRepository userRepository;
			private readonly StorageServerRepository storageServerRepository;

			public DeleteUserViewModelValidator(UserRepository userRepository, StorageServerRepository storageServerRepository){
				this.userRepository = userRepository;
				this.storageServerRepository = storageServerRepository;

				When(x => x.DeleteStorageServerGroup, () => 
					RuleFor(x => x.DeleteStorageServerGroup)
					.Must((x, y) => {
						User user = this.userRepository.Get(x.UserId);
						Database.Model.storage_server storageServer = storageServerRepository.GetStorageServer();

						// A user without a group fails here, since there is no group to delete.
						// Otherwise the user's group must differ from the server's default group.
						if (string.IsNullOrEmpty(user.StorageServerGroup)){
							return false;
						}

						return user.StorageServerGroup != storageServer.Group;
					})
					.WithMessage("The default storage server group cannot be deleted.")
					.Must((x, y) => {
						User user = this.userRepository.Get(x.UserId);

						// With no group this rule passes, leaving the failure to the first rule's
						// message.
						if (string.IsNullOrEmpty(user.StorageServerGroup)){
							return true;
						}

						// All returns true on an empty list, so a group with no matching users
						// also passes.
						System.Collections.Generic.List<User> usersWithStorageServerGroup = this.userRepository.GetUsersWithStorageServerGroup(user.StorageServerGroup);     

						// Ensure only user to delete is associated with storage server group
						return System.Linq.Enumerable.All(usersWithStorageServerGroup, z => z.UserId == x.UserId);
					})
					.WithMessage("The storage server group cannot be deleted because it's associated with other users.")
					.Must((x, y) => {
						User user = this.userRepository.Get(x.UserId);

						// The missing-group case again passes here, so that only the first rule
						// reports it.
						if (string.IsNullOrEmpty(user.StorageServerGroup)){
							return true;
						}

						Database.Model.storage_server storageServer = this.storageServerRepository.GetStorageServer();
						var backupServer = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

						// Asks the backup server for the users whose group name matches. The rule
						// passes only when that list is empty.
						var query = System.Linq.Queryable.Where(backupServer.Users, z => z.Group.Name == user.StorageServerGroup);
                    
						return !System.Linq.Enumerable.Any(System.Linq.Enumerable.ToList(System.Linq.Queryable.Select(query, z => new{
							UserId = z.UserId
						} )));
					})
					.WithMessage("The storage server group cannot be deleted because it's being used with one or more cloud storage accounts.")); 
			}
		}
	}
}
