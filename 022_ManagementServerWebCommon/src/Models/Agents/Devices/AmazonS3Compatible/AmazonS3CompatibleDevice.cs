/*
 * Read model of an Amazon S3 compatible device as the API returns it. It holds a nested validator
 * that applies the shared S3 compatible rules to this type.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible
{
    using ManagementServer.Web.Common.Resources;
    using Newtonsoft.Json;

    /// <summary>
    /// A device on an Amazon S3 compatible storage server. Encrypted and Quota report whether an
    /// encryption key and a quota are set.
    /// </summary>
    public class AmazonS3CompatibleDevice : Device, IAmazonS3CompatibleDevice
    {
        /// <summary>
        /// OdataType carries the leading '#' used in the JSON type tag; DeviceType is the same name
        /// without it.
        /// </summary>
        public const string OdataType = "#Devices.AmazonS3CompatibleDevice";
        public const string DeviceType = "Devices.AmazonS3CompatibleDevice";

        public AmazonS3CompatibleDevice()
        {
            DisplayType = SharedResources.AmazonS3Compatible;
        }

        public string URL { get; set; }

        public string AccessKeyId { get; set; }

        /// <summary>
        /// Left out of the JSON when null, so a device read without its secret sends no
        /// SecretAccessKey field at all.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string SecretAccessKey { get; set; }

        public string BucketName { get; set; }

        public string UserName { get; set; }

        public string BackupDirectory { get; set; }

        public string Domain { get; set; }

        public string MachineName { get; set; }

        public bool Managed { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EncryptionKey { get; set; }

        /// <summary>
        /// Encrypted and Quota only report whether a key and a quota are set, without exposing the
        /// key.
        /// </summary>
        public bool Encrypted { get; set; }

        public bool Quota { get; set; }

        public int? QuotaInGigabytes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string BackupClientLicenseKey { get; set; }

        /// <summary>
        /// Binds the generic rules to this model. Its two flags decide whether the secret access
        /// key is required and whether the encryption key is validated.
        /// </summary>
        public class AmazonS3CompatibleDeviceValidator : Validation.Agents.Devices.AmazonS3CompatibleDeviceValidator<AmazonS3CompatibleDevice>
        {
            public AmazonS3CompatibleDeviceValidator(bool isSecretAccessKeyRequired, bool validationEncryptionKey)
                : base(isSecretAccessKeyRequired, validationEncryptionKey)
            {
            }
        }
    }
}
