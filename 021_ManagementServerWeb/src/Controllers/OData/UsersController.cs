/*
 * Serves read-only OData endpoints for users: a single user by key, the groups a user belongs to,
 * and the user's storage server groups. Each action is limited to callers holding ViewUsers or
 * EditUsers and is marked EnableSecureQuery. Get loads the user with its related collections and
 * role, attaches the storage server row, and maps the result to the shared User model using the
 * request's OData options. GetGroups projects the user's groups. GetStorageServerGroups hands the
 * key and query options to UserRepository.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.Models;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using ManagementServer.Web.Swagger;
using ManagementServer.Web.SwaggerExamples;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataAuthorize]
    [ODataRoutePrefix("Users")]
    public class UsersController : BaseODataController
    {
        /// <summary>
        /// Injected repository, used only by GetStorageServerGroups.
        /// </summary>
        private readonly UserRepository userRepository;
        public UsersController(IMapper mapper, IUserProvider userProvider, UserService userService, ManagementServerDatabase database, HttpEndpointPermissionsValidator httpEndpointPermissionsValidator, UserRepository userRepository)
            : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.userRepository = userRepository;
        }

        [ODataRoute("({key})")]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewUsers", "EditUsers")]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(GetUserResponseExample))]
        [ProducesStatus200OKResponse(typeof(Common.Models.User))]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus404NotFoundResponse("The user was not found.")]
        [OpenApiOperation("GetUser")]
        [OpenApiTags("Users")]
        public Common.Models.User Get([FromRoute] long key, ODataQueryOptions<Common.Models.User> queryOptions)
        {
            // The Includes load the storage servers, groups, role and storage server groups
            // together with the user so the mapping below can read them.
            var findUser = Database.users
                .Include(x => x.AmazonS3CompatibleStorageServers)
                .Include(x => x.groups)
                .Include(x => x.role)
                .Include(x => x.StorageServerGroups)
                .SingleOrDefault(user => user.UserId == key);

            // A missing user raises UserNotFoundException carrying the requested key instead of
            // returning a result.
            if (findUser == null)
                throw new UserNotFoundException(key);

            // SingleOrDefault expects at most one storage_servers row. With none, null is passed
            // to SetStorageServerGroup; with two or more it throws.
            var storageServer = Database.storage_servers.SingleOrDefault();
            findUser.SetStorageServerGroup(storageServer);

            // WithODataQueryOptions hands the request's OData options to the mapping of this
            // single user.
            return Mapper.Map<user, Common.Models.User>(findUser, opts => opts.WithODataQueryOptions(queryOptions));
        }


        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewUsers", "EditUsers")]
        [ODataRoute("({key})/Groups")]
        [OpenApiOperation("GetUserGroups")]
        [OpenApiTags("Users")]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<Common.Models.Group>>))]
        public ActionResult<IQueryable<Common.Models.Group>> GetGroups([FromRoute] long key)
        {
            // Unlike Get, a missing user here returns NotFound directly.
            var user = Database.users.Include(x => x.groups).SingleOrDefault(m => m.UserId == key);

            if (user == null)
                return NotFound();

            // The loaded groups are wrapped as IQueryable so ProjectTo can map them using the
            // configured profiles and return a queryable result.
            return Ok(user.groups.AsQueryable().ProjectTo<Common.Models.Group>(Mapper.ConfigurationProvider));
        }


        [ODataRoute("({key})/StorageServerGroups")]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewUsers", "EditUsers")]
        [OpenApiOperation("GetUserStorageServerGroups")]
        [OpenApiTags("Users")]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<ManagementServer.Service.BLL.Models.StorageServerGroup>>))]
        public IQueryable<ManagementServer.Service.BLL.Models.StorageServerGroup> GetStorageServerGroups([FromRoute] long key, ODataQueryOptions<ManagementServer.Service.BLL.Models.StorageServerGroup> options)
        {
            // The key and query options pass unchanged to the repository; no existence check is
            // made here.
            return userRepository.GetStorageServerGroups(key, options);
        }
    }
}
