/*
 * Agent-side description of an Amazon S3 compatible backup device. It holds the endpoint URL,
 * access keys, bucket, backup directory and encryption key. It also holds the linked cloud storage
 * account's license key, quota and license expiry.
 */
using ManagementServer.Service.BLL.Models.AmazonS3Compatible;
using System;

namespace ManagementServer.Service.BLL.Models.Agent.Devices
{
	public class AgentAmazonS3CompatibleDevice : AgentDevice, IAmazonS3CompatibleUserNameBackupDirectory
	{
		public string URL { get; set; }
		public string AccessKeyId { get; set; }
		public string SecretAccessKey { get; set; }
		public string BucketName { get; set; }
		public string UserName { get; set; }
		public string BackupDirectory { get; set; }
		public string Domain { get; set; }
		public string MachineName { get; set; }
		public bool Managed { get; set; }
		public string EncryptionKey { get; set; }
		public long? AmazonS3CompatibleCloudStorageAccountId { get; set; }
		public string BackupClientLicenseKey { get; set; }
		public int? QuotaInGigabytes { get; set; }
		public DateTime? BackupClientLicenseExpirationDate { get; set; }

		/// <summary>
		/// Fixed type code 32; AgentLocalDevice returns 64, so this value tells the two device
		/// kinds apart.
		/// </summary>
		public override int GetDeviceType()
		{
			return 32;
		}
	}
}
