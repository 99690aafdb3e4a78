using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.Users;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class StorageServerGroupValidator : PropertyValidator
    {
        private readonly StorageServerRepository storageServerRepository;

        public StorageServerGroupValidator(StorageServerRepository storageServerRepository)
            : base("The storage server group doesn't exist.")
        {
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// Passes when the form reports no storage server; otherwise the named group must already
        /// exist on the storage server.
        /// </summary>
        protected override bool IsValid(PropertyValidatorContext context)
        {
            // The cast yields null for any other model type, so this validator only works on
            // CreateUserViewModel.
            var instance = context.Instance as CreateUserViewModel;
            if (!instance.StorageServerExists)
            {
                return true;
            }
            var groupName = context.PropertyValue as string;
            // Assumes a storage server record exists whenever StorageServerExists is set on the
            // form.
            var storageServerModel = storageServerRepository.GetStorageServer();
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            var groupResult = client.GetGroup(groupName);
            return groupResult != null;
        }
    }
}
