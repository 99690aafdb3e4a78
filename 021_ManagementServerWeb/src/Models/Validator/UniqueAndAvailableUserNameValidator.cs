/*
 * Server-side username check. It rejects a name already taken by a user, by the cloud storage
 * account service, or by the account repository. Then, when the storage server creates a group per
 * user, it also rejects a name that matches an existing group on that server. The local checks run
 * first, so the remote call happens only for names that passed them.
 */
using FluentValidation.Validators;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Service.BLL.Services;
using ManagementServer.Services.BLL.Services;

namespace ManagementServer.Web.Models.Validator
{
    public class UniqueAndAvailableUserNameValidator : PropertyValidator
    {
        private readonly UserRepository userRepository;
        private readonly StorageServerRepository storageServerRepository;
        private readonly CloudStorageAccountService cloudStorageAccountService;
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;

        /// <summary>
        /// The base message is a placeholder that IsValid fills with one of two texts before
        /// failing.
        /// </summary>
        public UniqueAndAvailableUserNameValidator(UserRepository userRepository, StorageServerRepository storageServerRepository, CloudStorageAccountService cloudStorageAccountService, CloudStorageAccountRepository cloudStorageAccountRepository)
            : base("{ErrorMessage}")
        {
            this.userRepository = userRepository;
            this.storageServerRepository = storageServerRepository;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            var username = context.PropertyValue as string;

            // The three uniqueness checks run in order and return at the first hit. All three give
            // the same message, so the user cannot tell which store holds the name.
            if (!userRepository.IsUserNameUnique(username))
            {
                context.MessageFormatter.AppendArgument("ErrorMessage", "The username already exists.");
                return false;
            }

            if (!cloudStorageAccountService.IsUsernameUnique(username))
            {
                context.MessageFormatter.AppendArgument("ErrorMessage", "The username already exists.");
                return false;
            }

            if (!cloudStorageAccountRepository.IsUsernameUnique(username))
            {
                context.MessageFormatter.AppendArgument("ErrorMessage", "The username already exists.");
                return false;
            }

            var storageServer = storageServerRepository.GetStorageServer();

            // With no storage server record, or with per-user groups turned off, no group can
            // clash, so the name is accepted.
            if (null == storageServer || false == storageServer.CreateStorageServerGroupForEachUser)
            {
                return true;
            }

            var client = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var group = client.GetGroup(username);

            // A matching group gets "not available" rather than the "already exists" message used
            // for local duplicates.
            if (null != group)
            {
                context.MessageFormatter.AppendArgument("ErrorMessage", "The username is not available.");
                return false;
            }

            return true;
        }
    }
}
