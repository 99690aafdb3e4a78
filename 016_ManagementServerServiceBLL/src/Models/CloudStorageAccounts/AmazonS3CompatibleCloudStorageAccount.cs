using System;

namespace ManagementServer.Service.BLL.Models.CloudStorageAccounts
{
	/// <summary>
	/// Account on an S3 compatible storage server, with its directory, license and quota in
	/// gigabytes.
	/// </summary>
	public class AmazonS3CompatibleCloudStorageAccount
	{
		public long AmazonS3CompatibleCloudStorageAccountId { get; set; }
		public long AmazonS3CompatibleStorageServerId { get; set; }
		public string BackupDirectory { get; set; }
		public string BackupClientLicenseKey { get; set; }
		public string EncryptionKey { get; set; }
		public int? QuotaInGigabytes { get; set; }

		public DateTime? BackupClientLicenseExpirationDate { get; set; }

		/// <summary>
		/// This is here as it seems that we generate a token containing this value above but
		/// we also want to check the strored licence allows at least this amount.
		/// </summary>
		public int? BackupClientLicenseQuotaInGigabytes { get; set; }
	}
}
