/*
 * Serves the device list of one agent as an OData collection. The numeric route key is looked up
 * in the database to find the agent's GUID, the caller's access to that agent is validated, and a
 * management service proxy fetches the devices, which AutoMapper converts to web models. The
 * result is an in-memory array wrapped with AsQueryable, so OData query options run over the
 * already fetched list rather than in the database.
 */
using System.Linq;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Agents.Devices.List
{
	[ControllerName("Agents")]
	public class ListDevicesEndpoint : ODataEndpointBaseSync
		.WithRequest<long>
		.WithResponse<ActionResult<IQueryable<Device>>>
	{
		private readonly ManagementServerDatabase database;
		private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
		private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
		private readonly IMapper mapper;

		public ListDevicesEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IMapper mapper)
		{
			this.database = database;
			this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
			this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
			this.mapper = mapper;
		}

		[HttpGet]
		[ODataRoute("Agents({key})/Devices")]
		[ActionName("GetDevices")]
		[AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups, ManagementServer.Common.PermissionConstants.EditAgents, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
		[EnableSecureQuery]
		[OpenApiOperation("GetDevices")]
		[OpenApiTags(TagNames.Agents)]
		[OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListDevicesResponseExamples))]
		[ProducesStatus200OKResponse(typeof(IQueryable<Device>))]
		[ProducesStatus401UnathorizedResponse]
		[ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
		[ProducesStatus404AgentNotFoundResponse]
		[ProducesStatus500InternalServerErrorResponse]
		public override ActionResult<IQueryable<Device>> Handle([FromRoute] long key)
		{
			// SingleOrDefault returns null when no agent has this id and throws if more than one
			// row matches. The row is needed for its AgentGuid, which the service call uses
			// instead of the numeric key.
			var agent = database.agents.SingleOrDefault(m => m.AgentId == key);

			if (agent == null)
			{
				throw new AgentIdNotFoundException(key);
			}

			// Runs only after the agent is known to exist, so an unknown id fails with the
			// not-found exception before any permission check.
			httpEndpointPermissionsValidator.ValidateAgentPermission(key);

			// The proxy is disposed when Handle returns. By then the devices have already been
			// copied into a mapped array, so the returned queryable does not depend on the open
			// proxy.
			using var managementServiceClientProxy = managementServiceClientProxyFactory.Create();

			var agentDevices = managementServiceClientProxy.GetAgentDevices(agent.AgentGuid, true);
			var devices = mapper.Map<AgentDevice[], Web.Common.Models.Device[]>(agentDevices);

			return Ok(devices.AsQueryable());
		}
	}
}
