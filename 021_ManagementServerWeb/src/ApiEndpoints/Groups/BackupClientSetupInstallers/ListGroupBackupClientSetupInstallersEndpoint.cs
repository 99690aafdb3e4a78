/*
 * Handles a GET to Groups({key})/BackupClientSetupInstallers, which returns the installers linked
 * to a group as web models. Handle first confirms that the group exists (otherwise 404) and that
 * the current user may access it (otherwise 403). It then builds a query for the installers whose
 * Groups contain the key and projects each row to the web model through AutoMapper. The result is
 * returned as an unexecuted IQueryable inside Ok, so the database query runs only when the
 * response enumerates it.
 */
using System.Collections.Generic;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.BackupClientSetupInstallers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Linq;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.ApiEndpoints.Groups.BackupClientSetupInstallers.Examples;
using BackupClientSetupInstaller = ManagementServer.Web.Common.Models.BackupClientSetupInstallers.BackupClientSetupInstaller;


namespace ManagementServer.Web.ApiEndpoints.Groups.BackupClientSetupInstallers
{
    /// <summary>
    /// Returns the list of BackupClientSetupInstaller resources associated with a group.
    /// </summary>
    [ControllerName("Groups")]
    public class ListGroupBackupClientSetupInstallersEndpoint : ODataEndpointBaseSync.WithRequest<long>.WithResponse<ActionResult<IEnumerable<BackupClientSetupInstaller>>>
    {
        /// <summary>
        /// Source of the groups existence check and of the installer query.
        /// </summary>
        private readonly ManagementServerDatabase database;
        /// <summary>
        /// Answers whether the current user may access the requested group.
        /// </summary>
        private readonly UserService userService;
        /// <summary>
        /// Supplies the mapping configuration that ProjectTo turns into the query's select.
        /// </summary>
        private readonly IMapper mapper;

        public ListGroupBackupClientSetupInstallersEndpoint(ManagementServerDatabase database,
                                       UserService userService,
                                       IMapper mapper)
        {
            this.database = database;
            this.userService = userService;
            this.mapper = mapper;
        }

        /// <summary>
        /// Retrieves the list of backup client setup installers of a group.
        /// </summary>
        /// <param name="key">Group ID.</param>
        /// <response code="200">List of backup client setup installers.</response>
        /// <response code="401">Unauthorized.</response>
        /// <response code="403">User does not have the required permissions.</response>
        /// <response code="404">The group was not found.</response>
        /// <response code="500">Internal Server Error.</response>
        [HttpGet]
        [ODataRoute("Groups({key})/BackupClientSetupInstallers")]
        [ActionName("GetBackupClientSetupInstallers")]
        [AuthorizeAnyRole(nameof(ManagementServer.Common.PermissionConstants.ViewAgentsAndGroups))]
        [EnableSecureQuery]
        [OpenApiOperation("GetGroupBackupClientSetupInstallers")]
        [OpenApiTags("Groups")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(ListGroupBackupClientSetupInstallersResponseExample))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<BackupClientSetupInstaller>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus404NotFoundResponse("The group was not found.")]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IEnumerable<BackupClientSetupInstaller>> Handle([FromODataUri] long key)
        {
            // Uses Any so that only existence is checked and no group entity is loaded. A missing
            // group throws GroupIdNotFoundException, giving 404.
            if (!database.groups.Any(x => x.GroupId == key))
            {
                throw new GroupIdNotFoundException(key);
            }

            // Runs only for an existing group, so an unknown ID gives 404 rather than 403.
            if (!userService.IsGroupAccessible(key))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // Filters installers through the many-to-many relation, and ProjectTo translates the
            // configured mapping into the query so only the mapped columns are selected. A group
            // with no linked installers yields an empty list and still returns 200.
            var result = database.BackupClientSetupInstallers.Where(x => x.Groups.Any(y => y.GroupId == key)).ProjectTo<BackupClientSetupInstaller>(mapper.ConfigurationProvider);
            // The query has not run yet at this point. It executes when the response enumerates
            // it, after Handle has returned.
            return Ok(result);
        }
    }
}
