/*
 * Handles a GET for one network device of one agent. It checks that the agent exists, validates
 * the caller's permission on that agent, loads the agent_network_devices row scoped to that agent,
 * and maps it to the NetworkDevice API model. The alias at the top pins NetworkDevice to the web
 * model type.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using System.Linq;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Agents.Devices.Network;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using NetworkDevice = ManagementServer.Web.Common.Models.Agents.Devices.Network.NetworkDevice;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details
{
    [ControllerName("Agents")]
    public class GetNetworkDeviceDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<NetworkDevice>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly IMapper mapper;

        public GetNetworkDeviceDetailsEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.mapper = mapper;
        }

        /// <summary>
        /// Callers holding any one of the three listed roles may call this endpoint. The 200
        /// example type is taken from the Create.Examples namespace, unlike the other details
        /// endpoints.
        /// </summary>
        [HttpGet]
        [ODataRoute("Agents({key1})/Devices/Devices.NetworkDevice({key2})")]
        [ActionName("GetDevicesOfTypeNetworkDeviceAndId")]
        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditAgents", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("GetNetworkDevice")]
        [OpenApiTags("Agents")]
        [OpenApiResponseExample(200, typeof(ManagementServer.Web.ApiEndpoints.Agents.Devices.Create.Examples.GetNetworkDeviceDetailsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(NetworkDevice))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override NetworkDevice Handle(long key1, long key2)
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


            Uri requestUrl = new Uri(Request.GetDisplayUrl());

            // Matching both the agent id and the network device id keeps one agent's devices from
            // being read through another agent's route.
            agent_network_devices deviceEntity = database.agent_network_devices.SingleOrDefault(x => x.AgentId == key1 && x.AgentNetworkDeviceId == key2);
            if (deviceEntity == null)
            {
                // The exception carries the agent id, the OData type name and the device id.
                throw new AgentDeviceNotFoundException(key1, "Devices.NetworkDevice", key2);
            }

            // The mapper's configuration decides how agent_network_devices columns become
            // NetworkDevice properties.
            return mapper.Map<agent_network_devices, NetworkDevice>(deviceEntity);
        }
    }
}
