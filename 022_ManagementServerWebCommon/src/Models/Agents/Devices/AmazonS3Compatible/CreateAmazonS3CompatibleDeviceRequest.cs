/*
 * Create-device body for an Amazon S3 compatible device, giving its server address, bucket, keys
 * and optional quota directly.
 */
namespace ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible
{
    public class CreateAmazonS3CompatibleDeviceRequest : CreateDeviceRequest, IAmazonS3CompatibleDevice
    {
        /// <summary>
        /// The type tag that CreateDeviceRequest's inheritance converter maps to this class.
        /// </summary>
        public const string OdataType = "#Devices.CreateAmazonS3CompatibleDeviceRequest";

        public string URL { get; set; }

        public string AccessKeyId { get; set; }

        public string SecretAccessKey { get; set; }

        public string BucketName { get; set; }

        public string UserName { get; set; }

        public string BackupDirectory { get; set; }

        public string Domain { get; set; }

        public string MachineName { get; set; }

        public string EncryptionKey { get; set; }

        public int? QuotaInGigabytes { get; set; }
    }
}
