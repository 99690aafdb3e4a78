/*
 * Checks that the storage server group named in a CreateUserViewModel exists on the configured
 * backup server. The lookup goes through a client built from the stored URL and API key.
 */
using FluentValidation.Validators;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Models.Users;

namespace ManagementServer.Web.Models.Validator
{
    public class StorageServerGroupValidator : PropertyValidator
    {
        private readonly StorageServerRepository storageServerRepository;

        public StorageServerGroupValidator(StorageServerRepository storageServerRepository)
            : base("The storage server group doesn't exist.")
        {
            this.storageServerRepository = storageServerRepository;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            var instance = context.Instance as CreateUserViewModel;

            // This relies on the model's own flag rather than the repository: when it says no
            // storage server exists, any group name passes without a remote lookup.
            if (false == instance.StorageServerExists)
            {
                return true;
            }

            var groupName = context.PropertyValue as string;

            var storageServer = storageServerRepository.GetStorageServer();

            var client = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var group = client.GetGroup(groupName);

            // The name is valid only when the server returns a group for it.
            return null != group;
        }
    }
}
