/*
 * Describes the device hierarchy to the OData model builder: one "Devices" entity set typed as an
 * abstract Device, with seven concrete subtypes that share the "Devices" schema namespace. The
 * apiVersion and routePrefix arguments are never read, so every API version gets the same device
 * model.
 */
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;

using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Common.Models.Agents.Devices.Cloud;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;

namespace ManagementServer.Web.ModelConfigurations
{
    public class DevicesConfiguration : IModelConfiguration
    {
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            builder.EntitySet<Device>("Devices");
            // The namespace becomes part of each qualified type name, such as Devices.FtpDevice in
            // type casts and @odata.type annotations, so changing it changes what clients must
            // send.
            builder.EntityType<Device>().Namespace = "Devices";

            // Because Device is abstract, no plain Device can be created, and payloads for the set
            // must name a concrete subtype.
            builder.EntityType<Device>().Abstract();

            builder.EntityType<AmazonS3Device>().Namespace = "Devices";
            // DerivesFrom places each subtype under Device in the model, which lets its instances
            // live in the Devices set. A new device kind needs both its namespace line and its
            // DerivesFrom line.
            builder.EntityType<AmazonS3Device>().DerivesFrom<Device>();
            builder.EntityType<AmazonS3CompatibleDevice>().Namespace = "Devices";
            builder.EntityType<AmazonS3CompatibleDevice>().DerivesFrom<Device>();
            builder.EntityType<CloudDevice>().Namespace = "Devices";
            builder.EntityType<CloudDevice>().DerivesFrom<Device>();
            builder.EntityType<FtpDevice>().Namespace = "Devices";
            builder.EntityType<FtpDevice>().DerivesFrom<Device>();
            builder.EntityType<NetworkDevice>().Namespace = "Devices";
            builder.EntityType<NetworkDevice>().DerivesFrom<Device>();
            builder.EntityType<SystemDevice>().Namespace = "Devices";
            builder.EntityType<SystemDevice>().DerivesFrom<Device>();
            builder.EntityType<LocalDevice>().Namespace = "Devices";
            builder.EntityType<LocalDevice>().DerivesFrom<Device>();
        }
    }
}
