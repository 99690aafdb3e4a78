/*
 * Maps a cloud storage account on a storage_server to the cloud_storage_accounts table, tied to a
 * user and a server by explicit foreign keys. Most fields are nullable, so a row can exist with
 * only its key, owner, server and username set.
 */
using System;
using ManagementServer.Common;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ManagementServer.Database.Model
{
    [Table("cloud_storage_accounts")]
    public class cloud_storage_account
    {
        [Key]
        public long CloudStorageAccountId { get; set; }
        public long UserId { get; set; }
        /// <summary>
        /// Column 1 of a composite unique index whose column 2 is Username. The same username may
        /// appear on different servers but only once per server.
        /// </summary>
        [Index("UK_cloud_storage_accounts_Username", 1, IsUnique = true)]
        public long StorageServerId { get; set; }
        [Required, StringLength(64)]
        [Index("UK_cloud_storage_accounts_Username", 2, IsUnique = true)]
        public string Username { get; set; }
        [StringLength(256)]
        public string BackupClientLicenseKey { get; set; }
        public DateTime? Disabled { get; set; }

        /// <summary>
        /// ForeignKey on each navigation names the scalar property that holds its key.
        /// </summary>
        [ForeignKey("UserId")]
        public virtual user User { get; set; }
        [ForeignKey("StorageServerId")]
        public virtual storage_server StorageServer { get; set; }
        
        public bool? Exists { get; set; }
        [StringLength(128)]
        public string GroupName { get; set; }
        public DateTime? LastBackupDate { get; set; }
        /// <summary>
        /// Unlike the S3-compatible entities, this uses long with null rather than a -1 sentinel
        /// when no value is stored.
        /// </summary>
        public long? UsedSpaceInBytes { get; set; }
        public long? QuotaInBytes { get; set; }
        public AccountStatus? AccountStatus { get; set; }
        public short? MaximumNumberOfComputers { get; set; }
        public LicenseStatus? LicenseStatus { get; set; }
        public bool? Enabled { get; set; }
        /// <summary>
        /// Limited to 128 characters, like GroupName.
        /// </summary>
        [StringLength(128)]
        public string Password { get; set; }
        public QuotaAction? AtQuotaAction { get; set; }
        public short? CpuUtilizationPercent { get; set; }
        public DateTime? BackupClientLicenseExpirationDate { get; set; }
        public long? GroupId { get; set; }
        public bool? DataCanBeRestoredUsingMasterDecryptionKey { get; set; }
        public bool? MultipleComputersAllowed { get; set; }
        public bool? RestrictDataToPrimaryStorage { get; set; }
        public QuotaAction? NearQuotaAction { get; set; }
        public short? NearQuotaPercent { get; set; }
        public QuotaAction? OverQuotaAction { get; set; }
        public short? OverQuotaPercent { get; set; }
        public long? PrimaryStorageId { get; set; }
        public string PrimaryStoragePath { get; set; }
        /// <summary>
        /// Each nullable enum stores null when no value has been set, separately from the enum's
        /// own members.
        /// </summary>
        public QuotaSetting? QuotaSetting { get; set; }
        public QuotaStatus? QuotaStatus { get; set; }
        public RestoreWindowType? RestoreWindowType { get; set; }
        public short? RestoreWindowLength { get; set; }
        /// <summary>
        /// DataDirectory is limited to 250 characters, while PrimaryStoragePath above has no
        /// declared length.
        /// </summary>
        [StringLength(250)]
        public string DataDirectory { get; set; }
    }
}
