/*
 * Answers a GET for one Amazon S3 device of one agent, in the same order of steps as the other
 * detail endpoints here. The agent is loaded by key1 or an exception is thrown, the caller's
 * access to that agent is validated, then the device is loaded by agent id and device id or an
 * exception is thrown, and the row is mapped to the API model with AutoMapper. Unlike the S3
 * compatible endpoint, this one loads no related rows.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details
{
    [ControllerName("Agents")]
    public class GetAmazonS3DeviceDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<AmazonS3Device>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly IMapper mapper;

        public GetAmazonS3DeviceDetailsEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.mapper = mapper;
        }

        [HttpGet]
        [ODataRoute("Agents({key1})/Devices/Devices.AmazonS3Device({key2})")]
        [ActionName("GetDevicesOfTypeAmazonS3DeviceAndId")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [EnableSecureQuery]
        [OpenApiOperation("GetAmazonS3Device")]
        [OpenApiTags("Agents")]
        [OpenApiResponseExample(200, typeof(Examples.GetAmazonS3DeviceDetailsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(AmazonS3Device))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override AmazonS3Device Handle(long key1, long key2)
        {
            // SingleOrDefault gives null for an unknown agent id, which becomes the not-found
            // exception below; it would throw instead if two agent rows shared the id.
            var agent = database.agents.SingleOrDefault(m => m.AgentId == key1);
            if (agent is null)
            {
                throw new AgentIdNotFoundException(key1);
            }

            // Placed before the device query, so nothing about the device is read until this check
            // has returned.
            httpEndpointPermissionsValidator.ValidateAgentPermission(agent.AgentId);

            // A device id that belongs to a different agent does not match, so one agent's route
            // cannot reach another agent's device.
            var agentAmazonS3Device = database.agent_amazons3_devices.SingleOrDefault(x => x.AgentId == key1 && x.AgentAmazonS3DeviceId == key2);
            if (agentAmazonS3Device is null)
            {
                // The type name in the error, Devices.AmazonS3Device, is the same qualified name
                // used as the type cast segment of the route.
                throw new AgentDeviceNotFoundException(key1, "Devices." + nameof(AmazonS3Device), key2);
            }

            return mapper.Map<agent_amazons3_devices, AmazonS3Device>(agentAmazonS3Device);
        }
    }
}
