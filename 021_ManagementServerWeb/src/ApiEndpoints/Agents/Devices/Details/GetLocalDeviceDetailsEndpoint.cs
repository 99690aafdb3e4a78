/*
 * Handles a GET for one local device of one agent. It checks that the agent exists, validates the
 * caller's permission on that agent, loads the device row scoped to the agent, and maps it to the
 * LocalDevice API model. Missing agents and missing devices are each reported by a dedicated
 * exception.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using System.Linq;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.Agents.Devices.Local;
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

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details
{
    [ControllerName("Agents")]
    public class GetLocalDeviceDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<LocalDevice>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly IMapper mapper;

        public GetLocalDeviceDetailsEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.mapper = mapper;
        }

        /// <summary>
        /// Callers holding any one of the three listed roles may call this endpoint. The 200
        /// example comes from GetLocalDeviceDetailsExampleResponse.
        /// </summary>
        [HttpGet]
        [ODataRoute("Agents({key1})/Devices/Devices.LocalDevice({key2})")]
        [ActionName("GetDevicesOfTypeLocalDeviceAndId")]
        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditAgents", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("GetLocalDevice")]
        [OpenApiTags("Agents")]
        [OpenApiResponseExample(200, typeof(Examples.GetLocalDeviceDetailsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(LocalDevice))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override LocalDevice Handle(long key1, long key2)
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

            // The filter needs both the agent id and the device id to match, so a device id that
            // belongs to another agent is reported as not found here.
            AgentLocalDevice deviceEntity = database.AgentLocalDevices.SingleOrDefault(x => x.AgentId == key1 && x.AgentLocalDeviceId == key2);
            if (deviceEntity == null)
            {
                // The exception carries the agent id, the OData type name and the device id.
                throw new AgentDeviceNotFoundException(key1, "Devices.LocalDevice", key2);
            }

            // The mapper's configuration decides how the database entity's columns become
            // LocalDevice properties.
            return mapper.Map<AgentLocalDevice, LocalDevice>(deviceEntity);
        }
    }
}
