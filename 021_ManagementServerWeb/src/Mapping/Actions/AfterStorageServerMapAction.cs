/*
 * Flags the default storage server among mapped web models. The repository's default is fetched
 * once and matched by id and kind, and only the match gets IsDefault set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models.StorageServers;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.Models.StorageServers;
using StorageServer = ManagementServer.Web.Common.Models.StorageServers.StorageServer;

namespace ManagementServer.Web.Mapping.Actions
{
    public class AfterStorageServerMapAction
    {
        internal static void SetDefault(IStorageServerRepository storageServerRepository, StorageServer storageServer)
        {
            // Wraps the single server in an array so it goes through the same matching as a
            // collection.
            SetDefault(storageServerRepository, new[] { storageServer });
        }

        internal static void SetDefault<T>(
            IStorageServerRepository storageServerRepository,
            ICollection<T> storageServers)
            where T : StorageServer
        {
            IStorageServer defaultStorageServer = storageServerRepository.GetDefaultStorageServer();
            if (defaultStorageServer != null)
            {
                // Id alone is not enough: the exact runtime type must pair with the repository's
                // type, ObnoLorStorageServer with storage_server or the S3-compatible web model
                // with its database type. SingleOrDefault throws if more than one item matches.
                var storage = storageServers.SingleOrDefault(x => 
                    x.StorageServerId == defaultStorageServer.StorageServerId
                    && ((x.GetType() == typeof(ObnoLorStorageServer) && defaultStorageServer.Type == typeof(storage_server))
                        || (x.GetType() == typeof(Common.Models.StorageServers.AmazonS3CompatibleStorageServer) 
                            && defaultStorageServer.Type == typeof(Database.Model.AmazonS3CompatibleStorageServer))));
                if (storage != null)
                {
                    storage.IsDefault = true;
                }
            }
        }
    }
}
