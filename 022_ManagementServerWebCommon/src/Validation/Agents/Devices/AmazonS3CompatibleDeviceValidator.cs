/*
 * Validates S3-compatible device settings with FluentValidation: it adds URL, key, bucket,
 * included user-name/backup-directory, encryption-key and quota rules to the base validator's
 * rules. Two constructor flags decide whether the secret must be present and whether the
 * encryption key is checked.
 */
using FluentValidation;
using ManagementServer.Common.Validation;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Validation.AmazonS3Compatible;

namespace ManagementServer.Web.Common.Validation.Agents.Devices
{
    public class AmazonS3CompatibleDeviceValidator<T> : AmazonS3CompatibleDeviceBaseValidator<T>
        where T : IAmazonS3CompatibleDevice
    {
        public AmazonS3CompatibleDeviceValidator(bool isSecretAccessKeyRequired, bool validationEncryptionKey)
        {
            // Each rule chain reports only its first failure, so an empty URL gives the NotEmpty
            // error without a Url error.
            CascadeMode = CascadeMode.StopOnFirstFailure;

            RuleFor(x => x.URL)
                .NotEmpty()
                .Length(1, 256)
                .Url();

            RuleFor(x => x.AccessKeyId)
                .NotEmpty()
                .Length(1, 128);

            if (isSecretAccessKeyRequired)
            {
                RuleFor(x => x.SecretAccessKey)
                    .NotEmpty()
                    .Length(1, 256);
            }
            else
            {
                // With the secret optional, an empty value passes, but one of 257 characters still
                // fails.
                RuleFor(x => x.SecretAccessKey)
                    .Length(0, 256);
            }

            RuleFor(x => x.BucketName)
                .NotEmpty()
                .Length(3, 63);

            Include(new AmazonS3CompatibleUserNameBackupDirectoryValidator<T>());

            if (validationEncryptionKey)
            {
                // The key is checked only when the flag is set and it is non-empty; a 9-character
                // key fails, while 10 to 30 characters pass.
                RuleFor(x => x.EncryptionKey)
                    .Length(10, 30)
                    .When(x => !string.IsNullOrEmpty(x.EncryptionKey));
            }

            // A negative quota fails, and a null quota skips the check.
            RuleFor(x => x.QuotaInGigabytes)
                .InclusiveBetween(0, int.MaxValue)
                .When(x => x.QuotaInGigabytes.HasValue);
        }
    }
}
