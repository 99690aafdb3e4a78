/*
 * Lists the S3-compatible storage servers assigned to a user for GET
 * Users(key)/AmazonS3CompatibleStorageServers. The target user's assignments are loaded first.
 * Unless the caller's role grants access to all storage servers, the list is cut down to servers
 * also assigned to the caller. The remaining entities are mapped in memory to the API model and
 * passed through the storage-server post-map step before being returned.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.ApiEndpoints.StorageServers.List;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models.StorageServers;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.Exceptions;
using ManagementServer.Web.Mapping.Actions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AmazonS3CompatibleStorageServer = ManagementServer.Web.Common.Models.StorageServers.AmazonS3CompatibleStorageServer;

namespace ManagementServer.Web.ApiEndpoints.Users.AmazonS3CompatibleStorageServers
{
    [ControllerName("Users")]
    public class ListUserAmazonS3CompatibleStorageServersApiEndpoint : ODataEndpointBaseSync.WithRequest<long>.WithResponse<ActionResult<IEnumerable<AmazonS3CompatibleStorageServer>>>
    {
        private readonly ManagementServerDatabase database;
        private readonly IMapper mapper;
        private readonly IUserProvider userProvider;
        private readonly IStorageServerRepository storageServerRepository;

        public ListUserAmazonS3CompatibleStorageServersApiEndpoint(ManagementServerDatabase database,
                                                                   IMapper mapper,
                                                                   IUserProvider userProvider,
                                                                   IStorageServerRepository storageServerRepository)
        {
            this.database = database;
            this.mapper = mapper;
            this.userProvider = userProvider;
            this.storageServerRepository = storageServerRepository;
        }

        [HttpGet]
        [ODataRoute("Users({key})/AmazonS3CompatibleStorageServers")]
        [ActionName("GetAmazonS3CompatibleStorageServers")]
        [AuthorizeAnyRole("ViewUsers")]
        [AuthorizeAnyRole("ViewStorageServers", "ViewStorageServerDetails")]
        [EnableSecureQuery()]
        [OpenApiOperation("GetUserAmazonS3CompatibleStorageServers")]
        [OpenApiTags("Users")]
        [OpenApiResponseExample(200, typeof(ListUserAmazonS3CompatibleStorageServersResponseExample))]
        [ProducesStatus200OKResponse(typeof(Microsoft.AspNet.OData.ODataValue<IEnumerable<AmazonS3CompatibleStorageServer>>))]
        [ProducesStatus401UnathorizedResponse()]
        [ProducesStatus403UserForbiddenResponse()]
        [ProducesStatus500InternalServerErrorResponse()]
        public override ActionResult<IEnumerable<AmazonS3CompatibleStorageServer>> Handle([FromODataUri] long key)
        {
            // An unknown target user id fails here before the caller is even looked up.
            var user = database.users.Include(x => x.AmazonS3CompatibleStorageServers)
                                     .SingleOrDefault(x => x.UserId == key) ?? throw new UserNotFoundException(key);

            // This starts as every server assigned to the target user and may be narrowed below.
            IEnumerable<ManagementServer.Database.Model.AmazonS3CompatibleStorageServer> assignedEntities = user.AmazonS3CompatibleStorageServers;

            var userName = userProvider.GetName();
            // The caller is found by user name, and Single throws if the name matches no user or
            // more than one. The caller's role and servers are loaded eagerly for the visibility
            // check.
            var requestingUser = database.users.Include(x => x.role)
                                               .Include(x => x.AmazonS3CompatibleStorageServers)
                                               .Single(x => x.UserName == userName);

            // Callers whose role has AccessAllStorageServers see every server assigned to the
            // target user unchanged.
            if (!requestingUser.role.AccessAllStorageServers)
            {
                var realm = requestingUser.AmazonS3CompatibleStorageServers;
                // Intersect compares entities by reference, which works because both lists come
                // from the same database context. Example: the target has servers {1, 2, 3} and
                // the caller has {2, 4}, so only server 2 is returned.
                assignedEntities = assignedEntities.Intersect(realm);
            }

            // The mapping runs over in-memory entities after the filter, so the array holds
            // exactly the visible servers in the API model type.
            var result = mapper.Map<IEnumerable<ManagementServer.Database.Model.AmazonS3CompatibleStorageServer>, AmazonS3CompatibleStorageServer[]>(assignedEntities);
            AfterStorageServerMapAction.SetDefault(storageServerRepository, result);
            return Ok(result);
        }
    }
}
