/*
 * Builds an S3 client service for a storage server record, creating a new client on each call and
 * keeping nothing.
 */
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Services.AmazonS3;
using ManagementServer.Web.Common.AmazonS3;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
    /// <summary>
    /// An S3 client for the bucket of an Amazon S3 compatible storage server.
    /// </summary>
    public class AmazonS3ClientServiceFactory : IAmazonS3ClientServiceFactory
    {
        public IAmazonS3ClientService Create(AmazonS3CompatibleStorageServer amazonS3CompatibleStorageServer)
        {
            // The record's URL, access keys, bucket name and timeout are copied into the client
            // configuration as they are.
            return new AmazonS3ClientService(new AmazonS3ClientServiceConfiguration
            {
                ServiceURL = amazonS3CompatibleStorageServer.Url,
                AccessKeyId = amazonS3CompatibleStorageServer.AccessKeyId,
                SecretAccessKey = amazonS3CompatibleStorageServer.SecretAccessKey,
                BucketName = amazonS3CompatibleStorageServer.BucketName,
                Timeout = amazonS3CompatibleStorageServer.Timeout
            });
        }
    }
}
