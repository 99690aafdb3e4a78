/*
 * Exposes storage servers as an OData entity set whose abstract base type has two concrete
 * subtypes in the StorageServer namespace, so one set can hold either kind of server.
 */
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;
using ManagementServer.Web.Common.Models.StorageServers;

namespace ManagementServer.Web.ModelConfigurations
{
    public class StorageServerConfiguration : IModelConfiguration
    {
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            // The set is typed on the base, so queries on StorageServers return instances of both
            // subtypes.
            builder.EntitySet<StorageServer>("StorageServers");

            var storageServerComplexType = builder.EntityType<StorageServer>();
            storageServerComplexType.Namespace = "StorageServer";
            storageServerComplexType.Abstract();

            var amazonS3CompatibleStorageServerEntityType = builder.EntityType<AmazonS3CompatibleStorageServer>();
            amazonS3CompatibleStorageServerEntityType.Namespace = "StorageServer";
            amazonS3CompatibleStorageServerEntityType.DerivesFrom<StorageServer>();
            // TimeoutInTicks is left out of the S3-compatible type's OData schema.
            amazonS3CompatibleStorageServerEntityType.Ignore(x => x.TimeoutInTicks);

            var obnoLorStorageServerEntityType = builder.EntityType<ObnoLorStorageServer>();
            obnoLorStorageServerEntityType.Namespace = "StorageServer";
            obnoLorStorageServerEntityType.DerivesFrom<StorageServer>();
        }
    }
}
