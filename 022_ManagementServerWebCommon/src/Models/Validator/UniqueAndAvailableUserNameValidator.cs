using ManagementServer.Service.BLL.Repository;
using ManagementServer.Services.BLL.Services;
using FluentValidation;
using FluentValidation.Resources;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class UniqueAndAvailableUserNameValidator : PropertyValidator
    {
        private readonly UserRepository userRepository;
        private readonly StorageServerRepository storageServerRepository;
        private readonly CloudStorageAccountService cloudStorageAccountService;
        private readonly CloudStorageAccountRepository cloudStorageAccountRepository;

        public UniqueAndAvailableUserNameValidator(UserRepository userRepository, StorageServerRepository storageServerRepository, CloudStorageAccountService cloudStorageAccountService, CloudStorageAccountRepository cloudStorageAccountRepository)
            : base("This user name has already been taken.")
        {
            this.userRepository = userRepository;
            this.storageServerRepository = storageServerRepository;
            this.cloudStorageAccountService = cloudStorageAccountService;
            this.cloudStorageAccountRepository = cloudStorageAccountRepository;
        }

        /// <summary>
        /// Checks in order the local users, the cloud storage account service and the cloud storage
        /// account repository, then the storage server groups; the first conflict stops the check.
        /// </summary>
        protected override bool IsValid(PropertyValidatorContext context)
        {
            string userName = context.PropertyValue as string;
            if (!userRepository.IsUserNameUnique(userName))
            {
                Options.ErrorMessageSource = new StaticStringSource("The username already exists.");
                return false;
            }

            // Each source keeps its own user names, so a name free locally can still clash with a
            // cloud storage account.
            if (!cloudStorageAccountService.IsUsernameUnique(userName))
            {
                Options.ErrorMessageSource = new StaticStringSource("The username already exists.");
                return false;
            }

            if (!cloudStorageAccountRepository.IsUsernameUnique(userName))
            {
                Options.ErrorMessageSource = new StaticStringSource("The username already exists.");
                return false;
            }

            var storageServerModel = storageServerRepository.GetStorageServer();
            // No storage server, or per-user groups turned off, means no remote group can clash
            // and the name is accepted.
            if (storageServerModel == null || !storageServerModel.CreateStorageServerGroupForEachUser)
            {
                return true;
            }
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            // An existing group with this name makes the user name unavailable, with a message
            // distinct from the duplicate case.
            var groupResult = client.GetGroup(userName);
            if (groupResult != null)
            {
                Options.ErrorMessageSource = new StaticStringSource("The username is not available.");
                return false;
            }
            return true;
        }
    }
}
