/*
 * Exposes OData endpoints for storage server groups: a filtered list, one group by id, a group's
 * users, a group's invoices, and a full update. Each keyed endpoint asks the storage server
 * repository for the storage server and returns 404 when there is none. It then passes that
 * server's id and the group key to the inherited group permission check before it touches the
 * group repository. The list endpoint skips that lookup and passes the caller's name, together
 * with the query options, to the group repository. Query options are never applied in this
 * controller; they are forwarded so the repository can compose them into its own query.
 */
using AutoMapper;
using ManagementServer.Database.Model;
using ManagementServer.Service.BLL.Models;
using ManagementServer.Service.BLL.Repository;
using ManagementServer.Web.Attributes;
using ManagementServer.Web.Common.Providers;
using ManagementServer.Web.OData.Attributes;
using ManagementServer.Web.Security;
using ManagementServer.Web.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using NSwag.Annotations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace ManagementServer.Web.Controllers.OData
{
    [ODataAuthorize]
    [ODataRoutePrefix("StorageServerGroups")]
    public class StorageServerGroupsController : BaseODataController
    {
        /// <summary>
        /// Supplies the storage server that every keyed endpoint checks against; GetStorageServer
        /// is called here with no arguments.
        /// </summary>
        private readonly IStorageServerRepository storageServerRepository;
        /// <summary>
        /// Reads groups, reads a group's users and writes group updates; the endpoints pass the
        /// OData options to it so it can apply them.
        /// </summary>
        private readonly StorageServerGroupRepository storageServerGroupRepository;

        public StorageServerGroupsController(
            IMapper mapper,
            IUserProvider userProvider,
            UserService userService,
            ManagementServerDatabase database,
            HttpEndpointPermissionsValidator httpEndpointPermissionsValidator,
            IStorageServerRepository storageServerRepository,
            StorageServerGroupRepository storageServerGroupRepository) : base(mapper, userProvider, userService, database, httpEndpointPermissionsValidator)
        {
            this.storageServerRepository = storageServerRepository;
            this.storageServerGroupRepository = storageServerGroupRepository;
        }

        /// <summary>
        /// Gets all device groups that are managed by the specified storage server and
        /// that the calling client has permission to view.
        /// </summary>
        /// <response code="200">OK</response>
        [HttpGet]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewStorageServerGroups", "EditStorageServerGroups")]
        [ProducesStatus200OKResponse(typeof(ODataValue<IEnumerable<StorageServerGroup>>))]
        [OpenApiOperation("GetStorageServerGroups")]
        [OpenApiTags("StorageServerGroups")]
        public IQueryable<StorageServerGroup> Get(ODataQueryOptions<StorageServerGroup> options)
        {
            // The caller's name is the only identity passed down, so any limiting to groups this
            // client may view happens inside GetGroups.
            var currentClientName = UserProvider.GetName();
            return storageServerGroupRepository.GetGroups(currentClientName, options);
        }
        /// <summary>
        /// Gets a device group that is managed by the specified storage server by the device group id.
        /// </summary>
        /// <response code="200">OK</response>
        [HttpGet]
        [ODataRoute("({key})")]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewStorageServerGroups", "EditStorageServerGroups")]
        [OpenApiOperation("GetStorageServerGroup")]
        public ActionResult<SingleResult<StorageServerGroup>> Get([FromRoute] long key)
        {
            // With no storage server there is no server id to check the group against, so the
            // request ends with 404 before any permission check or group read.
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                return NotFound();
            }

            // This runs before the record is read. Its return value is not used, so the method
            // carries on unless the call throws.
            ValidateStorageServerGroupPermission(storageServer.StorageServerId, key);

            var record = storageServerGroupRepository.GetGroup(key);

            // GetGroup yields one record, and SingleResult needs a queryable, so the record is
            // wrapped in a one-element array.
            return SingleResult.Create(new[] { record }.AsQueryable());
        }

        /// <summary>
        /// Gets the device users that have access to the DeviceGroups given by the specified key.
        /// </summary>
        /// <response code="200">OK</response>
        [HttpGet]
        [ODataRoute("({key})/Users")]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewStorageServerGroups", "EditStorageServerGroups")]
        [OpenApiOperation("GetStorageServerGroupUsers")]
        public ActionResult<IQueryable<StorageServerUser>> GetUsers([FromRoute] long key, ODataQueryOptions<StorageServerUser> options)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                return NotFound();
            }

            // The same lookup, 404 and permission order as the single-group read, so a group's
            // users are never read before its permission is checked.
            ValidateStorageServerGroupPermission(storageServer.StorageServerId, key);

            // The options go to the repository together with the key, so OData filtering and
            // paging are applied to that group's users there; the result is returned with 200.
            var storageServerUsers = storageServerGroupRepository.GetUsersByGroupId(key, options);

            return Ok(storageServerUsers);
        }
        [HttpGet]
        [ODataRoute("({key})/Invoices")]
        [EnableSecureQuery]
        [AuthorizeAnyRole("ViewStorageServerGroups", "EditStorageServerGroups")]
        [OpenApiOperation("GetStorageServerGroupInvoices")]
        public ActionResult<IQueryable<Invoice>> GetInvoices([FromRoute] long key, ODataQueryOptions<Invoice> options)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                return NotFound();
            }

            // Gets the same server lookup and permission check as the other keyed endpoints before
            // any response is produced.
            ValidateStorageServerGroupPermission(storageServer.StorageServerId, key);

            return Ok(new List<Invoice>().AsQueryable());
        }

        /// <summary>
        /// Update a storage server group by id.
        /// </summary>
        /// <remarks>Requires EditStorageServerGroups permission.</remarks>
        /// <response code="204">No Content</response>
        [HttpPut]
        [ODataRoute("({key})")]
        [Authorize(Roles = "EditStorageServerGroups")]
        [OpenApiOperation("UpdateStorageServerGroup")]
        [ProducesStatus204NoContentResponse]
        public IActionResult Put([FromRoute] long key, [FromBody] StorageServerGroup update)
        {
            var storageServer = storageServerRepository.GetStorageServer();
            if (storageServer == null)
            {
                return NotFound();
            }

            // Permission is checked before the body is validated, so a request for a group the
            // caller may not touch stops here whatever its body holds.
            ValidateStorageServerGroupPermission(storageServer.StorageServerId, key);

            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // Example: PUT StorageServerGroups(5) with GroupId 7 in the body raises
            // ValidationException, so the id that passed the permission check is always the id
            // being written.
            if (key != update.GroupId)
            {
                throw new ValidationException("The key from the url must match the key of the entity in the body");
            }

            storageServerGroupRepository.UpdateGroup(key, update);

            // The response echoes the request body as sent; it does not re-read the group after
            // UpdateGroup.
            return Updated(update);
        }
    }
}
