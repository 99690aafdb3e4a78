/*
 * Server-side username check. It first rejects names already held by a user record. Then, if the
 * storage server is set to create a group per user, it also rejects names for which a group
 * already exists on that server. It chooses between two messages by filling the ErrorMessage
 * placeholder.
 */
using FluentValidation.Validators;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;

namespace ManagementServer.Web.Models.Validator
{
    public class AvailableUserNameValidator : PropertyValidator
    {
        private readonly UserRepository userRepository;
		private readonly StorageServerRepository storageServerRepository;

		/// <summary>
		/// The base message is only a placeholder, and IsValid supplies the text before returning
		/// false.
		/// </summary>
		public AvailableUserNameValidator(UserRepository userRepository, StorageServerRepository storageServerRepository) : base("{ErrorMessage}")
		{
			this.userRepository = userRepository;
			this.storageServerRepository = storageServerRepository;
		}

		protected override bool IsValid(PropertyValidatorContext context)
		{
			var username = context.PropertyValue as string;

			if (!userRepository.IsUserNameUnique(username))
			{
				context.MessageFormatter.AppendArgument("ErrorMessage", "The username already exists.");
				return false;
			}

		    var storageServer = storageServerRepository.GetStorageServer();

		    // With no storage server record, or with per-user groups turned off, the remote server
		    // is never contacted and the name is accepted.
		    if (null == storageServer || false == storageServer.CreateStorageServerGroupForEachUser)
		    {
		        return true;
		    }

		    var client = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

		    var group = client.GetGroup(username);

		    if (null != group)
		    {
		        context.MessageFormatter.AppendArgument("ErrorMessage", "The username is not available.");
		        return false;
		    }

			return true;
		}
	}
}
