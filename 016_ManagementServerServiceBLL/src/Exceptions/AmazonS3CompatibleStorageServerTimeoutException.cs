/*
 * Raised when the Amazon S3 compatible server can't be reached within the timeout; it carries only
 * a fixed message.
 */
using System;

namespace ManagementServer.Service.BLL.Exceptions
{
    public class AmazonS3CompatibleStorageServerTimeoutException : Exception
    {
        public AmazonS3CompatibleStorageServerTimeoutException()
            : base("A connection to the Amazon S3 compatible server could not be established within the timeout period.")
        { }
    }
}
