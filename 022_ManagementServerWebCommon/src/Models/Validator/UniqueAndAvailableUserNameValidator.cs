/*
 * Runs the checks in a fixed order and stops at the first failure. The name must be unique among
 * local users, then for the cloud storage account service, then in the cloud storage account
 * repository. If a storage server creates a group for each user, no group with that name may exist
 * there. Messages go through the DynamicError argument, as in AvailableUserNameValidator.
 */
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class UniqueAndAvailableUserNameValidator<T> : PropertyValidator<T, string>
    {
        private readonly UserRepository userRepository;
        private readonly IStorageServerRepository storageServerRepository;
        private readonly ICloudStorageAccountService cloudStorageAccountService;
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;

        public UniqueAndAvailableUserNameValidator(UserRepository userRepository, IStorageServerRepository storageServerRepository, ICloudStorageAccountService cloudStorageAccountService, CloudStorageAccountRepository cloudStorageAccountRepository)
        {
            this.userRepository = userRepository;
            this.storageServerRepository = storageServerRepository;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
        }

        public override bool IsValid(ValidationContext<T> context, string value)
        {
            // The default text is replaced by each failing branch, since the later call sets the
            // same key.
            context.MessageFormatter.AppendArgument("DynamicError", "This user name has already been taken.");
            string userName = value;
            if (!userRepository.IsUserNameUnique(userName))
            {
                context.MessageFormatter.AppendArgument("DynamicError", "The username already exists.");
                return false;
            }

            // The service and the repository are both asked. The three uniqueness failures share
            // one message, so the user cannot tell which source holds the name.
            if (!cloudStorageAccountService.IsUsernameUnique(userName))
            {
                context.MessageFormatter.AppendArgument("DynamicError", "The username already exists.");
                return false;
            }

            if (!cloudStorageAccountRepository.IsUsernameUnique(userName))
            {
                context.MessageFormatter.AppendArgument("DynamicError", "The username already exists.");
                return false;
            }

            var storageServerModel = storageServerRepository.GetStorageServer();
            // The backup server is only contacted when a server exists and per-user group creation
            // is enabled.
            if (storageServerModel == null || !storageServerModel.CreateStorageServerGroupForEachUser)
            {
                return true;
            }
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            var groupResult = client.GetGroup(userName);
            // An existing group named after the user makes the name unavailable, which is reported
            // with a message distinct from the uniqueness failures.
            if (groupResult != null)
            {
                context.MessageFormatter.AppendArgument("DynamicError", "The username is not available.");
                return false;
            }
            return true;
        }

        public override string Name => "UniqueAndAvailableUserNameValidator";

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "{DynamicError}";
        }
    }
}
