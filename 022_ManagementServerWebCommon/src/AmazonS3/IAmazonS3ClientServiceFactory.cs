/*
 * Builds an S3 client service for one S3-compatible storage server, taken as its database model
 * record.
 */
using ManagementServer.Service.BLL.Services.AmazonS3;
using ManagementServer.Database.Model;

namespace ManagementServer.Web.Common.AmazonS3
{
    public interface IAmazonS3ClientServiceFactory
    {
        IAmazonS3ClientService Create(AmazonS3CompatibleStorageServer amazonS3CompatibleStorageServer);
    }
}
