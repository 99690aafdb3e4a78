using ManagementServer.Service.BLL.Repository;
using FluentValidation;
using FluentValidation.Resources;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class AvailableUserNameValidator : PropertyValidator
    {
        private readonly UserRepository userRepository;
        private readonly StorageServerRepository storageServerRepository;

        public AvailableUserNameValidator(UserRepository userRepository, StorageServerRepository storageServerRepository)
            : base("This user name has already been taken.")
        {
            this.userRepository = userRepository;
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// The user name must be unique locally and, when the storage server creates a group per
        /// user, must not already name a group there.
        /// </summary>
        protected override bool IsValid(PropertyValidatorContext context)
        {
            string userName = context.PropertyValue as string;
            if (!userRepository.IsUserNameUnique(userName))
            {
                Options.ErrorMessageSource = new StaticStringSource("The username already exists.");
                return false;
            }
            var storageServerModel = storageServerRepository.GetStorageServer();
            // With no storage server configured, or per-user groups turned off, the remote check
            // is skipped and local uniqueness is enough.
            if (storageServerModel == null || !storageServerModel.CreateStorageServerGroupForEachUser)
            {
                return true;
            }
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            // A non-null group means the name is taken on the storage server, so the new user's
            // group could not be created.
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
