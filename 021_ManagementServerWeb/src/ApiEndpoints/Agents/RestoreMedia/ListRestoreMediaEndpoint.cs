/*
 * Returns the restore media that an agent's backup client reports for the media name and type in
 * the request. The agent row is loaded to get its GUID and access to the agent is validated. The
 * web-side media type is then mapped to the service enum, and the service's result array is mapped
 * to web results. Unlike the device endpoint, a missing agent yields a plain 404 result instead of
 * an exception.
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
using RestoreMediaType = ManagementServer.Service.BLL.RestoreMediaType;

namespace ManagementServer.Web.ApiEndpoints.Agents.RestoreMedia
{
	public class ListRestoreMediaEndpoint : BaseEndpoint
		.WithRequest<RestoreMediaListRequest>
		.WithResponse<IList<RestoreMediaListResult>>
	{
		private readonly ManagementServerDatabase database;
		private readonly HttpEndpointPermissionsValidator httpEndpointPermissionsValidator;
		private readonly ManagementServiceClientProxyFactory managementServiceClientProxyFactory;
		private readonly IMapper mapper;

		public ListRestoreMediaEndpoint(ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, ManagementServiceClientProxyFactory managementServiceClientProxyFactory, IMapper mapper)
		{
			this.database = database;
			this.httpEndpointPermissionsValidator = httpEndpointPermissionsValidator;
			this.managementServiceClientProxyFactory = managementServiceClientProxyFactory;
			this.mapper = mapper;
		}

		[HttpGet("api/Agents({key})/RestoreMedia")]
		[AuthorizeAnyRole(ManagementServer.Common.PermissionConstants.CreateRestoreJobs, ManagementServer.Common.PermissionConstants.AccessAllGroups)]
		[OpenApiOperation("GetRestoreMedia")]
		[OpenApiTags(TagNames.Agents)]
		[OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListRestoreMediaResponseExamples))]
		[ProducesStatus200OKResponse]
		[ProducesStatus400BadRequestValidationProblemDetailsResponse]
		[ProducesStatus401UnathorizedResponse]
		[ProducesStatus403UserIsForbiddenFromAccessingAgentResponse]
		[ProducesStatus404AgentNotFoundResponse]
		[ProducesStatus500InternalServerErrorResponse]
		public override ActionResult<IList<RestoreMediaListResult>> Handle([FromRoute] RestoreMediaListRequest request)
		{
			// Null when no agent matches. SingleOrDefault throws if several rows match.
			var serverBackupAgent = database.agents.SingleOrDefault(m => m.AgentId == request.AgentId);

			if (serverBackupAgent == null)
			{
				return NotFound();
			}

			// Uses the id of the loaded row, which equals request.AgentId, and runs before any
			// service connection is opened.
			httpEndpointPermissionsValidator.ValidateAgentPermission(serverBackupAgent.AgentId);

			// The two RestoreMediaType enums live in different namespaces, so the request value is
			// converted through AutoMapper. No field besides Media and Type is set here.
			var restoreMedia = new ManagementServer.Service.BLL.RestoreMedia { Media = request.Media, Type = mapper.Map<Web.Common.Models.Jobs.RestoreMediaType, RestoreMediaType>(request.Type) };

			// Created only after the existence and permission checks, and disposed when Handle
			// returns, after the mapping has run.
			using var managementServiceClientProxy = managementServiceClientProxyFactory.Create();

			return Ok(mapper.Map<ManagementServer.Service.BLL.RestoreMedia[], IList<RestoreMediaListResult>>(managementServiceClientProxy.GetRestoreMediaList(serverBackupAgent.AgentGuid, restoreMedia)));
		}
	}
}
