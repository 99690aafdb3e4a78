/*
 * Returns one group, with its users, notes and client setup installers loaded, to a caller who
 * holds one of the listed roles. The handler runs two checks in a fixed order. If no group has the
 * key, it throws the not-found exception. If the group exists but the current user cannot access
 * it, it throws a 403. Only after both checks pass does AutoMapper convert the entity to the API
 * model, and the OData query options from the request go into that mapping.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Data.Entity;
using ManagementServer.Web.Common.Models.Groups;
using NSwag.Annotations;
using ManagementServer.Web.Swagger;

using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Details
{
    [ControllerName("Groups")]
    public class GetGroupDetailsEndpoint : ODataEndpointBaseSync.WithRequest<long, ODataQueryOptions<Common.Models.Group>>.WithResponse<Common.Models.Group>
    {
        /// <summary>
        /// The database context is queried directly; the three dependencies arrive through
        /// constructor injection.
        /// </summary>
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly UserService userService;

        public GetGroupDetailsEndpoint(ManagementServerDatabase database, IMapper mapper, UserService userService)
        {
            this.database = database;
            this.mapper = mapper;
            this.userService = userService;
        }

        /// <summary>
        /// The route is bound to the OData path Groups({key}), and the access roles are enforced by
        /// attribute before Handle runs.
        /// </summary>
        [HttpGet]
        [ODataRoute("Groups({key})")]
        [ActionName("Get")]
        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditGroups", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("GetGroupDetails")]
        [OpenApiTags("Groups")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(Examples.GetGroupDetailsEndpointResponseExample))]
        [ProducesStatus200OKResponse(typeof(Common.Models.Group))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override Common.Models.Group Handle([FromODataUri] long key, ODataQueryOptions<Common.Models.Group> queryOptions)
        {
            // The related collections are eagerly loaded so the mapper can fill nested members
            // from the loaded graph. SingleOrDefault returns null when no row matches, and the
            // null-coalescing throw turns that into the not-found exception; if two rows shared a
            // GroupId it would throw instead.
            var group = database.groups
                .Include(x => x.users)
                .Include(x => x.group_notes)
                .Include(x => x.BackupClientSetupInstallers)
                .SingleOrDefault(x => x.GroupId == key) ?? throw new GroupIdNotFoundException(key);

            // This runs after the existence check, so an unknown key reports not-found even to a
            // user with no access to any group.
            if (!userService.IsGroupAccessible(key))
                throw new StatusCodeException(StatusCodes.Status403Forbidden);

            return mapper.Map<Common.Models.Group>(group, opts =>
            {
                // The request's query options go to the mapping operation so that it can take them
                // into account when producing the result.
                opts.WithODataQueryOptions(queryOptions);
            });
        }
    }
}
