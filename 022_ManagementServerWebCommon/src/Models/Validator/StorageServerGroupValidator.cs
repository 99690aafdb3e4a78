using ManagementServer.Service.BLL.Repository;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class StorageServerGroupValidator<T> : PropertyValidator<T, string>
    {
        private readonly IStorageServerRepository storageServerRepository;

        public StorageServerGroupValidator(IStorageServerRepository storageServerRepository)
        {
            this.storageServerRepository = storageServerRepository;
        }

        /// <summary>
        /// Passes when no storage server is set up; otherwise the named group must already
        /// exist on the storage server.
        /// </summary>
        public override bool IsValid(ValidationContext<T> context, string value)
        {
            // Without a storage server there is no group to look up, so the check is skipped;
            // this holds for any model the rule is attached to.
            var storageServerModel = storageServerRepository.GetStorageServer();
            if (storageServerModel == null)
            {
                return true;
            }
            var groupName = value;
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            var groupResult = client.GetGroup(groupName);
            return groupResult != null;
        }

        public override string Name => "StorageServerGroupValidator";

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "The storage server group doesn't exist.";
        }
    }
}
