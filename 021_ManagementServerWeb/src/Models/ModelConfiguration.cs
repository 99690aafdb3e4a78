/*
 * Registers the management server's entity sets on the OData model builder passed to Apply. Most
 * set names come from a controller type through ControllerExtensions.ShortControllerName, so those
 * names follow whatever that method derives from the controller; the rest are fixed strings.
 * Group, Role and User also have ExtensionData ignored on their entity types. When the builder is
 * an ODataConventionModelBuilder, the Razor view models GroupViewModel and UserViewModel are kept
 * out of the model; with any other builder those two Ignore calls do nothing.
 */
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.Controllers.Api;
using ManagementServer.Web.Controllers.OData;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Razor.Models.Groups;
using ManagementServer.Web.Razor.Models.Users;
using ManagementServer.Service.BLL.Models;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.OData.Edm;

using Group = ManagementServer.Web.Common.Models.Group;

namespace ManagementServer.Web.Models
{
    /// <summary> ModelConfiguration is responsible for configuring the model (or domain) that is specific to the
    /// ManagementServices and not the BackupService. </summary>
    public class ModelConfiguration : IModelConfiguration
    {
        /// <summary>
        /// Applies configuration settings to the specified OData model
        /// builder, API version, and route prefix.
        /// </summary>
        /// <param name="builder">OData model builder to configure</param>
        /// <param name="apiVersion">API version information</param>
        /// <param name="routePrefix">Route prefix for the OData service</param>
        public void Apply(ODataModelBuilder builder, ApiVersion apiVersion, string routePrefix)
        {
            // The set name comes from AgentsAndGroupsController, not from the AgentGroup type
            // itself.
            builder.EntitySet<AgentGroup>(ControllerExtensions.ShortControllerName<AgentsAndGroupsController>());

            // Fixed set names such as this one are not tied to any controller type, so they stay
            // the same if controllers are renamed.
            builder.EntitySet<AgentNote>("AgentNotes");

            builder.EntitySet<ApplicationSetting>(
                ControllerExtensions.ShortControllerName<ApplicationSettingsController>());

            builder.EntitySet<Common.Models.BackupClientSetupInstallers
                .BackupClientSetupInstaller>("BackupClientSetupInstallers");

            builder.EntitySet<Culture>(ControllerExtensions.ShortControllerName<CulturesController>());

            builder.EntitySet<Device>("Devices");

            builder.EntitySet<Group>(ControllerExtensions.ShortControllerName<GroupsController>());

            // EntityType<Group>() returns the configuration that EntitySet above already added,
            // and ignoring ExtensionData keeps that property out of the Group type in the model;
            // Role and User get the same treatment below.
            builder.EntityType<Group>()
                .Ignore(x => x.ExtensionData);

            builder
                .EntitySet<Common.Models.SoftwarePublisherCertificates
                    .GroupSoftwarePublisherCertificate
                >("GroupSoftwarePublisherCertificates");

            builder.EntitySet<GroupNote>("GroupNotes");

            builder.EntitySet<JobHistory>(
                ControllerExtensions.ShortControllerName<JobHistoriesController>());

            builder.EntitySet<JobStatus>(
                ControllerExtensions.ShortControllerName<JobStatusesController>());

            builder.EntitySet<Notification>(
                ControllerExtensions.ShortControllerName<NotificationsController>());

            builder.EntitySet<NotificationIntervalType>(
                ControllerExtensions.ShortControllerName<NotificationIntervalTypesController>());

            // DayOfTheMonth and DayOfTheWeek need an entry in
            // EnableSecureQueryAttribute.PermissionMap, like every type exposed here, if an action
            // marked with that attribute selects them, because its lookup throws on a missing
            // type.
            builder.EntitySet<DayOfTheMonth>(
                ControllerExtensions.ShortControllerName<DaysOfTheMonthController>());

            builder.EntitySet<DayOfTheWeek>(
                ControllerExtensions.ShortControllerName<DaysOfTheWeekController>());

            builder.EntitySet<Trigger>(
                ControllerExtensions.ShortControllerName<TriggersController>());

            builder.EntitySet<Common.Models.EmailServerType>(
                ControllerExtensions.ShortControllerName<EmailServerTypesController>());

            builder.EntitySet<Invoice>("Invoices");

            // This is the same Role type that PermissionMap keys through its alias, and it is
            // guarded there by ViewRoles and EditRoles.
            builder.EntitySet<Common.Models.Roles.Role>(
                ControllerExtensions.ShortControllerName<RolesController>());

            builder.EntityType<Common.Models.Roles.Role>()
                .Ignore(x => x.ExtensionData);

            builder.EntitySet<CloudStorageAccountComputer>(
                "CloudStorageAccountComputers");

            builder.EntitySet<StorageServerGroup>(
                ControllerExtensions.ShortControllerName<StorageServerGroupsController>());

            builder.EntitySet<StorageServerUser>(
                ControllerExtensions.ShortControllerName<StorageServerUsersController>());

            builder.EntitySet<User>(
                ControllerExtensions.ShortControllerName<UsersController>());

            builder.EntityType<User>()
                .Ignore(x => x.ExtensionData);

            builder.EntitySet<UserPreference>(
                ControllerExtensions.ShortControllerName<UserPreferencesController>());

            (builder as ODataConventionModelBuilder)?.Ignore<GroupViewModel>();
            (builder as ODataConventionModelBuilder)?.Ignore<UserViewModel>();
        }
    }
}
