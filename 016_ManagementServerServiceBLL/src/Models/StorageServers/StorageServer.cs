/*
 * Implements IStorageServer with the server's id, its Type, and whether users must enter a backup
 * client license key.
 */
using System;

namespace ManagementServer.Service.BLL.Models.StorageServers
{
	public class StorageServer : IStorageServer
	{
		public Type Type { get; set; }
		public long StorageServerId { get; set; }
		public bool UserIsRequiredToEnterBackupClientLicenseKey { get; set; }
	}

}
