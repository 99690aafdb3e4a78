/*
 * Computes an S3-compatible cloud storage account's used space by measuring its folder on the
 * owning storage server. This happens only when the value was not already calculated, the context
 * does not ask to skip it, and the OData query asks for it. The usage then feeds the quota percent
 * and quota status.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Helpers;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Common.AmazonS3;
using ManagementServer.Web.Common.Models.CloudStorageAccounts;
using ManagementServer.Web.Extensions;
using System;
using System.Linq;

namespace ManagementServer.Web.Mapping.Actions
{
    public class AmazonS3CompatibleCloudStorageAccountAfterMapAction : IMappingAction<Database.Model.AmazonS3CompatibleCloudStorageAccount, Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount>
    {
        private readonly AmazonS3CompatibleStorageServerRepository respository;
        private readonly IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory;
        private readonly IAmazonS3UsedSpaceCalculator amazonS3UsedSpaceCalculator;

        public AmazonS3CompatibleCloudStorageAccountAfterMapAction(AmazonS3CompatibleStorageServerRepository respository,
            IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory,
            IAmazonS3UsedSpaceCalculator amazonS3UsedSpaceCalculator)
        {
            this.respository = respository;
            this.amazonS3ClientServiceFactory = amazonS3ClientServiceFactory;
            this.amazonS3UsedSpaceCalculator = amazonS3UsedSpaceCalculator;
        }

        public void Process(Database.Model.AmazonS3CompatibleCloudStorageAccount source, Common.Models.CloudStorageAccounts.AmazonS3CompatibleCloudStorageAccount destination, ResolutionContext context)
        {
            // Either an already calculated value or a context flag ends the work before any
            // network call.
            if (source.HasCalculatedUsedSpace || context.ShouldSkipQueryingCloudStorageAccountsForUsedSpace())
            {
                return;
            }

            var odataQueryOptions = context.GetODataQueryOptions();
            if (!odataQueryOptions.ShouldIncludeCloudStorageAccountUsedSpace())
            {
                return;
            }

            var selectedProperties = odataQueryOptions.GetSelectedProperties();
            // Used space is also needed only if some selection keyed by CloudStorageAccount or a
            // subtype names UsedBytes.
            if (!selectedProperties.Any(x => typeof(CloudStorageAccount).IsAssignableFrom(x.Key) && x.Value.Contains(nameof(destination.UsedBytes))))
            {
                return;
            }

            // StorageServerId must have a value here, since Nullable.Value throws otherwise; the
            // server record is loaded to build the S3 client.
            var storageServer = this.respository.Get(destination.StorageServerId.Value);
            var amazonS3Client = this.amazonS3ClientServiceFactory.Create(storageServer);
            // The calculation is waited on synchronously through Result because mapping actions
            // return void, and the default token means it cannot be cancelled.
            destination.UsedBytes = this.amazonS3UsedSpaceCalculator.CalculateFolderUsedSpaceInBytesAsync(amazonS3Client, source.AmazonS3CompatibleCloudStorageAccountId, source.Folder, default).Result;
            // Percent and status are both derived from the fresh UsedBytes and the account's
            // QuotaBytes.
            destination.QuotaPercent = CloudStorageAccountValueCalculator.CalculatePercentOfQuota((long?) destination.UsedBytes, destination.QuotaBytes);
            destination.QuotaStatus = CloudStorageAccountValueCalculator.GetQuotaStatus((long?)destination.UsedBytes, destination.QuotaBytes);
        }
    }
}
