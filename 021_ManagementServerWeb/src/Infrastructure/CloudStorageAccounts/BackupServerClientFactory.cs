/*
 * Implements the client factory by building a new BackupServerClient on each call from the given
 * server URL and API key.
 */
using ManagementServer.BackupServerClient;
using ManagementServer.Web.Common.CloudStorageAccounts;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
	public class BackupServerClientFactory : IBackupServerClientFactory
	{
		public IBackupServerClient Create(string storageServerUrl, string storageServerApiKey)
		{
			return new ManagementServer.BackupServerClient.BackupServerClient(storageServerUrl, storageServerApiKey);
		}
	}
}
