/*
 * Lists the restorable files and folders that an agent's backup client reports under a path within
 * a chosen restore medium. The agent row supplies the GUID for the service call, and permission to
 * the agent is validated first. The request's session name, path and secret key are passed
 * unchanged to the service, and the BackupSourceObject array it returns is mapped to web results.
 * A missing agent returns a plain 404.
 */
using System.Collections.Generic;
using System.Linq;
using Ardalis.ApiEndpoints;
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common;
using ManagementServer.Web.Common.Models.Jobs;
using ManagementServer.Web.ManagementServiceClient;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;

namespace ManagementServer.Web.ApiEndpoints.Agents.RestoreSources
{
	public class ListRestoreSourcesEndpoint : BaseEndpoint
		.WithRequest<RestoreSourceListRequest>
		.WithResponse<IList<RestoreSourceListResult>>
	{
		private readonly ManagementServerDatabase database;
		private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
		private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
		private readonly IMapper mapper;

		public ListRestoreSourcesEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IMapper mapper)
		{
			this.database = database;
			this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
			this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
			this.mapper = mapper;
		}

		[HttpGet("api/Agents({key})/RestoreSources")]
		[OpenApiOperation("GetRestoreSources")]
		[AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.CreateRestoreJobs, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
		[OpenApiTags(TagNames.Agents)]
		[OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListRestoreSourcesResponseExamples))]
		[ProducesStatus200OKResponse]
		[ProducesStatus400BadRequestValidationProblemDetailsResponse]
		[ProducesStatus401UnathorizedResponse]
		[ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
		[ProducesStatus404AgentNotFoundResponse]
		[ProducesStatus409BackupClientIsBusyResponse]
		[ProducesStatus500InternalServerErrorResponse]
		public override ActionResult<IList<RestoreSourceListResult>> Handle([FromRoute] RestoreSourceListRequest request)
		{
			// Null when the id is unknown. The row's AgentGuid, not the numeric id, identifies the
			// agent to the service.
			var serverBackupAgent = database.agents.SingleOrDefault(m => m.AgentId == request.AgentId);

			if (serverBackupAgent == null)
			{
				return NotFound();
			}

			// Called before the proxy is created, in the same order as in the restore media
			// endpoint.
			httpEndpointPermissionsValidator.ValidateAgentPermission(serverBackupAgent.AgentId);

			// Here the medium is identified by name and device location. Type is not set, unlike
			// the restore media listing, which sends a Type.
			var restoreMedia = new ManagementServer.Service.BLL.RestoreMedia { Media = request.Media, DeviceLocation = request.DeviceLocation };

			using var managementServiceClientProxy = managementServiceClientProxyFactory.Create();

			// The secret key is only passed as an argument to the service call. This endpoint does
			// not store it, and it is not part of the mapped result.
			return Ok(mapper.Map<BackupSourceObject[], IList<RestoreSourceListResult>>(managementServiceClientProxy.GetRestoreObjects(serverBackupAgent.AgentGuid, restoreMedia, request.SessionName, request.Path, request.SecretKey)));
		}
	}
}
