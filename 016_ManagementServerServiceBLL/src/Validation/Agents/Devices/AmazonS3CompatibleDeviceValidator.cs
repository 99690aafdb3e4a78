using ManagementServer.Common.Validation;
using ManagementServer.Service.BLL.Models.Agent.Devices;
using ManagementServer.Service.BLL.Validation.AmazonS3Compatible;
using FluentValidation;

namespace ManagementServer.Service.BLL.Validation.Agents.Devices
{
    #region AmazonS3CompatibleDeviceBaseValidator
    /// <summary>
    /// Procides base validation for an cloud device.
    /// Note that this validator does NOT use validation keys, so it's not validate credentials.
    /// Call it's child class to validate the device.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AmazonS3CompatibleDeviceBaseValidator<T> : AbstractValidator<T> where T : AgentAmazonS3CompatibleDevice
    {
        /// <summary>
        /// Checks only the common name and the length limits. It holds no URL, key or bucket rules,
        /// so it can run where no credentials are given.
        /// </summary>
        public AmazonS3CompatibleDeviceBaseValidator()
        {
            //Устанавливаем послеловательность
            CascadeMode = CascadeMode.StopOnFirstFailure;

            //общие проверки
            Include(new DeviceValidator<T>());

            //длина строковых не указанных явно свойств, которые могут существовать
            RuleFor(x => x.Domain).Length(0, 16);
            // Domain and MachineName may be empty, but neither may exceed 16 characters.
            RuleFor(x => x.MachineName).Length(0,16);
        }
    }
    #endregion

    #region AmazonS3CompatibleDeviceValidator
    /// <summary>
    /// Full validation of device, including validation keys.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class AmazonS3CompatibleDeviceValidator<T> : AmazonS3CompatibleDeviceBaseValidator<T>
        where T : AgentAmazonS3CompatibleDevice
    {
        /// <summary>
        /// isSecretAccessKeyRequired decides whether an empty secret is allowed.
        /// validationEncryptionKey adds the 10 to 30 character key check. The base constructor's
        /// name and length rules run first.
        /// </summary>
        public AmazonS3CompatibleDeviceValidator(bool isSecretAccessKeyRequired, bool validationEncryptionKey)
        {
            //Устанавливаем послеловательность
            CascadeMode = CascadeMode.StopOnFirstFailure;

            //URL
            RuleFor(x => x.URL).NotEmpty()
                                .Length(1, 256)
                                .Url();

            //AccessKeyId
            RuleFor(x => x.AccessKeyId).NotEmpty()
                                       .Length(1, 128);

            //SecretAccessKey
            if( isSecretAccessKeyRequired )
            {
                // The secret is required, for example when the device is created, and may be up to
                // 256 characters.
                RuleFor(x => x.SecretAccessKey).NotEmpty()
                                               .Length(1, 256);
            }
            else
            {
                // An empty secret passes; only its length is limited.
                RuleFor(x => x.SecretAccessKey).Length(0, 256);
            }

            //BucketName
            RuleFor(x => x.BucketName).NotEmpty()
                                      .Length(3, 63);

            // User name and backup directory rules are shared with other S3-compatible models.
            Include(new AmazonS3CompatibleUserNameBackupDirectoryValidator<T>());

            //Ключ шифрования
            if( validationEncryptionKey )
            {
                // An empty key is accepted; a given key must be 10 to 30 characters.
                When(x => !string.IsNullOrEmpty(x.EncryptionKey), () =>
                {
                    RuleFor(x => x.EncryptionKey).Length(10, 30);
                });
            }

            //квота
            When(x => x.QuotaInGigabytes.HasValue, () =>
            {
                // Null means no quota; any value that is set must not be negative.
                RuleFor(x => x.QuotaInGigabytes).InclusiveBetween(0, int.MaxValue);
            });
        }
    }
    #endregion
}
