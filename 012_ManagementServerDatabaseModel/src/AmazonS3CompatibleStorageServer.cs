/*
 * Describes a database entity for an S3-compatible storage server: its connection details and
 * bucket name, a timeout stored as a tick count behind an unmapped TimeSpan, and a used-space
 * figure. The used-space figure starts at -1 until a calculation stores a real value. Navigation
 * collections link the server to cloud storage accounts and user records.
 */
using System;
using System.Collections.Generic;
using ManagementServer.Database.Model.Attributes;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("amazon_s3_compatible_storage_servers")]
    public class AmazonS3CompatibleStorageServer
    {
        /// <summary>
        /// Collections start empty rather than null, so callers can add to them at once; -1 is the
        /// marker that HasCalculatedUsedSpace reads as not yet calculated.
        /// </summary>
        public AmazonS3CompatibleStorageServer()
        {
            Users = new HashSet<user>();
            AmazonS3CompatibleCloudStorageAccounts = new HashSet<AmazonS3CompatibleCloudStorageAccount>();
            UsedSpaceInBytes = -1;
        }

        [Key, DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long AmazonS3CompatibleStorageServerId { get; set; }
        [StringLength(50), Required]
        public string Name { get; set; }
        [StringLength(256), Required]
        public string Url { get; set; }
        [StringLength(128), Required]
        public string AccessKeyId { get; set; }
        [StringLength(704), Required]
        public string SecretAccessKey { get; set; }
        [StringLength(63, MinimumLength = 3), Required]
        public string BucketName { get; set; }
        [Required]
        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }
        public string TermsAndConditions { get; set; }
        /// <summary>
        /// The range allows -10000 ticks (minus one millisecond) up to 863990000000 ticks, which is
        /// 86399 seconds, or 23:59:59.
        /// </summary>
        [Range(-10000d, 863990000000d)]
        public long TimeoutInTicks { get; set; }
        /// <summary>
        /// Timeout is not stored as its own column; it converts to and from TimeoutInTicks, so 30
        /// seconds is stored as 300000000.
        /// </summary>
        [NotMapped]
        public TimeSpan Timeout {
            get { return TimeSpan.FromTicks(TimeoutInTicks); }
            set { TimeoutInTicks = value.Ticks; } }
        [ThreadSafeRange(typeof(decimal), "-1", "79228162514264337593543950335")]
        public decimal? UsedSpaceInBytes { get; set; }
        [NotMapped]
        public bool HasCalculatedUsedSpace { get { return UsedSpaceInBytes != -1; } }
        public DateTime? UsedSpaceInBytesLastCalculationStarted { get; set; }
        public DateTime? UsedSpaceInBytesLastCalculationCompleted { get; set; }
        public DateTime? UsedSpaceInBytesCalculationRestarted { get; set; }

        public virtual ICollection<AmazonS3CompatibleCloudStorageAccount> AmazonS3CompatibleCloudStorageAccounts { get; set; }
        public virtual ICollection<user> Users { get; set; }
    }
}
