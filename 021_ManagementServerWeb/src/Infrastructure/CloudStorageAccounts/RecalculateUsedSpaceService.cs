/*
 * Computes used-space figures for S3-compatible storage servers and their cloud storage accounts,
 * stores them, and maps the stored records to web models. Each recalculation opens its own DI
 * scope to get a ManagementServerDatabase and loads the rows into a list. For each row it asks the
 * S3 calculator, through a client built from the server record, or for ObnoLor accounts reads the
 * user from the backup server, and saves after every row that got a figure. The server pass ends
 * by running the account pass. The Get methods only map figures already stored and make no storage
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Web.Common.AmazonS3;
using ManagementServer.Web.Common.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Common.Models.StorageServers;
using Microsoft.AspNet.OData.Query;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using AmazonS3CompatibleStorageServer = ManagementServer.Database.Model.AmazonS3CompatibleStorageServer;

namespace ManagementServer.Web.Infrastructure.CloudStorageAccounts
{
    /// <summary>
    /// Calculates and stores the used space of the Amazon S3 compatible storage servers (their buckets) and of the
    /// cloud storage accounts (their folders in the bucket, or their disk usage on an ObnoLor storage server), and
    /// hands the stored figures out with the mapped storage servers and accounts.
    /// </summary>
    public class RecalculateUsedSpaceService : IRecalculateUsedSpaceService
    {
        /// <summary>
        /// Every method creates and disposes a scope from this, so the database context lives only
        /// for that call.
        /// </summary>
        private readonly IServiceScopeFactory serviceScopeFactory;
        private readonly IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory;
        private readonly IAmazonS3UsedSpaceCalculator amazonS3UsedSpaceCalculator;
        private readonly IBackupServerClientFactory backupServerClientFactory;
        private readonly ILogger<RecalculateUsedSpaceService> logger;

        public RecalculateUsedSpaceService(IServiceScopeFactory serviceScopeFactory, IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory,
            IAmazonS3UsedSpaceCalculator amazonS3UsedSpaceCalculator, IBackupServerClientFactory backupServerClientFactory, ILogger<RecalculateUsedSpaceService> logger)
        {
            this.serviceScopeFactory = serviceScopeFactory;
            this.amazonS3ClientServiceFactory = amazonS3ClientServiceFactory;
            this.amazonS3UsedSpaceCalculator = amazonS3UsedSpaceCalculator;
            this.backupServerClientFactory = backupServerClientFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Calculations that had started but not completed when the program last stopped are marked restarted.
        /// </summary>
        public Task InitializeAsync(CancellationToken cancellationToken)
        {
            using (var scope = serviceScopeFactory.CreateScope())
            {
                var database = scope.ServiceProvider.GetRequiredService<ManagementServerDatabase>();
                var now = DateTime.UtcNow;
                // A row counts as unfinished when it has a start and either no completion or a
                // completion earlier than that start. For example, started 10:05 with last
                // completion 09:00 qualifies, while started 09:00 and completed 09:01 does not.
                foreach (var storageServer in database.amazon_s3_compatible_storage_servers.Where(x => x.UsedSpaceInBytesLastCalculationStarted != null
                    && (x.UsedSpaceInBytesLastCalculationCompleted == null || x.UsedSpaceInBytesLastCalculationCompleted < x.UsedSpaceInBytesLastCalculationStarted)).ToList())
                {
                    // Servers and accounts are all stamped with the one timestamp taken before the
                    // loops.
                    storageServer.UsedSpaceInBytesCalculationRestarted = now;
                }

                foreach (var account in database.AmazonS3CompatibleCloudStorageAccounts.Where(x => x.UsedSpaceInBytesLastCalculationStarted != null
                    && (x.UsedSpaceInBytesLastCalculationCompleted == null || x.UsedSpaceInBytesLastCalculationCompleted < x.UsedSpaceInBytesLastCalculationStarted)).ToList())
                {
                    account.UsedSpaceInBytesCalculationRestarted = now;
                }

                // One SaveChanges writes the stamps of both tables together.
                database.SaveChanges();
            }

            // All work has finished synchronously before the already-completed task is returned.
            return Task.CompletedTask;
        }

        public void RecalculateStorageServerAndCloudStorageAccountProperties(CancellationToken cancellationToken)
        {
            using (var scope = serviceScopeFactory.CreateScope())
            {
                var database = scope.ServiceProvider.GetRequiredService<ManagementServerDatabase>();
                // ToList loads every server first, so the loop walks an in-memory list while it
                // calls SaveChanges per row.
                foreach (var storageServer in database.amazon_s3_compatible_storage_servers.ToList())
                {
                    // Cancellation is checked only between servers, and servers already saved keep
                    // their new figures when it throws.
                    cancellationToken.ThrowIfCancellationRequested();
                    // Start and completion are stored together with the figure (the table allows
                    // both or neither, the start not after the completion); a calculation that
                    // fails leaves the last figure as it was.
                    var started = DateTime.UtcNow;
                    var amazonS3ClientService = amazonS3ClientServiceFactory.Create(storageServer);
                    // The async calculator is waited on synchronously because this method is void.
                    // A null result is taken as no figure, so the row stays as it was.
                    var usedSpaceInBytes = amazonS3UsedSpaceCalculator.CalculateBucketUsedSpaceInBytesAsync(amazonS3ClientService, storageServer.AmazonS3CompatibleStorageServerId, cancellationToken).GetAwaiter().GetResult();
                    if (usedSpaceInBytes != null)
                    {
                        storageServer.UsedSpaceInBytes = usedSpaceInBytes;
                        storageServer.UsedSpaceInBytesLastCalculationStarted = started;
                        storageServer.UsedSpaceInBytesLastCalculationCompleted = DateTime.UtcNow;
                        // Saving per server means a later exception or cancellation leaves the
                        // figures already written in place.
                        database.SaveChanges();
                    }
                }
            }

            // Accounts are recalculated in a new scope after all servers are done.
            RecalculateCloudStorageAccountUsedSpace(cancellationToken);
        }

        public void RecalculateCloudStorageAccountUsedSpace(CancellationToken cancellationToken)
        {
            // Recalculates every account of both kinds. The Include calls load each account's
            // server in the same query; the loops below need it to build the S3 client and to
            // reach the backup server.
            RecalculateCloudStorageAccountUsedSpace(
                database => database.AmazonS3CompatibleCloudStorageAccounts.Include(x => x.AmazonS3CompatibleStorageServer),
                database => database.cloud_storage_accounts.Include(x => x.StorageServer),
                cancellationToken);
        }

        /// <summary>
        /// Callers supply the queries and so choose which accounts are recalculated. The queries
        /// must load the server navigation property, because both loops dereference it.
        /// </summary>
        public void RecalculateCloudStorageAccountUsedSpace(
            Func<ManagementServerDatabase, IQueryable<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount>> getAmazonS3CompatibleCloudStorageAccounts,
            Func<ManagementServerDatabase, IQueryable<cloud_storage_account>> getObnoLorCloudStorageAccounts,
            CancellationToken cancellationToken)
        {
            using (var scope = serviceScopeFactory.CreateScope())
            {
                var database = scope.ServiceProvider.GetRequiredService<ManagementServerDatabase>();
                foreach (var account in getAmazonS3CompatibleCloudStorageAccounts(database).ToList())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // As for the storage servers: start, completion and figure stored together.
                    var started = DateTime.UtcNow;
                    // A separate S3 client is built for each account from that account's own
                    // server.
                    var amazonS3ClientService = amazonS3ClientServiceFactory.Create(account.AmazonS3CompatibleStorageServer);
                    var usedSpaceInBytes = amazonS3UsedSpaceCalculator.CalculateFolderUsedSpaceInBytesAsync(amazonS3ClientService, account.AmazonS3CompatibleCloudStorageAccountId, account.Folder, cancellationToken).GetAwaiter().GetResult();
                    if (usedSpaceInBytes != null)
                    {
                        account.UsedSpaceInBytes = usedSpaceInBytes;
                        account.UsedSpaceInBytesLastCalculationStarted = started;
                        account.UsedSpaceInBytesLastCalculationCompleted = DateTime.UtcNow;
                        database.SaveChanges();
                    }
                }

                // ObnoLor accounts get only the figure, with no start or completion stamps.
                foreach (var account in getObnoLorCloudStorageAccounts(database).ToList())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // Unlike the S3 loop, a failure for one account is caught here, so the loop
                    // moves on to the next account.
                    try
                    {
                        var backupServerClient = backupServerClientFactory.Create(account.StorageServer.Url, account.StorageServer.ApiKey);
                        var user = backupServerClient.GetUser(account.Username);
                        // When no user is returned, the stored figure stays unchanged.
                        if (user != null)
                        {
                            account.UsedSpaceInBytes = user.UsedDiskBytes;
                            database.SaveChanges();
                        }
                    }
                    catch (Exception exception) when (!(exception is OperationCanceledException))
                    {
                        // The filter lets OperationCanceledException through, so cancellation
                        // still ends the pass while every other error is only logged.
                        logger.LogWarning(exception, "The used space of cloud storage account {Id} could not be read from its storage server.", account.CloudStorageAccountId);
                    }
                }
            }
        }

        /// <summary>
        /// The storage servers mapped to the model type, with the used space last calculated.
        /// </summary>
        public ICollection<T> GetStorageServersOptionallyWithUsedSpace<T>(IQueryable<AmazonS3CompatibleStorageServer> storageServers, IMapper mapper, ODataQueryOptions<T> queryOptions, CancellationToken cancellationToken = default)
            where T : StorageServer
        {
            // ToList runs the query before mapping, so AutoMapper works on in-memory entities and
            // the used-space members carry the last saved figures.
            return storageServers.ToList().Select(x => mapper.Map<T>(x)).ToList();
        }

        public IEnumerable<ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount> GetCloudStorageAccountsOptionallyWithUsedSpace(IEnumerable<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount> cloudStorageAccounts, IMapper mapper, ODataQueryOptions<ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount> queryOptions, CancellationToken cancellationToken = default)
        {
            return cloudStorageAccounts.Select(x => mapper.Map<ManagementServer.Web.Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount>(x)).ToList();
        }

        public IEnumerable<ICloudStorageAccount> GetCloudStorageAccountsOptionallyWithUsedSpace(IEnumerable<cloud_storage_account> obnoLorCloudStorageAccounts, IEnumerable<ManagementServer.Database.Model.AmazonS3CompatibleCloudStorageAccount> amazonS3CompatibleCloudStorageAccounts, IMapper mapper, ODataQueryOptions<CloudStorageAccount> queryOptions, CancellationToken cancellationToken = default)
        {
            // ObnoLor accounts come first, then the S3-compatible ones, all as
            // ICloudStorageAccount in one list. The S3 accounts go through the overload above with
            // null query options.
            return obnoLorCloudStorageAccounts.Select(x => (ICloudStorageAccount)mapper.Map<ObnoLorCloudStorageAccount>(x))
                .Concat(GetCloudStorageAccountsOptionallyWithUsedSpace(amazonS3CompatibleCloudStorageAccounts, mapper, null, cancellationToken))
                .ToList();
        }
    }
}
