/*
 * Thrown when no Amazon S3 compatible cloud storage account has the given id; the id is formatted
 * into the message and kept on CloudStorageAccountId, so 7 gives "...with id '7' could not be
 * found."
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class AmazonS3CompatibleCloudStorageAccountNotFoundException : Exception
    {
        public AmazonS3CompatibleCloudStorageAccountNotFoundException(long cloudStorageAccountId)
            : base(string.Format("An Amazon S3 compatible cloud storage account with id '{0}' could not be found.", cloudStorageAccountId))
        {
            CloudStorageAccountId = cloudStorageAccountId;
        }

        public long CloudStorageAccountId { get; private set; }
    }
}
