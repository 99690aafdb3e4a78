/*
 * Handles an OData DELETE of one Amazon S3-compatible device by key. It loads the device row with
 * its agent, checks that the caller may access that agent, and asks the management service whether
 * the device is still in use. Only if it is not in use does it ask that service to delete the
 * device. The database is only read here; the delete goes through the service proxy, and the
 * cached set for this entity type is then invalidated. The status the service returns picks the
 * response: 204 for success or no device returned, 202 while the delete is pending, and an
 * exception for anything else.
 */
using System.Linq;
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using System.Data.Entity;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Devices.Delete
{
    [ControllerName("Devices")]
    [ODataRoutePrefix("Devices")]
    public class DeleteAmazonS3CompatibleDeviceEndpoint : ODataEndpointBaseSync.WithRequest<long>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        private readonly IMapper mapper;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteAmazonS3CompatibleDeviceEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.mapper = mapper;
        }

        /// <summary>
        /// Delete a device
        /// </summary>
        /// <remarks>
        /// <para>
        /// Delete a device by its primary key
        /// </para>
        /// </remarks>
        /// <param name="key">The device's primary key value i.e. '2'</param>
        [HttpDelete]
        [ODataRoute("({key})/Devices.AmazonS3CompatibleDevice")]
        [ActionName( "DeleteAmazonS3CompatibleDevice" )]
        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ProducesJson]
        [ProducesStatus202AcceptedResponse]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404DeviceNotFoundResponse]
        [ProducesStatus415UnsupportedMediaTypeResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("DeleteAmazonS3CompatibleDevice")]
        [OpenApiTags("Devices")]
        public override IActionResult Handle([FromRoute] long key)
        {
            // Include loads the owning agent with the row because its AgentGuid addresses every
            // service call below. SingleOrDefault gives null for an unknown key and throws if more
            // than one row matches.
            var agentAmazonS3CompatibleDevice = database.AgentAmazonS3CompatibleDevices.Include(x => x.Agent).SingleOrDefault(m => m.AgentAmazonS3CompatibleDeviceId == key);
            if ( agentAmazonS3CompatibleDevice == null )
            {
                // An unknown key ends the request here, before the permission check or any service
                // call.
                throw new AgentDeviceNotFoundException( "#Devices.AmazonS3CompatibleDevice", key );
            }

            // Are we permitted to access this agent
            httpEndpointPermissionsValidator.ValidateAgentPermission(agentAmazonS3CompatibleDevice.AgentId);

            var agentGuid = agentAmazonS3CompatibleDevice.Agent.AgentGuid;

            // The using block disposes the proxy on every exit, including the early validation
            // return and the thrown status exception.
            using (var managementServiceClient = managementServiceClientProxyFactory.Create())
            {
                // A device still in use is refused with a validation problem, so no delete is sent
                // and the cache is left as it was.
                var isInUse = managementServiceClient.IsDeviceInUse( agentGuid, true, agentAmazonS3CompatibleDevice.Name, DeviceTypes.AmazonS3Compatible );
                if (isInUse)
                {
                    return this.ValidationProblem(
                        Resources.Resources.TheDeviceCannotBeDeletedBecauseItsCurrentlyBeingUsedAsATargetDestinationForAJob);
                }

                // The service takes the business-layer model, so the database entity is mapped to
                // it first.
                var agentAmazonS3CompatibleDeviceBLL = mapper.Map<AgentAmazonS3CompatibleDevice, ManagementServer.Service.BLL.Models.Agent.Devices.AgentAmazonS3CompatibleDevice>(agentAmazonS3CompatibleDevice);
                var agentDevice = managementServiceClient.DeleteAgentDevice(agentGuid, agentAmazonS3CompatibleDeviceBLL);              

                // Know our cache is invalidated
                DatabaseConfiguration.Cache.InvalidateSets(new[] { nameof(AgentAmazonS3CompatibleDevice) });

                // This runs after the cache invalidation, so even a failed delete has already
                // cleared the cached set. For example, Success falls through to 204,
                // DeleteDevicePending leads to the 202 below, and any other status becomes this
                // exception with the device type, id, status type and status text.
                if (agentDevice != null && agentDevice.DeviceStatusType != DeviceStatusType.Success && agentDevice.DeviceStatusType != DeviceStatusType.DeleteDevicePending)
                {
                    throw new System.Exception( $"Failed to delete device of type '{agentDevice.GetType()}' and id {agentDevice.AgentDeviceId}: {agentDevice.DeviceStatusType}: {agentDevice.DeviceStatus}" );
                }

                if (agentDevice != null && agentDevice.DeviceStatusType == DeviceStatusType.DeleteDevicePending)
                {
                    return Accepted();
                }

            }

            // Reached when the service returned no device or reported Success.
            return NoContent();
        }
    }
}
