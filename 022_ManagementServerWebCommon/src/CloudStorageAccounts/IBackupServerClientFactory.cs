/*
 * Creates a backup server client from a storage server URL and its API key.
 */
using ManagementServer.BackupServerClient;

namespace ManagementServer.Web.Common.CloudStorageAccounts
{
    public interface IBackupServerClientFactory
    {
        IBackupServerClient Create(string storageServerUrl, string storageServerApiKey);
    }
}
