/*
 * Checks that the storage server group named in a CreateUserViewModel does not yet exist on the
 * configured backup server. This is the reverse of the existence check, using the same client
 * built from the stored URL and API key.
 */
using FluentValidation.Validators;
using ManagementServer.BackupServerClient;
using ManagementServer.BackupServerClient.WebApplication.Models;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Models.Users;

namespace ManagementServer.Web.Models.Validator
{
    public class UniqueStorageServerGroupValidator : PropertyValidator
    {
        private readonly StorageServerRepository storageServerRepository;

        public UniqueStorageServerGroupValidator(StorageServerRepository storageServerRepository)
            : base("The storage server group already exists.")
        {
            this.storageServerRepository = storageServerRepository;
        }

        protected override bool IsValid(PropertyValidatorContext context)
        {
            var instance = context.Instance as CreateUserViewModel;

            // If the model reports no storage server, any name is accepted without a remote
            // lookup.
            if (false == instance.StorageServerExists)
            {
                return true;
            }

            var groupName = context.PropertyValue as string;

            var storageServer = storageServerRepository.GetStorageServer();

            var client = new BackupServerClient.BackupServerClient(storageServer.Url, storageServer.ApiKey);

            var group = client.GetGroup(groupName);

            // A null group means the name is still free.
            return null == group;
        }
    }
}
