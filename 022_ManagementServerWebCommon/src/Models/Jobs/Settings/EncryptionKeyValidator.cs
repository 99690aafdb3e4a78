/*
 * Validates the BackupSettings encryption key, asking IJobHelper about the destination and job
 * state to decide when a blank key is acceptable.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;

using NJsonSchema.Converters;

using FluentValidation;
using FluentValidation.Validators;

using Encryption;

namespace ManagementServer.Web.Common.Models.Jobs.Settings
{
    internal class EncryptionKeyValidator<T> : IPropertyValidator<BackupSettings, string>, IPropertyValidator
    {
        private readonly Helpers.IJobHelper jobHelper;

        public EncryptionKeyValidator(Helpers.IJobHelper jobHelper) => this.jobHelper = jobHelper;

        public string Name => nameof(EncryptionKeyValidator<T>);

        public bool IsValid(ValidationContext<BackupSettings> context, string value)
        {
            // No key is needed when encryption is off or the destination is a cloud device,
            // whatever the value.
            if (context.InstanceToValidate.Encryption == EncryptionType.None || jobHelper.IsDestinationACloudDevice())
            {
                return true;
            }

            if (!string.IsNullOrEmpty(value))
            {
                return true;
            }

            // Past this point the key is blank: a new job must supply one, while an existing job
            // fails only if the helper still requires a key.
            if (jobHelper.IsJobNew())
            {
                return false;
            }

            if (jobHelper.RequiresEncryptionKey())
            {
                return false;
            }

            return true;
        }

        public string GetDefaultMessageTemplate(string errorCode)
        {
            return "'{PropertyName}' must not be empty.";
        }
    }
}
