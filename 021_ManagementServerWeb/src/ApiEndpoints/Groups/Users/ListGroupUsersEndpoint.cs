/*
 * Lists the users who belong to a group for GET Groups(key)/Users. The code first confirms that
 * the group exists and then that the caller may access it. It returns a deferred query that
 * filters users by membership and projects them onto the API user model through AutoMapper.
 * Nothing is read from the user table until the result is enumerated.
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
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Groups.Users
{
    [ControllerName("Groups")]
    public class ListGroupUsersEndpoint : ODataEndpointBaseSync.WithRequest<long>.WithResponse<ActionResult<IEnumerable<User>>>
    {
        private readonly ManagementServerDatabase database;
        private readonly UserService userService;
        private readonly IMapper mapper;

        public ListGroupUsersEndpoint(ManagementServerDatabase database, UserService userService, IMapper mapper)
        {
            this.database = database;
            this.userService = userService;
            this.mapper = mapper;
        }

        [HttpGet]
        [ODataRoute("Groups({key})/Users")]
        [ActionName("GetUsers")]
        [AuthorizeAnyRole("EditGroups")]
        [EnableSecureQuery()]
        [OpenApiOperation("GetGroupUsers")]
        [OpenApiTags("Groups")]
        [OpenApiResponseExample(200, typeof(Examples.ListGroupUsersResponseExample))]
        [ProducesStatus200OKResponse(typeof(Microsoft.AspNet.OData.ODataValue<IEnumerable<User>>))]
        [ProducesStatus401UnathorizedResponse()]
        [ProducesStatus404NotFoundResponse("The group was not found.")]
        [ProducesStatus403UserForbiddenResponse()]
        [ProducesStatus500InternalServerErrorResponse()]
        public override ActionResult<IEnumerable<User>> Handle([FromODataUri] long key)
        {
            // An existence check with Any avoids loading the group entity, since only its id is
            // needed. An unknown id fails here before the access check.
            if (!database.groups.Any(x => x.GroupId == key))
            {
                throw new GroupIdNotFoundException(key);
            }

            // A caller without access to this group gets a bare 403 status rather than a
            // problem-details body with a message.
            if (!userService.IsGroupAccessible(key))
            {
                throw new StatusCodeException(StatusCodes.Status403Forbidden);
            }

            // Filtering on membership in the query lets the database select the users. For group
            // 4, only users whose groups include id 4 are returned, and an empty group yields an
            // empty list.
            var users = database.users.Include(x => x.groups)
                                      .Where(x => x.groups.Any(y => y.GroupId == key))
                                      .ProjectTo<User>(mapper.ConfigurationProvider);

            return Ok(users);
        }
    }
}
