/*
 * Async bucket operations: measuring a folder or the whole bucket in bytes, and deleting either.
 * Sizes come back as BigInteger, so totals aren't capped at the range of long; only the size
 * queries accept a cancellation token.
 */
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;

namespace ManagementServer.Service.BLL.Services.AmazonS3
{
    public interface IAmazonS3ClientService
    {
        Task<BigInteger> GetFolderSizeInBytesAsync(string folder, CancellationToken cancellationToken);
        Task<BigInteger> GetBucketSizeInBytesAsync(CancellationToken cancellationToken);
        Task DeleteFolderAsync(string folder);
        Task DeleteBucketAsync();
    }
}
