/*
 * Measures used space in Amazon S3 compatible storage, for a whole bucket or for one folder,
 * through a client service the caller supplies. A failed read is logged with the server or account
 * id and gives null, so callers can tell an unknown size from zero.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ManagementServer.Service.BLL.Services.AmazonS3;
using ManagementServer.Web.Common.AmazonS3;
using Microsoft.Extensions.Logging;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
    /// <summary>
    /// Sums the object sizes of a bucket or of a folder in it; null when the storage cannot be read.
    /// </summary>
    public class AmazonS3UsedSpaceCalculator : IAmazonS3UsedSpaceCalculator
    {
        private readonly ILogger<AmazonS3UsedSpaceCalculator> logger;

        public AmazonS3UsedSpaceCalculator(ILogger<AmazonS3UsedSpaceCalculator> logger)
        {
            this.logger = logger;
        }

        public async Task<decimal?> CalculateBucketUsedSpaceInBytesAsync(IAmazonS3ClientService amazonS3ClientService, long amazonS3CompatibleStorageServerId, CancellationToken cancellationToken)
        {
            // The filter lets cancellation pass through to the caller, so an aborted request is
            // neither logged as a storage failure nor reported as null. Any other exception is
            // caught.
            try
            {
                // The client's size is converted to decimal, the type callers receive.
                return (decimal)await amazonS3ClientService.GetBucketSizeInBytesAsync(cancellationToken);
            }
            catch (Exception exception) when (!(exception is OperationCanceledException))
            {
                logger.LogWarning(exception, "The used space of Amazon S3 compatible storage server {Id} could not be calculated.", amazonS3CompatibleStorageServerId);
                return null;
            }
        }

        public async Task<decimal?> CalculateFolderUsedSpaceInBytesAsync(IAmazonS3ClientService amazonS3ClientService, long amazonS3CompatibleCloudStorageAccountId, string folder, CancellationToken cancellationToken)
        {
            try
            {
                // Same rules as the bucket case, for the objects under the folder; the log names
                // the account id rather than the server id.
                return (decimal)await amazonS3ClientService.GetFolderSizeInBytesAsync(folder, cancellationToken);
            }
            catch (Exception exception) when (!(exception is OperationCanceledException))
            {
                logger.LogWarning(exception, "The used space of Amazon S3 compatible cloud storage account {Id} could not be calculated.", amazonS3CompatibleCloudStorageAccountId);
                return null;
            }
        }
    }
}
