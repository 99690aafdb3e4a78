/*
 * Exposes a read-only OData collection of storage server users, passing the request's query
 * options straight to the user repository and returning its queryable.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;
using System.Linq;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataAuthorize]
    [ODataRoutePrefix("StorageServerUsers")]
    public class StorageServerUsersController : BaseODataController
    {
        /// <summary>
        /// Its GetUsers takes only the query options, so this controller adds no filtering by
        /// caller.
        /// </summary>
        private readonly StorageServerUserRepository storageServerUserRepository;

        public StorageServerUsersController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            StorageServerUserRepository storageServerUserRepository) : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.storageServerUserRepository = storageServerUserRepository;
        }

        /// <summary>
        /// Open to either the view or the edit storage server role. Unlike the group list, no
        /// caller name is passed, so the result is not scoped per client here.
        /// </summary>
        [HttpGet]
        [ODataRoute]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewStorageServers", "EditStorageServers")]
        [OpenApiOperation("GetStorageServerUsers")]
        public IQueryable<StorageServerUser> Get(ODataQueryOptions<StorageServerUser> options)
        {
            return storageServerUserRepository.GetUsers(options);
        }
    }
}
