using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Controllers.OData;
using ManagementServer.Web.Extensions;

using Microsoft.AspNet.OData.Builder;

using Microsoft.AspNetCore.Mvc;

namespace ManagementServer.Web.ModelConfigurations
{
    /// <summary> AgentsConfiguration is responsible for configuring the agents concepts in the domain. </summary>
    public class AgentsConfiguration : IModelConfiguration
    {
        /// <summary> Applies configuration settings to the specified OData model builder, API version, and route
        /// prefix. </summary>
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {

            // The Agent set name follows the controller name, as the other sets do.
            builder.EntitySet<Agent>(ControllerExtensions.ShortControllerName<AgentsController>());

            // Agent
            EntityTypeConfiguration<Agent> agentsEntityTypeConfiguration =
                builder.EntityType<Agent>();

            // ExtensionData is kept out of the EDM for Agent.
            agentsEntityTypeConfiguration.Ignore(x => x.ExtensionData);

            // These are bound functions on a single Agent entity. Each name becomes the function
            // segment in the URL, so a rename changes the public route. The return types declared
            // here shape the metadata that clients read.
            agentsEntityTypeConfiguration.Function(
                "BrowseCloudDeviceTemporaryFilesFolder"
            ).ReturnsCollection<Kendo.Mvc.UI.FileManagerEntry>();

            agentsEntityTypeConfiguration.Function(
                "BackupDestinations"
            ).ReturnsCollection<BackupDestination>();

            agentsEntityTypeConfiguration.Function(
                "BackupSources"
            ).ReturnsCollection<BackupSource>();
        }
    }
}
