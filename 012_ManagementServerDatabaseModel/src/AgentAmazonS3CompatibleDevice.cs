/*
 * Describes one storage target on an S3-compatible service that belongs to an agent. It adds
 * connection, credential, bucket, path and key columns to the fields inherited from
 * AgentDeviceBase. Length and required attributes bound each column, and an optional foreign key
 * ties the device to a cloud storage account.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("agent_amazon_s3_compatible_devices")]
    public partial class AgentAmazonS3CompatibleDevice : AgentDeviceBase
    {
        [Key]
        public long AgentAmazonS3CompatibleDeviceId { get; set; }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only values, and Url rejects anything that
        /// is not an absolute http, https or ftp address.
        /// </summary>
        [StringLength(256)]
        [Required]
        [Url]
        public string URL { get; set; }

        [StringLength(128)]
        [Required]
        public string AccessKeyId { get; set; }

        [StringLength(704)]
        [Required]
        public string SecretAccessKey { get; set; }

        /// <summary>
        /// Must be 3 to 63 characters, the length range S3 allows for bucket names, so a
        /// 2-character name fails validation.
        /// </summary>
        [StringLength(63, MinimumLength = 3)]
        [Required]
        public string BucketName { get; set; }

        [StringLength(40)]
        [Required]
        public string UserName { get; set; }

        [StringLength(99)]
        [Required]
        public string BackupDirectory { get; set; }

        [StringLength(16)]
        public string Domain { get; set; }

        [StringLength(16)]
        public string MachineName { get; set; }

        public bool Managed { get; set; }

        [StringLength(88, MinimumLength = 24)]
        public string EncryptionKey { get; set; }

        /// <summary>
        /// Null leaves the device without an account. When this is set, the ForeignKey attribute
        /// below binds it to the AmazonS3CompatibleCloudStorageAccount navigation.
        /// </summary>
        public long? AmazonS3CompatibleCloudStorageAccountId { get; set; }

        public int? QuotaInGigabytes { get; set; }

        [ForeignKey("AmazonS3CompatibleCloudStorageAccountId")]
        public virtual AmazonS3CompatibleCloudStorageAccount AmazonS3CompatibleCloudStorageAccount { get; set; }
    }
}
