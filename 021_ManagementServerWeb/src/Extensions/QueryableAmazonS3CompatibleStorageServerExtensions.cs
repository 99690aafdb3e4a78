/*
 * Narrows a storage server query to rows whose UsedSpaceInBytes equals -1, returning a query still
 * open to further composition.
 */
using System.Linq;
using ManagementServer.Database.Model;
using System.Linq.Expressions;

namespace ManagementServer.Web.Extensions
{
	public static class QueryableAmazonS3CompatibleStorageServerExtensions
	{
		public static IQueryable<AmazonS3CompatibleStorageServer> WithoutCalculatedUsedSpace(this IQueryable<AmazonS3CompatibleStorageServer> storageServers)
		{
			return storageServers.Where(x => x.UsedSpaceInBytes == -1);
		}
	}
}
