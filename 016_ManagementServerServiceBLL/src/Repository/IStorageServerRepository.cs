/*
 * Reads storage servers and manages which one is the default for a given type.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models.StorageServers;

namespace ManagementServer.Service.BLL.Repository
{
    public interface IStorageServerRepository
    {
        IStorageServer GetDefaultStorageServer();
        /// <summary>
        /// Without an id, this overload returns a storage_server entity, while
        /// GetDefaultStorageServer returns the IStorageServer model.
        /// </summary>
        storage_server GetStorageServer();
        storage_server GetStorageServer(long storageServerId);
        /// <summary>
        /// Returns a bool that reports the outcome, unlike SetAsDefault, which returns nothing.
        /// </summary>
        bool SetAsDefaultIfDefaultIsNotSet(long storageServerId, string storageServerType);
        void SetAsDefault(string storageServerType, long storageServerId);
        void UnSetAsDefaultIfSetAsDefaultStorageServer(string storageServerType, long storageServerId);
    }
}
