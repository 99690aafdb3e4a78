/*
 * Fills an S3-compatible storage server's UsedBytes by measuring its bucket. The work is skipped
 * when the source already carries a calculated value, when the context asks to skip storage server
 * usage, or when the OData query does not ask for it.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Common.AmazonS3;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Extensions;

namespace ManagementServer.Web.Mapping.Actions
{
    public class AmazonS3CompatibleStorageServerAfterMapAction : IMappingAction<Database.Model.AmazonS3CompatibleStorageServer, Common.Models.StorageServers.AmazonS3CompatibleStorageServer>
    {
        private readonly IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory;
        private readonly IAmazonS3UsedSpaceCalculator amazonS3UsedSpaceCalculator;

        public AmazonS3CompatibleStorageServerAfterMapAction(
            IAmazonS3ClientServiceFactory amazonS3ClientServiceFactory,
            IAmazonS3UsedSpaceCalculator amazonS3UsedSpaceCalculator)
        {
            this.amazonS3ClientServiceFactory = amazonS3ClientServiceFactory;
            this.amazonS3UsedSpaceCalculator = amazonS3UsedSpaceCalculator;
        }

        public void Process(Database.Model.AmazonS3CompatibleStorageServer source, Common.Models.StorageServers.AmazonS3CompatibleStorageServer destination, ResolutionContext context)
        {
            if (source.HasCalculatedUsedSpace || context.ShouldSkipQueryingStorageServersForUsedSpace())
            {
                return;
            }

            var odataQueryOptions = context.GetODataQueryOptions();
            // Unlike the cloud account action, there is no check on selected properties; the query
            // option alone decides.
            if (!odataQueryOptions.ShouldIncludeStorageServerUsedSpace())
            {
                return;
            }

            // The client is built from the source record itself.
            var amazonS3Client = this.amazonS3ClientServiceFactory.Create(source);
            // The bucket measurement blocks on Result and runs without a cancellation token; its
            // value overwrites any mapped UsedBytes.
            destination.UsedBytes = this.amazonS3UsedSpaceCalculator.CalculateBucketUsedSpaceInBytesAsync(amazonS3Client, source.AmazonS3CompatibleStorageServerId, default).Result;
        }
    }
}
