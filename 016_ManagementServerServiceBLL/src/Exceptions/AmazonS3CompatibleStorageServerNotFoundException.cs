/*
 * Signals that no Amazon S3 compatible storage server has the given id; the id goes into the
 * message and stays readable on StorageServerId.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class AmazonS3CompatibleStorageServerNotFoundException : Exception
    {
        public AmazonS3CompatibleStorageServerNotFoundException(long storageServerId)
            : base(string.Format("An Amazon S3 compatible storage server with id '{0}' could not be found.", storageServerId))
        {
            StorageServerId = storageServerId;
        }

        public long StorageServerId { get; private set; }
    }
}
