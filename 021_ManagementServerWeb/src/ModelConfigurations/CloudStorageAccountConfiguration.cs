using ManagementServer.Web.Common.Models.CloudStorageAccounts;

using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.ModelConfigurations
{
    /// <summary> CloudStorageAccountConfiguration is responsible for configuring the cloud storage account
    /// concepts in the domain. </summary>
    public class CloudStorageAccountConfiguration : IModelConfiguration
    {
        /// <summary> The namespace of the cloud storage account types. </summary>
        private const string Namespace = "CloudStorageAccount";

        /// <summary> Applies configuration settings to the specified OData model builder, API version, and route
        /// prefix. </summary>
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            //// Cloud Storage Account
            builder.EntitySet<ICloudStorageAccount>("CloudStorageAccounts");
            // Every cloud storage account type gets the same namespace, so their qualified names
            // all share the CloudStorageAccount prefix. A type left with its CLR namespace would
            // appear under a different qualified name.
            EntityTypeConfiguration<ICloudStorageAccount> iCloudStorageAccountConfiguration =
                builder.EntityType<ICloudStorageAccount>();

            // Settings for the builder which are required to make the types work together as
            // required and expected by hosting and client API's
            iCloudStorageAccountConfiguration.Namespace =
                $"{nameof(CloudStorageAccount)}";

            // CloudStorageAccount is declared abstract in the model, so it never appears as a
            // concrete entity in responses.
            EntityTypeConfiguration<CloudStorageAccount> cloudStorageAccountEntityTypeConfiguration =
                builder.EntityType<CloudStorageAccount>();
            cloudStorageAccountEntityTypeConfiguration.Namespace = $"{nameof(CloudStorageAccount)}";
            cloudStorageAccountEntityTypeConfiguration.Abstract();
            // The base is set to ICloudStorageAccount, which makes the type usable through the
            // CloudStorageAccounts set.
            cloudStorageAccountEntityTypeConfiguration.DerivesFrom<ICloudStorageAccount>();

            EntityTypeConfiguration<AmazonS3CompatibleCloudStorageAccount>
                amazonS3CompatibleCloudStorageAccountConfiguration =
                    builder.EntityType<AmazonS3CompatibleCloudStorageAccount>();

            amazonS3CompatibleCloudStorageAccountConfiguration.Namespace =
                $"{nameof(CloudStorageAccount)}";

            // The concrete types derive directly from ICloudStorageAccount in the model, not from
            // CloudStorageAccount.
            amazonS3CompatibleCloudStorageAccountConfiguration.DerivesFrom<ICloudStorageAccount>();

            EntityTypeConfiguration<ObnoLorCloudStorageAccount>
                obnoLorCloudStorageAccountConfiguration =
                    builder.EntityType<ObnoLorCloudStorageAccount>();

            obnoLorCloudStorageAccountConfiguration.Namespace =
                $"{nameof(CloudStorageAccount)}";

            // Each derived type needs both the shared namespace and this base declaration to
            // appear as a subtype in the CloudStorageAccounts set.
            obnoLorCloudStorageAccountConfiguration.DerivesFrom<ICloudStorageAccount>();
        }
    }
}
