/*
 * Business-layer view of one cloud storage account on a storage server, filled by AutoMapper
 * resolvers from a backup server User. It includes CloudStorageAccountComputer entries for the
 * account's computers. Configured quota values sit beside Computed counterparts that hold the
 * computed values.
 */
using ManagementServer.Common;
using System;
using System.Collections.Generic;

namespace ManagementServer.Service.BLL.Models
{
	public class CloudStorageAccount
	{
		/// <summary>
		/// Only CpuUtilizationPercent gets a default here; Computers and every other reference or
		/// nullable member start null until something sets them.
		/// </summary>
		public CloudStorageAccount()
		{
			this.CpuUtilizationPercent = 100; // cpu utilization without any limits/throttles
		}

		public long CloudStorageAccountId { get; set; }
		public long StorageServerId { get; set; }
		public bool StorageServerUserExists { get; set; }
		public long GroupId { get; set; }
		public string GroupName { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string BackupClientLicenseKey { get; set; }
		public DateTime? LastBackupDate { get; set; }
		/// <summary>
		/// UsedBytes and the computed byte counts are nullable, so null stays distinct from a real
		/// zero.
		/// </summary>
		public long? UsedBytes { get; set; }
		public long? ComputedFreeBytes { get; set; }
		public long? ComputedQuotaBytes { get; set; }
		public uint CpuUtilizationPercent { get; set; }
		public bool? Enabled { get; set; }
		/// <summary>
		/// Resolvers for these enum types turn unknown source text into an exception rather than
		/// null.
		/// </summary>
		public AccountStatus? AccountStatus { get; set; }
		public bool? MasterKeyAccess { get; set; }
		public bool? MultipleComputersAllowed { get; set; }
		public short? NumberOfComputers { get; set; }
		public QuotaSetting? QuotaSetting { get; set; } // account quota setting
		public int QuotaInMegabytes { get; set; }
		public short NearQuotaPercent { get; set; }
		public QuotaAction? NearQuotaAction { get; set; }
		public QuotaAction? AtQuotaAction { get; set; }
		public QuotaAction? OverQuotaAction { get; set; }
		public short OverQuotaPercent { get; set; }
		public short? ComputedNearQuotaPercent { get; set; } // computed account quota setting
		public QuotaAction? ComputedNearQuotaAction { get; set; }
		public QuotaAction? ComputedAtQuotaAction { get; set; }
		public short? ComputedOverQuotaPercent { get; set; }
		public QuotaAction? ComputedOverQuotaAction { get; set; }
		/// <summary>
		/// Holds one of the QuotaStatus bands that QuotaStatusResolver chooses from: OverQuota,
		/// AtQuota, NearQuota, BelowQuota or NoQuota.
		/// </summary>
		public QuotaStatus? ComputedQuotaStatus { get; set; }
		public double? ComputedQuotaPercent { get; set; }
		public short? RestoreWindowLength { get; set; }
		public RestoreWindowType? RestoreWindowType { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public double? DaysUntilExpiration { get; set; }
		public virtual ICollection<CloudStorageAccountComputer> Computers { get; set; }
		public LicenseStatus? LicenseStatus { get; set; }
		public long PrimaryStorageId { get; set; }
		public string PrimaryStoragePath { get; set; }
		public bool MultipleStorageEnabled { get; set; }
		public string UserDataDirectory { get; set; }
		public bool UserOwnsDevice { get; set; }
		public bool RequireEnterPassword { get; set; }
	}

	/// <summary>
	/// One computer entry held in CloudStorageAccount.Computers, with its names and its created and
	/// modified times.
	/// </summary>
	public class CloudStorageAccountComputer
	{
		public long CloudStorageAccountComputerId { get; set; }
		public long UserId { get; set; }
		public string ComputerName { get; set; }
		public string FriendlyName { get; set; }
		public DateTime Created { get; set; }
		public DateTime Modified { get; set; }
	}
}
