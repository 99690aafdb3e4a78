/*
 * Describes one storage server: how to reach it (URL, API key, address and port), and default
 * group and account settings. Those settings cover status, quotas with near and over thresholds,
 * licensing, computer limits, restore window, grace-period deletion and terms text. The attributes
 * are data-annotation validation rules plus a unique index, and hold no logic of their own. The
 * server also links to its cloud storage accounts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ManagementServer.Common;

namespace ManagementServer.Database.Model
{
    [Table("storage_server")]
    public class storage_server
    {
        [Key]
        public long StorageServerId { get; set; }

        /// <summary>
        /// The URL must be well-formed, at most 2000 characters and unique across servers.
        /// </summary>
        [Required]
        [StringLength(2000)]
        [Url]
        [Index("UK_storage_servers_Url", IsUnique = true)]
        public string Url { get; set; }

        /// <summary>
        /// Plain Required rejects both null and empty strings, unlike the AllowEmptyStrings fields
        /// elsewhere.
        /// </summary>
        [Required]
        public string ApiKey { get; set; }

        [Required]
        [StringLength(64)]
        public string ServerAddress { get; set; }

        /// <summary>
        /// Range sets the real limit, 0 to 65535, the span of a port number. A non-nullable int is
        /// never null, so Required always passes here.
        /// </summary>
        [Required]
        [Range(0, 65535)]
        public int ServerPort { get; set; }

        [Required]
        public bool Enabled { get; set; }

        [Required]
        public bool CreateStorageServerGroupForEachUser { get; set; }

        [Required]
        [StringLength(128)]
        public string Group { get; set; }

        [Required]
        [EnumDataType(typeof(GroupStatus))]
        public GroupStatus GroupStatus { get; set; }

        [Required]
        [EnumDataType(typeof(GroupQuotaSetting))]
        public GroupQuotaSetting GroupQuotaSetting { get; set; }

        /// <summary>
        /// The lower bound of 0 rejects negative quotas; zero itself is allowed.
        /// </summary>
        [Required]
        [Range(0, int.MaxValue)]
        public int GroupQuotaInMegabytes { get; set; }

        [Required]
        [EnumDataType(typeof(QuotaAction))]
        public QuotaAction GroupNearQuotaAction { get; set; }

        /// <summary>
        /// Near is limited to 1 to 99 and over to 101 to 1000, so near stays below 100 and over
        /// stays above it, and the two can never both equal 100.
        /// </summary>
        [Required]
        [Range(1, 99)]
        public short GroupNearQuotaPercent { get; set; }

        [Required]
        [EnumDataType(typeof(QuotaAction))]
        public QuotaAction GroupAtQuotaAction { get; set; }

        [Required]
        [EnumDataType(typeof(QuotaAction))]
        public QuotaAction GroupOverQuotaAction { get; set; }

        [Required]
        [Range(101, 1000)]
        public short GroupOverQuotaPercent { get; set; }

        [Required]
        [EnumDataType(typeof(AccountStatus))]
        public AccountStatus AccountStatus { get; set; }

        [Required]
        [EnumDataType(typeof(QuotaAction))]
        public QuotaAction AtQuotaAction { get; set; }

        [Required]
        [EnumDataType(typeof(LicenseStatus))]
        public LicenseStatus LicenseStatus { get; set; }

        [Required]
        public bool MasterKeyAccess { get; set; }

        [Required]
        public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }

        [Required]
        public bool MultipleComputersAllowed { get; set; }

        [Required]
        [Range(0, 5000)]
        public short NumberOfComputers { get; set; }

        [Required]
        public bool MultipleStorageEnabled { get; set; }

        [Required]
        [EnumDataType(typeof(QuotaSetting))]
        public QuotaSetting QuotaSetting { get; set; }

        [Required]
        [Range(0, int.MaxValue)]
        public int QuotaInMegabytes { get; set; }

        [Required]
        [EnumDataType(typeof(QuotaAction))]
        public QuotaAction NearQuotaAction { get; set; }

        [Required]
        [Range(1, 99)]
        public short NearQuotaPercent { get; set; }

        [Required]
        [EnumDataType(typeof(QuotaAction))]
        public QuotaAction OverQuotaAction { get; set; }

        [Required]
        [Range(101, 1000)]
        public short OverQuotaPercent { get; set; }

        /// <summary>
        /// The length must be 1 to 2000 and is stored next to PreviousRestoreWindowType.
        /// </summary>
        [Required]
        [Range(1, 2000)]
        public short PreviousRestoreWindowLength { get; set; }

        [Required]
        [EnumDataType(typeof(RestoreWindowType))]
        public RestoreWindowType PreviousRestoreWindowType { get; set; }

        /// <summary>
        /// Required with no AllowEmptyStrings means an empty path fails validation.
        /// </summary>
        [Required]
        public string PrimaryStoragePath { get; set; }

        [Required]
        public bool DeleteAccountAfterGracePeriod { get; set; }

        /// <summary>
        /// The range runs from 0 to short.MaxValue (32767), which only rules out negative day
        /// counts.
        /// </summary>
        [Required]
        [Range(0, short.MaxValue)]
        public short DeleteAccountAfterGracePeriodDays { get; set; }

        [Required]
        public bool DisplayTermsAndConditions { get; set; }

        /// <summary>
        /// Unlike the other required strings, empty terms text passes; only null is rejected.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string TermsAndConditions { get; set; }

        /// <summary>
        /// No constructor sets this collection, so on a new instance it stays null until assigned.
        /// </summary>
        public virtual ICollection<cloud_storage_account> CloudStorageAccounts { get; set; }
    }
}
