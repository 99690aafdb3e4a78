/*
 * Passes when the named group is absent from the configured storage server, the opposite test to
 * StorageServerGroupValidator. It fails with a fixed "already exists" message.
 */
using ManagementServer.Service.BLL.Repository;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class UniqueStorageServerGroupValidator<T> : PropertyValidator<T, string>
    {
        private readonly IStorageServerRepository storageServerRepository;

        public UniqueStorageServerGroupValidator(IStorageServerRepository storageServerRepository)
        {
            this.storageServerRepository = storageServerRepository;
        }

        public override bool IsValid(ValidationContext<T> context, string value)
        {
            // Without a storage server the check is skipped entirely, for any model the rule is
            // attached to.
            var storageServerModel = storageServerRepository.GetStorageServer();
            if (storageServerModel == null)
            {
                return true;
            }
            var groupName = value;
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            // The value goes to GetGroup unchanged, even when null or empty. A null result means
            // no such group, which is the passing case.
            var groupResult = client.GetGroup(groupName);
            return groupResult == null;
        }

        public override string Name => "UniqueStorageServerGroupValidator";

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "The storage server group already exists.";
        }
    }
}
