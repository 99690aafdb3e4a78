/*
 * Contract for recalculating and reporting the used space of storage servers and cloud storage
 * accounts. It offers an asynchronous initialization and synchronous recalculation passes that
 * accept cancellation. It also has query helpers that map database entities to web models under
 * OData query options, optionally attaching used-space figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNet.OData.Query;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.StorageServers;
using AmazonS3CompatibleStorageServer = ManagementServer.Database.Model.AmazonS3CompatibleStorageServer;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
    public interface IRecalculateUsedSpaceService
    {
        Task InitializeAsync(CancellationToken cancellationToken);
        void RecalculateStorageServerAndCloudStorageAccountProperties(CancellationToken cancellationToken);
        void RecalculateCloudStorageAccountUsedSpace(CancellationToken cancellationToken);

        /// <summary>
        /// Each delegate receives the database and returns the rows to recalculate, so the caller
        /// chooses which S3-compatible accounts and which cloud_storage_account rows are processed.
        /// </summary>
        void RecalculateCloudStorageAccountUsedSpace(
            Func<ManagementServerDatabase, IQueryable<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount>> getAmazonS3CompatibleCloudStorageAccounts,
            Func<ManagementServerDatabase, IQueryable<cloud_storage_account>> getObnoLorCloudStorageAccounts,
            CancellationToken cancellationToken);

        /// <summary>
        /// T must derive from StorageServer; the OData options are typed to that same T, so the
        /// query applies to the mapped models.
        /// </summary>
        ICollection<T> GetStorageServersOptionallyWithUsedSpace<T>(IQueryable<AmazonS3CompatibleStorageServer> storageServers, IMapper mapper, ODataQueryOptions<T> queryOptions, CancellationToken cancellationToken = default)
            where T : StorageServer;

        IEnumerable<ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount> GetCloudStorageAccountsOptionallyWithUsedSpace(IEnumerable<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount> cloudStorageAccounts, IMapper mapper, ODataQueryOptions<ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount> queryOptions, CancellationToken cancellationToken = default);
        /// <summary>
        /// Merges two entity sources into one ICloudStorageAccount sequence, filtered by options
        /// typed for the CloudStorageAccount model.
        /// </summary>
        IEnumerable<ICloudStorageAccount> GetCloudStorageAccountsOptionallyWithUsedSpace(IEnumerable<cloud_storage_account> obnoLorCloudStorageAccounts, IEnumerable<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount> amazonS3CompatibleCloudStorageAccounts, IMapper mapper, ODataQueryOptions<CloudStorageAccount> queryOptions, CancellationToken cancellationToken = default);
    }
}
