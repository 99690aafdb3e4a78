/*
 * Answers a GET for one Amazon S3 compatible device of one agent, addressed through the Agents
 * entity set with a type cast on its Devices collection. Handle first loads the agent by key1 and
 * throws if it is missing, then passes the agent id to the permissions validator, and only after
 * that looks up the device by both agent id and device id. The device row is loaded together with
 * its cloud storage account and turned into the API model by the injected AutoMapper instance.
 */
using AutoMapper;
using ManagementServer.Common;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3;
using ManagementServer.Web.Common.Models.Agents.Devices.AmazonS3Compatible;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.Details
{
    [ControllerName("Agents")]
    public class GetAmazonS3CompatibleDeviceDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, long>.WithResponse<AmazonS3CompatibleDevice>
    {
        private readonly ManagementServerDatabase database;
        private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
        private readonly IMapper mapper;

        public GetAmazonS3CompatibleDeviceDetailsEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, IMapper mapper)
        {
            this.database = database;
            this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
            this.mapper = mapper;
        }

        /// <summary>
        /// key1 is the agent id and key2 the device id from the route; a caller needs any one of
        /// the three listed permissions, not all of them.
        /// </summary>
        [HttpGet]
        [ODataRoute("Agents({key1})/Devices/Devices.AmazonS3CompatibleDevice({key2})")]
        [ActionName("GetDevicesOfTypeAmazonS3CompatibleDeviceAndId")]
        [AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
        [EnableSecureQuery]
        [OpenApiOperation("GetAmazonS3CompatibleDevice")]
        [OpenApiTags("Agents")]
        [OpenApiResponseExample(200, typeof(Examples.GetAmazonS3CompatibleDeviceDetailsExampleResponse))]
        [ProducesStatus200OKResponse(typeof(AmazonS3CompatibleDevice))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override AmazonS3CompatibleDevice Handle(long key1, long key2)
        {
            var agent = database.agents.SingleOrDefault(m => m.AgentId == key1);
            if (agent is null)
            {
                throw new AgentIdNotFoundException(key1);
            }

            // Runs only after the agent is found, so an unknown agent id yields the not-found
            // error first, and before the device query, so the device lookup waits on this check.
            httpEndpointPermissionsValidator.ValidateAgentPermission(agent.AgentId);

            // Filtering on both ids means a device id that exists under another agent is reported
            // as not found here; Include loads the linked account in the same query so it is
            // already on the row given to the mapper.
            var agentAmazonS3CompatibleDevice = database.AgentAmazonS3CompatibleDevices.Include(x => x.AmazonS3CompatibleCloudStorageAccount).SingleOrDefault(x => x.AgentId == key1 && x.AgentAmazonS3CompatibleDeviceId == key2);
            if (agentAmazonS3CompatibleDevice is null)
            {
                // The type name in the error matches the Devices.AmazonS3CompatibleDevice type
                // cast segment of the route.
                throw new AgentDeviceNotFoundException(key1, "Devices." + nameof(AmazonS3CompatibleDevice), key2);
            }

            return mapper.Map<AgentAmazonS3CompatibleDevice, AmazonS3CompatibleDevice>(agentAmazonS3CompatibleDevice);
        }
    }
}
