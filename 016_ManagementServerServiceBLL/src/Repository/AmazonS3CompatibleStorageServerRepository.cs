/*
 * Looks up, deletes and inspects Amazon S3 compatible storage servers, working directly on the
 * database entities with no mapping. Get throws AmazonS3CompatibleStorageServerNotFoundException
 * for an unknown id, and Delete goes through Get, so deleting a missing server throws the same
 * way. The remaining checks answer whether a server is the default for user registration or still
 * has cloud storage accounts.
 */
using System.Linq;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;

namespace ManagementServer.Service.BLL.Repository
{
    public class AmazonS3CompatibleStorageServerRepository
    {
        private readonly ManagementServerDatabase database;
        public AmazonS3CompatibleStorageServerRepository(ManagementServerDatabase database)
        {
            this.database = database;
        }

        public AmazonS3CompatibleStorageServer Get(long storageServerId)
        {
            var dataModelResult =
                database.amazon_s3_compatible_storage_servers.SingleOrDefault(x => x.AmazonS3CompatibleStorageServerId == storageServerId);

            if (dataModelResult == null)
            {
                throw new AmazonS3CompatibleStorageServerNotFoundException(storageServerId);
            }

            return dataModelResult;
        }

        public bool IsUsedAsDefaultStorageServer(long storageServerId)
        {
            // Both settings must match: the default type must name this server kind and the
            // default id must equal this id.
            if (!database.application_settings.Any(
                e => e.SettingName  == "UserRegistrationDefaultStorageServerType" &&
                     e.SettingValue == "Amazon S3 Compatible Storage Server")
                )
            {
                return false;
            }

            // The id is compared as text, so id 42 matches only a stored value of exactly "42".
            return database.application_settings.Any(
                e => e.SettingName  == "UserRegistrationDefaultStorageServerId" &&
                     e.SettingValue == storageServerId.ToString());
        }


        /// <summary>
        /// Removes only the server row; this method itself does not call HasCloudStorageAccounts or
        /// IsUsedAsDefaultStorageServer.
        /// </summary>
        public void Delete(long storageServerId)
        {
            var storageServer = Get(storageServerId);
            database.amazon_s3_compatible_storage_servers.Remove(storageServer);
            database.SaveChanges();
        }

        public bool HasCloudStorageAccounts(long storageServerId)
        {
            return database.AmazonS3CompatibleCloudStorageAccounts.Any(x => x.AmazonS3CompatibleStorageServerId == storageServerId);
        }
    }
}
