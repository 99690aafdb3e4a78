/*
 * Serves the OData list of users. It loads every user row together with its groups and role, and
 * gives each one the same storage server record. It then projects the in-memory list to the web
 * User model, so the OData layer can apply the caller's query options to the result. The names of
 * the properties expanded in the query go to ProjectTo as the members to expand. The route accepts
 * callers holding either ViewUsers or EditUsers.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using ManagementServer.Database.Model;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Models;
using ManagementServer.Web.SwaggerExamples;
using ManagementServer.Web.Extensions;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.OData.Endpoints;
using ManagementServer.Web.Security;
using ManagementServer.Web.Swagger;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Formatter;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using NSwag.Annotations;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ManagementServer.Web.ApiEndpoints.Users.List
{
    [ControllerName("Users")]
    public class ListUsersEndpoint : ODataEndpointBaseSync.WithRequest<ODataQueryOptions<User>>.WithResponse<IQueryable<User>>
    {
        private readonly IMapper mapper;
        private readonly ManagementServerDatabase database;

        public ListUsersEndpoint(IMapper mapper, ManagementServerDatabase database)
        {
            this.mapper = mapper;
            this.database = database;
        }

        // GET: /api/Users
        [HttpGet]
        [ODataRoute("Users")]
        [ActionName("GetUsers")]
        [AuthorizeAnyRole("ViewUsers", "EditUsers")]
        [EnableSecureQuery]
        [OpenApiOperation("GetUsers")]
        [OpenApiTags("Users")]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<User>>))]
        [OpenApiResponseExample(StatusCodes.Status200OK, typeof(GetUsersResponseExample))]
        [ProducesStatus401UnathorizedResponse]
        [ProducesStatus403UserForbiddenResponse]
        [ProducesStatus500InternalServerErrorResponse]
        public override IQueryable<User> Handle(ODataQueryOptions<User> queryOptions)
        {
            // ToList runs the query at once, so groups and role arrive in the same load, and the
            // loop below works on materialized entities rather than on a pending database query.
            var users = database.users
                .Include(x => x.groups)
                .Include(x => x.role)
                .ToList();

            // The storage server group is set manually on the retrieved entries before projecting them.
            var storageServer = database.storage_servers.SingleOrDefault();
            // SingleOrDefault gives null when the storage_servers table is empty and throws when
            // it holds more than one row. Whatever it returns, null included, is handed to every
            // user unchanged.
            foreach (var user in users)
            {
                user.SetStorageServerGroup(storageServer);
            }

            // AsQueryable only wraps the list already in memory, so the projection and the OData
            // filtering, ordering and paging run over these objects, not as SQL.
            return users.AsQueryable()
                .ProjectTo<User>(mapper.ConfigurationProvider, null, queryOptions.GetExpandedProperties());
        }
    }
}
