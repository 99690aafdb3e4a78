/*
 * Maps one user's account on an S3-compatible storage server to the
 * amazon_s3_compatible_cloud_storage_accounts table, linked to its user and server by two foreign
 * keys. Used space starts at the -1 sentinel, which HasCalculatedUsedSpace reads, and Folder
 * builds a storage path from two stored strings.
 */
using System;
using ManagementServer.Database.Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("amazon_s3_compatible_cloud_storage_accounts")]
    public class AmazonS3CompatibleCloudStorageAccount
    {
        public AmazonS3CompatibleCloudStorageAccount()
        {
            // -1 marks "not yet calculated", so a new account reports HasCalculatedUsedSpace false
            // until a real byte count is stored.
            UsedSpaceInBytes = -1;
        }

        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long AmazonS3CompatibleCloudStorageAccountId { get; set; }
        [ForeignKey("User")]
        public long UserId { get; set; }
        [ForeignKey("AmazonS3CompatibleStorageServer")]
        public long AmazonS3CompatibleStorageServerId { get; set; }
        [StringLength(40), Required]
        public string UserName { get; set; }
        [StringLength(99), Required]
        public string BackupDirectory { get; set; }
        [NotMapped]
        public string Folder
        {
            // Not stored. UserName "bob" and BackupDirectory "docs" give "Appl bob/docs/", always
            // ending in a slash.
            get { return "Appl " + UserName + "/" + BackupDirectory + "/"; }
        }
        [StringLength(256)]
        public string BackupClientLicenseKey { get; set; }
        [StringLength(88, MinimumLength = 24)]
        public string EncryptionKey { get; set; }
        public int? QuotaInGigabytes { get; set; }
        /// <summary>
        /// The lower bound -1 lets the sentinel pass validation, and the upper bound is
        /// decimal.MaxValue.
        /// </summary>
        [ThreadSafeRange(typeof(decimal), "-1", "79228162514264337593543950335")]
        public decimal? UsedSpaceInBytes { get; set; }
        [NotMapped]
        public bool HasCalculatedUsedSpace { get { return UsedSpaceInBytes != -1; } }
        public DateTime? BackupClientLicenseExpirationDate { get; set; }
        public int? BackupClientLicenseQuotaInGigabytes { get; set; }
        public DateTime? UsedSpaceInBytesLastCalculationStarted { get; set; }
        public DateTime? UsedSpaceInBytesLastCalculationCompleted { get; set; }
        public DateTime? UsedSpaceInBytesCalculationRestarted { get; set; }

        public virtual user User { get; set; }

        public virtual AmazonS3CompatibleStorageServer AmazonS3CompatibleStorageServer { get; set; }
    }
}
