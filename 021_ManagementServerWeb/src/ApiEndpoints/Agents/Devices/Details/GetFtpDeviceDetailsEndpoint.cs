/*
 * Answers a GET for one FTP device of one agent. Handle first resolves the agent by key1 and
 * throws a not-found exception if it does not exist, then validates the caller's access to that
 * agent. It next loads the FTP device row matching both the agent id and key2, throwing a device
 * not-found exception otherwise, and maps it to the FtpDevice API model through the injected
 * AutoMapper instance.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.FTP;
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
    public class GetFtpDeviceDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<FtpDevice>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly IMapper mapper;

        public GetFtpDeviceDetailsEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.mapper = mapper;
        }

        /// <summary>
        /// The route reads key1 as the agent id and key2 as the FTP device id; holding any one of
        /// the three listed permissions passes the role check.
        /// </summary>
        [HttpGet]
        [ODataRoute("Agents({key1})/Devices/Devices.FtpDevice({key2})")]
        [ActionName("GetDevicesOfTypeFtpDeviceAndId")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [EnableSecureQuery]
        [OpenApiOperation("GetFtpDevice")]
        [OpenApiTags("Agents")]
        [OpenApiResponseExample(200, typeof(Examples.GetFtpDeviceDetailsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(FtpDevice))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override FtpDevice Handle(long key1, long key2)
        {
            // SingleOrDefault returns null for an unknown id, turned into the not-found exception
            // below.
            var agent = database.agents.SingleOrDefault(m => m.AgentId == key1);
            if (agent is null)
            {
                throw new AgentIdNotFoundException(key1);
            }

            // Ordered after the existence check and before the device query, so the device is only
            // read once access to its agent has been validated.
            httpEndpointPermissionsValidator.ValidateAgentPermission(agent.AgentId);

            // Matching on AgentId as well keeps a device id from another agent from being returned
            // under this agent's route.
            var agentFtpDevice = database.agent_ftp_devices.SingleOrDefault(x => x.AgentId == key1 && x.AgentFtpDeviceId == key2);
            if (agentFtpDevice is null)
            {
                // Produces the qualified name Devices.FtpDevice, the same text as the route's type
                // cast.
                throw new AgentDeviceNotFoundException(key1, "Devices." + nameof(FtpDevice), key2);
            }

            return mapper.Map<agent_ftp_devices, FtpDevice>(agentFtpDevice);
        }
    }
}
