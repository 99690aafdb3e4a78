/*
 * Measures used space in bytes, either for a whole bucket or for one folder, through an S3 client
 * service that the caller supplies. The nullable decimal return allows a null result.
 */
using ManagementServer.Service.BLL.Services.AmazonS3;
using System.Threading;
using System.Threading.Tasks;


namespace ManagementServer.Web.Common.AmazonS3
{
    public interface IAmazonS3UsedSpaceCalculator
    {
        Task<decimal?> CalculateBucketUsedSpaceInBytesAsync(IAmazonS3ClientService amazonS3ClientService, long amazonS3CompatibleStorageServerId,
            CancellationToken cancellationToken);

        /// <summary>
        /// The folder variant is keyed by a cloud storage account id, not a storage server id, and
        /// also takes the folder name.
        /// </summary>
        Task<decimal?> CalculateFolderUsedSpaceInBytesAsync(IAmazonS3ClientService amazonS3ClientService, long amazonS3CompatibleCloudStorageAccountId,
            string folder, CancellationToken cancellationToken);
    }
}
