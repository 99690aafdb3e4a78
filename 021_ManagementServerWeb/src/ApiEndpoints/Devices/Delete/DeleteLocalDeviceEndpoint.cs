/*
 * Handles an OData DELETE of one local device by key, in the same order as the other device
 * deletes. It loads the row with its agent and checks access to that agent. It refuses the request
 * while the management service reports the device in use. Otherwise it maps the row to the
 * business-layer model and asks the service to delete it. The device table is read here but never
 * written; after the service call, the cached set for local devices is invalidated, and the
 * returned status selects 204, 202 or an exception.
 */
using System.Linq;
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.ManagementServiceClient;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using System.Data.Entity;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Devices.Delete
{
    [ControllerName("Devices")]
    [ODataRoutePrefix("Devices")]
    public class DeleteLocalDeviceEndpoint : ODataEndpointBaseSync.WithRequest<long>.WithResponse<IActionResult>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
        private readonly IMapper mapper;
        private readonly IAgentDeviceRepository agentDeviceRepository;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteLocalDeviceEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IMapper mapper, IAgentDeviceRepository agentDeviceRepository)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
            this.mapper = mapper;
            this.agentDeviceRepository = agentDeviceRepository;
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
        [ODataRoute("({key})/Devices.LocalDevice")]
        [ActionName( "DeleteLocalDevice" )]
        [AuthorizeAnyRole("EditAgents", "AccessAllGroups")]
        [ProducesJson]
        [ProducesStatus202AcceptedResponse]
        [ProducesStatus204NoContentResponse]
        [ProducesStatus400BadRequestProblemDetailsResponse]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404DeviceNotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        [OpenApiOperation("DeleteLocalDevice")]
        [OpenApiTags("Devices")]
        public override IActionResult Handle([FromRoute] long key)
        {
            // The agent is loaded with the row because its AgentGuid addresses the service calls.
            // SingleOrDefault returns null for an unknown key and throws on more than one match.
            var agentLocalDevice = database.AgentLocalDevices.Include(x => x.Agent).SingleOrDefault(m => m.AgentLocalDeviceId == key);
            if ( agentLocalDevice == null )
            {
                // Thrown before any permission check, so an unknown key is reported the same way
                // for every caller.
                throw new AgentDeviceNotFoundException( "#Devices.LocalDevice", key );
            }

            // Are we permitted to access this agent
            httpEndpointPermissionsValidator.ValidateAgentPermission(agentLocalDevice.AgentId);

            var agentGuid = agentLocalDevice.Agent.AgentGuid;

            // Disposed on every path out of the block, whether it returns early or throws.
            using (var managementServiceClient = managementServiceClientProxyFactory.Create())
            {
                // If the service reports the device in use, the request ends with a validation
                // problem, and no delete or cache invalidation happens.
                var isInUse = managementServiceClient.IsDeviceInUse( agentGuid, true, agentLocalDevice.Name, DeviceTypes.Local );
                if (isInUse)
                {
                    return this.ValidationProblem(
                        Resources.Resources.TheDeviceCannotBeDeletedBecauseItsCurrentlyBeingUsedAsATargetDestinationForAJob);
                }

                var agentLocalDeviceBLL = mapper.Map<AgentLocalDevice, ManagementServer.Service.BLL.Models.Agent.Devices.AgentLocalDevice>(agentLocalDevice);
                // The delete goes to the agent identified by the GUID, carrying the mapped
                // business model rather than the database entity.
                var agentDevice = managementServiceClient.DeleteAgentDevice(agentGuid, agentLocalDeviceBLL);             

                // Know our cache is invalidated
                DatabaseConfiguration.Cache.InvalidateSets(new[] { nameof(AgentLocalDevice) });

                // Checked after the cache invalidation, so invalidation happens whatever the
                // outcome. Example outcomes: null or Success give 204, DeleteDevicePending gives
                // 202, and a status such as Failure throws with the type, id and status details.
                if (agentDevice != null && agentDevice.DeviceStatusType != DeviceStatusType.Success && agentDevice.DeviceStatusType != DeviceStatusType.DeleteDevicePending)
                {
                    throw new System.Exception($"Failed to delete device of type '{agentDevice.GetType()}' and id {agentDevice.AgentDeviceId}: {agentDevice.DeviceStatusType}: {agentDevice.DeviceStatus}");
                }

                if (agentDevice != null && agentDevice.DeviceStatusType == DeviceStatusType.DeleteDevicePending)
                {
                    return Accepted();
                }

            }

            // Only a missing result or a Success status reaches here.
            return NoContent();
        }
    }
}
