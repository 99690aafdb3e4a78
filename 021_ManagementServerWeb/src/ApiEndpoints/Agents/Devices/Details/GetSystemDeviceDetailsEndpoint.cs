/*
 * Handles a GET for one system device of one agent. It checks that the agent exists, validates the
 * caller's permission on that agent, loads the matching agent_system_devices row, and maps it to
 * the SystemDevice API model. Missing agents and missing devices each raise a dedicated exception.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using System.Linq;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Agents.Devices.FileSystem;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details
{
    [ControllerName("Agents")]
    public class GetSystemDeviceDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<SystemDevice>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly IMapper mapper;

        public GetSystemDeviceDetailsEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.mapper = mapper;
        }

        /// <summary>
        /// Callers holding any one of the three listed roles may call this endpoint. The 200
        /// example comes from GetSystemDeviceDetailsExamplResponse.
        /// </summary>
        [HttpGet]
        [ODataRoute("Agents({key1})/Devices/Devices.SystemDevice({key2})")]
        [ActionName("GetDevicesOfTypeSystemDeviceAndId")]
        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditAgents", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("GetSystemDevice")]
        [OpenApiTags("Agents")]
        [OpenApiResponseExample(200, typeof(Examples.GetSystemDeviceDetailsExamplResponse))]
        [ProducesStatus200OKResponse(typeof(SystemDevice))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override SystemDevice Handle(long key1, long key2)
        {
            // SingleOrDefault returns null for an unknown agent id, and it throws if the id
            // matches more than one row.
            var agent = database.agents.SingleOrDefault(m => m.AgentId == key1);
            if (agent == null)
            {
                throw new AgentIdNotFoundException(key1);
            }

            // Runs only after the agent lookup succeeds, so an unknown agent produces the
            // not-found exception and never reaches the permission check.
            httpEndpointPermissionsValidator.ValidateAgentPermission(key1);

            // The filter needs both the agent id and the device id to match, so a device id that
            // belongs to another agent is reported as not found here.
            agent_system_devices deviceEntity = database.agent_system_devices.SingleOrDefault(x => x.AgentId == key1 && x.AgentSystemDeviceId == key2);
            if (deviceEntity == null)
            {
                // The exception carries the agent id, the OData type name and the device id.
                throw new AgentDeviceNotFoundException(key1, "Devices.SystemDevice", key2);
            }

            return mapper.Map<agent_system_devices, SystemDevice>(deviceEntity);
        }
    }
}
