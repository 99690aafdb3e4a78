using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Users;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class UniqueStorageServerGroupValidator : PropertyValidator
    {
        private readonly StorageServerRepository storageServerRepository;

        public UniqueStorageServerGroupValidator(StorageServerRepository storageServerRepository)
            : base("The storage server group already exists.")
        {
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// The reverse of StorageServerGroupValidator: the new group name must not exist yet on the
        /// storage server.
        /// </summary>
        protected override bool IsValid(PropertyValidatorContext context)
        {
            // A form without a storage server skips the check entirely.
            var instance = context.Instance as CreateUserViewModel;
            if (!instance.StorageServerExists)
            {
                return true;
            }
            var groupName = context.PropertyValue as string;
            var storageServerModel = storageServerRepository.GetStorageServer();
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            var groupResult = client.GetGroup(groupName);
            return groupResult == null;
        }
    }
}
