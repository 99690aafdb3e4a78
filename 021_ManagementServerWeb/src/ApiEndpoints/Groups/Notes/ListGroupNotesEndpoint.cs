/*
 * Lists all notes of one group. The handler checks that the group exists, then that the caller can
 * access it, and then returns a query over that group's note rows projected straight to the API
 * model. The query is built but not run here; it executes when the framework enumerates the
 * result, so any OData query handling on the action can still shape it before rows are read.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Exceptions;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Exceptions;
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
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Notes
{
    [ControllerName("Groups")]
    public class ListGroupNotesEndpoint : ODataEndpointBaseSync.WithRequest<long>.WithResponse<ActionResult<IEnumerable<GroupNote>>>
    {
        private readonly ManagementServerDatabase database;
        private readonly UserService userService;
        private readonly IMapper mapper;

        public ListGroupNotesEndpoint(
            ManagementServerDatabase database,
            UserService userService,
            IMapper mapper
            )
        {
            this.database = database;
            this.userService = userService;
            this.mapper = mapper;
        }

        [HttpGet]
        [ODataRoute("Groups({key})/Notes")]
        [ActionName("GetNotes")]
        [AuthorizeAnyRole("ViewAgentsAndGroups", "EditGroups", "AccessAllGroups")]
        [EnableSecureQuery]
        [OpenApiOperation("GetGroupNotes")]
        [OpenApiTags("Groups")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(Examples.ListGroupNotesResponseExample))]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<GroupNote>>))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus404NotFoundResponse("The group was not found.")]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override ActionResult<IEnumerable<GroupNote>> Handle([FromODataUri] long key)
        {
            // Checking existence first turns an unknown group into the not-found exception instead
            // of an empty list. Without it, a missing group and a group with no notes would look
            // the same.
            if (!database.groups.Any(x => x.GroupId == key))
                throw new GroupIdNotFoundException(key);

            // This runs after the existence check, so a forbidden user learns only that the group
            // exists, not what its notes say.
            if (!userService.IsGroupAccessible(key))
                throw new StatusCodeException(StatusCodes.Status403Forbidden);

            // ProjectTo turns the AutoMapper configuration into a LINQ projection, so only the
            // mapped columns are selected. The filter ensures that only rows with this GroupId
            // appear; a group with no notes yields an empty collection.
            var result = database.group_notes
                .Where(x => x.GroupId == key)
                .ProjectTo<GroupNote>(mapper.ConfigurationProvider);

            return Ok(result);
        }
    }
}
