/*
 * Checks that a user name is free in the user repository. When a storage server is configured to
 * create a group for each user, it also checks that no group with that name exists there. The
 * error text is passed through the DynamicError argument and shown through the "{DynamicError}"
 * template, so each failure branch can report its own message.
 */
using ManagementServer.Service.BLL.Repository;
using FluentValidation;
using FluentValidation.Validators;

namespace ManagementServer.Web.Common.Models.Validator
{
    public class AvailableUserNameValidator<T> : PropertyValidator<T, string>
    {
        private readonly UserRepository userRepository;
        private readonly IStorageServerRepository storageServerRepository;

        public AvailableUserNameValidator(UserRepository userRepository, IStorageServerRepository storageServerRepository)
        {
            this.userRepository = userRepository;
            this.storageServerRepository = storageServerRepository;
        }

        public override bool IsValid(ValidationContext<T> context, string value)
        {
            // The default text is set first, and each failing branch sets the same key again,
            // replacing it with the message that fits.
            context.MessageFormatter.AppendArgument("DynamicError", "This user name has already been taken.");
            string userName = value;
            if (!userRepository.IsUserNameUnique(userName))
            {
                context.MessageFormatter.AppendArgument("DynamicError", "The username already exists.");
                return false;
            }
            var storageServerModel = storageServerRepository.GetStorageServer();
            // With no storage server, or with per-user group creation turned off, the local
            // uniqueness check is enough.
            if (storageServerModel == null || !storageServerModel.CreateStorageServerGroupForEachUser)
            {
                return true;
            }
            var client = new ManagementServer.BackupServerClient.BackupServerClient(storageServerModel.Url, storageServerModel.ApiKey);
            var groupResult = client.GetGroup(userName);
            if (groupResult != null)
            {
                context.MessageFormatter.AppendArgument("DynamicError", "The username is not available.");
                return false;
            }
            return true;
        }

        public override string Name => "AvailableUserNameValidator";

        protected override string GetDefaultMessageTemplate(string errorCode)
        {
            return "{DynamicError}";
        }
    }
}
